/*
 * Starts a Java-side SDK from Unity. initSDK builds a parameter object through a Java builder
 * chain and passes it, with the current activity and the listener proxy, to a static Java method;
 * results come back through that listener.
 */
using TalriZo.listener;
using HykbSingleFcm;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


namespace TalriZo
{
    public  class TalriZoSDK
    {

        private static AndroidJavaClass sdkClass = new AndroidJavaClass("com.m3839.union.fcm.UnionFcmSDK");






        public static void initSDK(string gameId, int orientation, string contact, string passWord,
            UnionFcmListener listener){
            // Each setter returns the builder, so the chain can continue and build then yields the
            // finished parameter object.
            AndroidJavaObject unionFcmParam = new AndroidJavaObject("com.m3839.union.fcm.UnionFcmParam$Builder")
                .Call<AndroidJavaObject>("setGameId", gameId)
                .Call<AndroidJavaObject>("setDefaultPassword", passWord)
                .Call<AndroidJavaObject>("setContact", contact)
                .Call<AndroidJavaObject>("setOrientation", orientation)
                .Call<AndroidJavaObject>("build");
            // The activity comes from the shared HykbContext instance.
            sdkClass.CallStatic("initSDK", HykbContext.GetInstance().GetActivity(), unionFcmParam, listener);
  
        }
    }
}
