// Stand-in for the JPush plug-in (the push service's device registration), written for this
// project. The registration id is made at init and lasts until Engine.Reset.
using System;

namespace JPush
{
    public static class JPushBinding
    {
        static string registrationId = "";

        public static void initJPush(string gameObject, string appKey)
        {
            if (registrationId.Length == 0) registrationId = "jpush-" + Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>Empty before initJPush.</summary>
        public static string getRegistrationId() => registrationId;

        public static void resumeJPush()
        {
        }

        public static void isQuit()
        {
        }

        internal static void Reset() => registrationId = "";
    }
}
