// Stand-in for ShareSDK (cn.sharesdk.unity3d: the WeChat sign-in service), written for this
// project. The signed-in identity is the one the player was started with.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat = 1,
    }

    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel,
    }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK : MonoBehaviour
    {
        /// <summary>The WeChat identity of the device's user; none means sign-in fails.</summary>
        public static string SignedInOpenId;
        public static string SignedInName;

        static readonly HashSet<PlatformType> authorized = new HashSet<PlatformType>();
        static int lastRequest;

        public EventHandler authHandler;
        public EventHandler showUserHandler;

        static bool HasIdentity => !string.IsNullOrEmpty(SignedInOpenId);

        internal static void ResetState()
        {
            SignedInOpenId = null;
            SignedInName = null;
            authorized.Clear();
            lastRequest = 0;
        }

        public bool IsAuthorized(PlatformType type) => authorized.Contains(type);

        public int Authorize(PlatformType type)
        {
            int id = ++lastRequest;
            if (HasIdentity)
            {
                authorized.Add(type);
                // The handler runs synchronously, before Authorize returns its request id. With
                // the real ShareSDK, the result comes back later from the native WeChat sign-in,
                // after the call has returned.
                authHandler?.Invoke(id, ResponseState.Success, type, GetAuthInfo(type));
            }
            else
            {
                authHandler?.Invoke(id, ResponseState.Fail, type, Failure("authorize"));
            }
            return id;
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            return new Hashtable
            {
                ["openID"] = SignedInOpenId ?? "",
                ["userName"] = SignedInName ?? "",
                ["userIcon"] = "",
            };
        }

        public int GetUserInfo(PlatformType type)
        {
            int id = ++lastRequest;
            if (HasIdentity)
            {
                // The profile is a fixed set of values for every signed-in identity. The real
                // ShareSDK returns the user's own WeChat profile here.
                var info = new Hashtable
                {
                    ["sex"] = "0",
                    ["country"] = "CN",
                    ["province"] = "Beijing",
                    ["city"] = "Beijing",
                    ["language"] = "zh_CN",
                };
                showUserHandler?.Invoke(id, ResponseState.Success, type, info);
            }
            else
            {
                showUserHandler?.Invoke(id, ResponseState.Fail, type, Failure("get user info"));
            }
            return id;
        }

        static Hashtable Failure(string action)
        {
            return new Hashtable
            {
                ["msg"] = "no WeChat account is signed in on this device",
                ["stack"] = "ShareSDK." + action,
            };
        }
    }
}
