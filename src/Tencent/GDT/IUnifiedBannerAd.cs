/*
 * Declares banner ad control: auto-switch interval, listener, loading and showing, closing, eCPM
 * queries and the Android view.
 */
using UnityEngine;

namespace Tencent.GDT
{
  internal interface IUnifiedBannerAd
  {
    void SetAutoSwitchInterval(int autoSwitchInterval);

    void SetListener(IUnifiedBannerAdListener listener);

    void LoadAndShowAd();

    void CloseAd();

    AndroidJavaObject GetAndroidNativeView();

    string GetECPMLevel();

    int GetECPM();
  }
}
