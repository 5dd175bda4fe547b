// Stand-in for the ad network's reward-video SDK. No video is fetched or played here: a loaded video,
// when shown, reports itself watched to the end; showing with none loaded reports nothing.
using System;
using UnityEngine;

namespace AdNetwork
{
    public class RewardVideoAd
    {
        bool loaded;

        // Called when a video has been watched to the end.
        public event Action OnRewardVerify;

        public void Load()
        {
            loaded = true;
            Debug.Log("Ad: reward video loaded");
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Ad: no reward video loaded");
                return;
            }
            loaded = false;
            Debug.Log("Ad: reward video shown to the end");
            OnRewardVerify?.Invoke();
        }
    }
}
