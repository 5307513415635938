using System;

namespace Mediation
{
    public interface IAdsManager
    {
        bool IsVideoReady(AdsPlacement placement);
        void ShowSimpleAd(AdsPlacement placement, string objectId);
        void ShowRewarded(Action successCallback, AdsPlacement placement, string objectId);
    }
}
