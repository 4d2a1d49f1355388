// Shared by the job tests: the server stand-in in-process on a free port, a fresh data folder, and
// the app booted through the player's own entry, driven with the player's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Player;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class AppHarness : IDisposable
{
    /// <summary>The server's seed, copied to the output as seed.json.</summary>
    public static string DefaultSeed => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"));

    public BackendServer Server { get; }
    public string DataDir { get; }
    public string Wechat { get; private set; }
    public string PickImage { get; private set; }

    /// <summary>Starts the server with the seed (default: DefaultSeed) and boots the app to its login screen.</summary>
    public AppHarness(string seedJson = null, string wechat = null, string pickImage = null)
    {
        Server = BackendServer.Start(seedJson ?? DefaultSeed);
        DataDir = Path.Combine(Path.GetTempPath(), "evvirix-test-" + Guid.NewGuid().ToString("N"));
        Boot(wechat, pickImage);
    }

    /// <summary>A player command (show, click PATH, input PATH TEXT, type TEXT, back, scroll PATH, wait SECONDS); returns what it printed.</summary>
    public string Run(string command) => Commands.Run(command);

    public string Show() => Run("show");

    /// <summary>The exceptions the app threw so far (the engine's error console).</summary>
    public Exception[] Errors => Engine.Errors.ToArray();

    /// <summary>The next start of the app: a fresh process on the same data folder and server (the
    /// WeChat identity and picked image stay unless given).</summary>
    public void Restart(string wechat = null, string pickImage = null) => Boot(wechat ?? Wechat, pickImage ?? PickImage);

    void Boot(string wechat, string pickImage)
    {
        Wechat = wechat;
        PickImage = pickImage;
        Engine.Reset();
        ResetAppStatics();
        Scenes.Boot(Server.Url, DataDir, wechat, pickImage);
    }

    /// <summary>The app's statics as a fresh process has them.</summary>
    public static void ResetAppStatics()
    {
        foreach (Type type in typeof(MainSetting).Assembly.GetTypes().Where(t => !t.IsDefined(typeof(CompilerGeneratedAttribute), false) && !t.ContainsGenericParameters))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        MainSetting.nowScene = (int)Page.login;
        GlobalInfo.vPushToken = string.Empty;
        GlobalInfo.sessionToken = string.Empty;
        DataCenter.BuildVersion = string.Empty;
    }

    public void Dispose()
    {
        Engine.Reset();
        ResetAppStatics();
        Server.Dispose();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
