/*
 * Declares rendering, closing, eCPM queries and Android view access for an ad.
 */
using UnityEngine;

namespace Tencent.GDT
{
  internal interface INativeExpressAdView
  {
    void Render();

    void CloseAd();

    string GetECPMLevel();

    int GetECPM();

    AndroidJavaObject GetAndroidNativeView();
  }
}
