/*
 * Covers the scenes before play and the Android bridges, checked through the host's log of Java
 * calls, its scene counter and a local HTTP listener. Scene 0 initialises the SDK, then loads
 * privacy (4) or, once the Xieyi pref is set, the splash (2). Privacy opens the terms (7), agrees
 * and moves on to the splash, or quits. The splash posts a signed version check and then loads the
 * game (3) or the update prompt (6). The prompt opens the download URL or moves to scene 8.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using TalriZo;
using TalriZo.listener;
using UnityEngine;
using Xunit;

/// <summary>The start, privacy, splash and update-prompt scenes, and the SDK bridges.</summary>
public class StartScenesTests : HostTest
{
    [Fact]
    public void StartSetsUpTheSdkThenOpensPrivacyFirstAndSplashOnceAgreed()
    {
        Load(0);
        Assert.Contains("com.m3839.fcm.sdk.TalriZoSDK.getInstance()", Log);
        Assert.Contains(".initSDK(android.app.Activity", Log);
        // The scene change happens between 0.9 s and 1.1 s after load.
        Run("wait 0.9");
        Assert.Equal(0, Engine.LoadedScene);
        Run("wait 0.2");
        Assert.Equal(4, Engine.LoadedScene);

        PlayerPrefs.SetInt("Xieyi", 1);
        Load(0);
        Run("wait 1.1");
        Assert.Equal(2, Engine.LoadedScene);
    }

    [Fact]
    public void TheAntiAddictionCallbackToastsOrQuits()
    {
        // The proxy class is private and nested, so reflection with a non-public lookup is used to
        // build it.
        var proxyType = typeof(GameOPen).GetNestedType("TalriZoListenerProxy", System.Reflection.BindingFlags.NonPublic);
        var proxy = (AndroidJavaProxy)Activator.CreateInstance(proxyType, true);
        Assert.Equal("com.m3839.fcm.sdk.ITalriZoListener", proxy.javaInterface);
        // Code 1002 only shows a toast; code 1000 asks the engine to quit.
        proxy.Invoke("onFcm", new object[] { 1002, "on" });
        Assert.Contains("android.widget.Toast.makeText(android.app.Activity, 青少年模式已开启, ", Log);
        Assert.False(Engine.QuitRequested);
        proxy.Invoke("onFcm", new object[] { 1000, "quit" });
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PrivacyAgreeKeepsItOpenShowsTermsRefuseQuits()
    {
        Load(4);
        // Each button is tried on a fresh load of scene 4, because each one leaves the scene.
        Run("click btn_Open");
        Assert.Equal(7, Engine.LoadedScene);
        Load(4);
        // Agreeing requests storage permission, stores Xieyi as 1 and goes on to the splash.
        Run("click btn_Tongyi");
        Assert.Contains("[permission] android.permission.WRITE_EXTERNAL_STORAGE granted", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("Xieyi"));
        Assert.Equal(2, Engine.LoadedScene);
        Load(4);
        Run("click btn_Jujue");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SplashFadesInAndOutThenLoadsTheGameOrSkips()
    {
        Load(2);
        Run("wait 2.6");
        // The constructor's unused port makes the version request fail, and the splash still
        // continues.
        Assert.Contains("Cannot connect to destination host", Log);
        // Alpha at 2.6 s is mid-fade and at 3.1 s near full. The splash is still up at 4.0 s and
        // loads the game by 4.2 s.
        Assert.InRange(GUI.LastDrawn.color.a, 0.4f, 0.8f);
        Run("wait 0.5");
        Assert.InRange(GUI.LastDrawn.color.a, 0.9f, 1f);
        Run("wait 0.9");
        Assert.Equal(2, Engine.LoadedScene);
        Run("wait 0.2");
        Assert.Equal(3, Engine.LoadedScene);

        Load(2);
        // Return or any tap skips straight to the game.
        Run("key Return");
        Assert.Equal(3, Engine.LoadedScene);
        Load(2);
        Run("tap 0 0");
        Assert.Equal(3, Engine.LoadedScene);
    }

    [Theory]
    [InlineData("46", "2", 6)]
    [InlineData("46", "-1", 2)]
    [InlineData("45", "2", 2)]
    public void VersionCheckPostsItsFormAndPromptsANewerVersion(string version, string force, int scene)
    {
        var form = "";
        // Serves exactly one request on a background task, capturing the form body and answering
        // with the theory's version and force values.
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:18739/");
        server.Start();
        Task.Run(() =>
        {
            var context = server.GetContext();
            form = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
            var answer = System.Text.Encoding.UTF8.GetBytes("{\"result\":{\"last_client_version\":\"" + version
                + "\",\"tiptxt\":\"新版本\",\"force_update\":\"" + force + "\",\"download_url\":\"http://127.0.0.1/dl\"}}");
            context.Response.OutputStream.Write(answer);
            context.Response.Close();
        });
        Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", "http://127.0.0.1:18739");
        Load(2);
        Run("wait 0.1");
        // Only a newer version with a force value other than -1 brings up the prompt scene, and
        // only then is tiptxt stored in the Name pref.
        Assert.Equal(scene, Engine.LoadedScene);
        Assert.Equal(scene == 6 ? "新版本" : "", PlayerPrefs.GetString("Name"));

        var fields = new Dictionary<string, string>();
        // Splits the url-encoded body into fields, each value decoded.
        foreach (var pair in form.Split('&')) fields[pair.Split('=')[0]] = WebUtility.UrlDecode(pair.Split('=')[1]);
        Assert.Equal(("readgameversion", "YOUR_GAME_ID"), (fields["ac"], fields["gameid"]));
        // The token is the MD5 of the salt, the ts field and "|", written as 32 lowercase hex
        // digits.
        Assert.Equal(new SimpleSplashScreen().Md5Sum("YOUR_TOKEN_SALT" + fields["ts"] + "|"), fields["token"]);
        Assert.Matches("^[0-9a-f]{32}$", fields["token"]);
    }

    [Fact]
    public void UpdatePromptShowsTheNameOpensTheUrlOrWaits()
    {
        // The prompt reads its name, URL and force flag from these prefs; Force "2" keeps
        // btn_Jujue visible.
        PlayerPrefs.SetString("Name", "新版本");
        PlayerPrefs.SetString("Url", "http://127.0.0.1/dl");
        PlayerPrefs.SetString("Force", "2");
        Load(6);
        var prompt = GameObject.Find("LaunchPrompt").GetComponent<LaunchPrompt>();
        Assert.Equal("新版本", prompt.title.text);
        Assert.True(prompt.transform.Find("btn_Jujue").gameObject.activeSelf);
        Run("click btn_Tongyi");
        Assert.Contains("Application.OpenURL http://127.0.0.1/dl", Log);
        // btn_Zanbu leaves the prompt and loads scene 8.
        Run("click btn_Zanbu");
        Assert.Equal(8, Engine.LoadedScene);
    }

    /// <summary>
    /// Records every (code, msg) it receives, so the test can check what the bridge forwarded.
    /// </summary>
    class Listener : UnionFcmListener
    {
        public readonly List<(int, string)> received = new List<(int, string)>();
        public override void onTalriZo(int code, string msg) => received.Add((code, msg));
    }

    [Fact]
    public void TalriZoBridgeBuildsItsParametersAndForwardsCallbacks()
    {
        var listener = new Listener();
        // initSDK passes the game ID through the parameter builder and calls the union SDK's
        // initSDK with the Android activity.
        TalriZoSDK.initSDK("42", 1, "110", "8888", listener);
        Assert.Contains("com.m3839.union.fcm.UnionFcmParam$Builder.setGameId(42)", Log);
        Assert.Contains("com.m3839.union.fcm.UnionFcmSDK.initSDK(android.app.Activity, (", Log);
        // An onFcm call on the listener reaches onTalriZo with the same code and message.
        listener.Invoke("onFcm", new object[] { 1001, "off" });
        Assert.Equal((1001, "off"), listener.received[0]);
        ToastUtils.showToast("hello");
        Assert.Contains("android.widget.Toast.makeText(android.app.Activity, hello, ", Log);
    }
}
