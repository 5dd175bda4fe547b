/*
 * Runs a double-income panel with two ways to start the bonus: one free use per value of the
 * stored login date, or a rewarded ad. Both end in MainCanvas.StartShuangbei and close the panel.
 * The free use closes it from the click handler and the ad from ShuangbeiSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShuangBeiCanvas : MonoBehaviour
{
    public static ShuangBeiCanvas instance;
    // Use this for initialization
    void Start()
    {
        instance = this;
        Transform bg = transform.Find("bg");
        bg.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => 
        {
            Setenable(false);
        });
        bg.Find("meirikaiqi").GetComponent<Button>().onClick.AddListener(()=> 
        {
            // The flag key is the stored login date plus "_shuangbei", so each distinct date
            // string allows one free use.
            string dengluDate = PlayerPrefs.GetString("dengluDate");
            if (!PlayerPrefs.HasKey(dengluDate + "_shuangbei"))
            {
                PlayerPrefs.SetString(dengluDate + "_shuangbei", "Yes");
                MainCanvas.instance.StartShuangbei();
                Setenable(false);
            }
            else
            {
                TishiCanvas.instance.ShowToopTip("今日免费双倍收益已用完，请观看视屏领取双倍");
            }
        });
        bg.Find("guanggaokaiqi").GetComponent<Button>().onClick.AddListener(() => 
        {
            Umeng.Analytics.Event("ShuangbeiShouyiClick");
            // The ad only runs on Android or iOS; elsewhere the click only logs the analytics
            // event.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameManager.instance.guanggaoType = GuangGaoType.ShuangBeiShouyi;
                GameManager.instance.example.ShowRewardAd();
            }
        });
        gameObject.SetActive(false);
    }
    public void Setenable(bool enable)
    {
        gameObject.SetActive(enable);
    }
    public void ShuangbeiSuccess()
    {
        Umeng.Analytics.Event("ShuangbeiShouyiSuccess");
        MainCanvas.instance.StartShuangbei();
        Setenable(false);
    }
}
