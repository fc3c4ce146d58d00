/*
 * Declares rewarded video ad callbacks, from load to close; rewards arrive as string pairs,
 * failures as AdError.
 */
using System.Collections.Generic;

namespace Tencent.GDT
{
  public interface IRewardVideoAdListener
  {
    void OnAdLoaded();

    void OnVideoCached();

    void OnAdShown();

    void OnAdExposured();

    void OnRewarded(Dictionary<string, string> rewardData);

    void OnAdClicked();

    void OnVideoCompleted();

    void OnAdClosed();

    void OnError(AdError error);
  }
}
