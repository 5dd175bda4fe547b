using AdNetwork;
using UnityEngine;

namespace Gemstones
{
    /// <summary>
    /// 激励视频：看完后按 GameManager.guanggaoType 发放奖励，再加载下一个视频
    /// </summary>
    public class Example : MonoBehaviour
    {
        RewardVideoAd rewardAd;

        //加载激励视频
        public void LoadRewardAd()
        {
            if (rewardAd == null)
            {
                rewardAd = new RewardVideoAd();
                rewardAd.OnRewardVerify += OnRewardVerify;
            }
            rewardAd.Load();
        }

        //播放激励视频
        public void ShowRewardAd()
        {
            rewardAd.Show();
        }

        //看完视频，发放奖励
        void OnRewardVerify()
        {
            switch (GameManager.instance.guanggaoType)
            {
                case GuangGaoType.FuHuo:
                    FuHuoCanvas.instance.FuHuoSuccess();
                    break;
                case GuangGaoType.ShuangBeiShouyi:
                    ShuangBeiCanvas.instance.ShuangbeiSuccess();
                    break;
                case GuangGaoType.ShuangbeiZhuanshi:
                    JieSuoCanvas.instance.GetShuangbeizhuanshi(2);
                    break;
                case GuangGaoType.WuBeiJiangli:
                    EndGamePanelCanVas.instance.wubeiBtnCall();
                    break;
                case GuangGaoType.GouMaiZiXingche:
                    ShoppingCanvas.instance.GuangGaoSuccess();
                    break;
            }
            LoadRewardAd();
        }
    }
}
