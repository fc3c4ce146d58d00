/*
 * Initializes a Java-side SDK on the Android UI thread and, one second later, loads a scene chosen
 * by a saved preference. Start posts InitSDK to the UI thread through the context singleton while
 * Invoke schedules TOGame separately, so the scene load does not wait for initialization to
 * finish. InitSDK builds a config through a chained Java builder and registers a listener proxy
 * whose onFcm callback quits the app or shows a toast, depending on the code it receives.
 */
using System.Collections;
using UnityEngine;
using HykbSingleFcm;
using TalriZo;
using UnityEngine.SceneManagement;

public class GameOPen : MonoBehaviour
{
    bool fcmOpen;
    private HykbContext hykbContext;
    private AndroidJavaObject fcmSDKObject;
    private bool isHomeOrMenu;

    void Start()
    {
        hykbContext = HykbContext.GetInstance();
        hykbContext.RunOnUIThread(new AndroidJavaRunnable(() =>
        {
            InitSDK();
        }));
        // Invoke finds the method by its name string, so renaming TOGame silently stops the scene
        // change.
        Invoke("TOGame", 1);
    }

    public void InitSDK()
    {
        /* 创建例外时间JAVA-ArrayList对象 */
        AndroidJavaObject arrayListObject = new AndroidJavaObject("java.util.ArrayList");
        /* 调用ArrayList的Add方法 */
        arrayListObject.Call<bool>("add", "2020-06-08");
        /* 调用ArrayList的Add方法 */
        arrayListObject.Call<bool>("add", "2020-06-09");

        /* 创建TalriZoSDKConfig集合对象 */
        AndroidJavaObject fcmSDKConfig = new AndroidJavaObject("com.m3839.fcm.sdk.TalriZoSDKConfig$Builder")
                .Call<AndroidJavaObject>("setNormalPlayTime", 1.5f)
                .Call<AndroidJavaObject>("setHolidayPlayTime", 1.5f)
                .Call<AndroidJavaObject>("setNightStartTime", "22")
                .Call<AndroidJavaObject>("setNightEndTime", "8")
                .Call<AndroidJavaObject>("setDefaultPassword", "8888")
                .Call<AndroidJavaObject>("setContact", "110")
                .Call<AndroidJavaObject>("setHolidayList", arrayListObject)
                .Call<AndroidJavaObject>("setWorkdayList", null)
                .Call<AndroidJavaObject>("build");

        /* 获取SDK唯一实例对象 */
        AndroidJavaClass fcmSDK = new AndroidJavaClass("com.m3839.fcm.sdk.TalriZoSDK");
        fcmSDKObject = fcmSDK.CallStatic<AndroidJavaObject>("getInstance");
        /* 初始化SDK */
        fcmSDKObject.Call("initSDK",hykbContext.GetActivity(), fcmSDKConfig,new TalriZoListenerProxy());
        fcmSDKObject.Call("setDebug", false); 
    }

    public void TOGame()
    {
        // Only the presence of the Xieyi key matters, not its value: present loads build index 2,
        // absent loads index 4.
        if (PlayerPrefs.HasKey("Xieyi") == true)
        {
            SceneManager.LoadScene(2);//启动场景
        }
        else
        {
            SceneManager.LoadScene(4);//启动场景
        }
    }

    internal class TalriZoListenerProxy : AndroidJavaProxy
    {
        public TalriZoListenerProxy() : base("com.m3839.fcm.sdk.ITalriZoListener")
        {
        }
        /// <summary>
        /// AndroidJavaProxy forwards Java interface calls by method name, so this name and its
        /// (int, string) parameters must match ITalriZoListener or no events arrive.
        /// </summary>
        void onFcm(int code, string msg)
        {
            Debug.Log("code = " + code + ",msg = " + msg);

            // Any code other than these four is only logged above.
            if (code == 1000)
            {
                // Code 1000 ends the application right away, without returning to any scene.
                Application.Quit();
            }
            else if (code == 1001)
            {
                ToastUtils.showToast("青少年模式已关闭");
            }
            else if (code == 1002)
            {
                ToastUtils.showToast("青少年模式已开启");
            }
            else if (code == 1003)
            {
                ToastUtils.showToast("游戏未设置找回密码联系方式");
            }
        }

    }



}
