/*
 * Shows a short Android toast with the given text, creating and showing it inside a runnable that
 * runs on the UI thread of the activity held by the shared context.
 */
using UnityEngine;
using HykbSingleFcm;

namespace TalriZo
{
    public class ToastUtils
    {
        public static void showToast(string text)
        {
            HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(() =>
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText",
                    HykbContext.GetInstance().GetActivity(), text, toastClass.GetStatic<int>("LENGTH_SHORT"));
                toast.Call("show");
            }));
        }
    }
}
