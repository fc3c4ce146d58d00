// Stand-ins for the device SDKs the scripts call (the anti-addiction service's context, the
// store's install check, the permission helper): devices and sign-in services are not rebuilt.
// Each call is reported on the console. The install check always refuses, and the store app is
// not on this device.
using System;
using UnityEngine;

namespace HykbSingleFcm
{
    public class HykbContext
    {
        static HykbContext instance;
        public static HykbContext GetInstance() => instance ??= new HykbContext();

        /// <summary>The device's UI thread is this one: the runnable runs at once.</summary>
        public void RunOnUIThread(AndroidJavaRunnable runnable) => runnable();

        public AndroidJavaObject GetActivity() => new AndroidJavaObject("android.app.Activity");
    }
}

namespace AppCheck
{
    public static class CheckApkInstall
    {
        /// <summary>The install is never confirmed here.</summary>
        public static bool checkIsInstall(string gameId)
        {
            Console.WriteLine("[appcheck] checkIsInstall(" + gameId + "): not confirmed");
            return false;
        }

        public static bool hasApp(string packageName)
        {
            Console.WriteLine("[appcheck] hasApp(" + packageName + "): not installed");
            return false;
        }
    }
}

namespace HG
{
    public static class PermissionManager
    {
        public static void RequestPermission(string permission, Action<string> onGranted, Action<string> onDenied)
        {
            Console.WriteLine("[permission] " + permission + " granted");
            onGranted(permission);
        }
    }
}

namespace Tencent.GDT
{
    // Empty stand-ins for the ad SDK types that the interfaces in src/Tencent/GDT name.
    public class AdError { }
    public interface IUnifiedBannerAdListener { }
}
