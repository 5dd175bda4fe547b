/*
 * Shows the unlock panel for a newly reached vehicle level and pays its diamond reward.
 * ShowCheLevel fills the panel from ReadData table entry index-1, makes that vehicle the selected
 * one and stores the level in jiesuoche. GetShuangbeizhuanshi later pays that entry's
 * ZuanshiJiangli times the multiplier and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

//车辆解锁界面
public class JieSuoCanvas : MonoBehaviour
{
    Text cheName;
    Text suduText;
    Text caokongText;
    Text zuanshiText;//奖励钻石数
    Image CheImg;

    /// <summary>
    /// Holds the 1-based level last passed to ShowCheLevel; GetShuangbeizhuanshi reads it, so
    /// ShowCheLevel must run first.
    /// </summary>
    int jiesuoche;
    // Start is called before the first frame update
    public static JieSuoCanvas instance;
    void Start()
    {
        instance = this;
        Transform center = transform.Find("center");
        //关闭页面
        center.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Closing pays the single reward through the default multiplier of 1.
            GetShuangbeizhuanshi();
        });
        //车
        CheImg = center.Find("che").GetComponent<Image>();
        //车名字
        cheName = CheImg.transform.GetChild(0).GetComponent<Text>();
        //速度
        suduText = center.Find("sudu").GetChild(0).GetComponent<Text>();
        //操控
        caokongText = center.Find("caokong").GetChild(0).GetComponent<Text>();
        //双倍奖励
        center.Find("shuangbeiBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Umeng.Analytics.Event("ShuanbeiZhuanshiChick");
            // On other platforms the button does nothing; on mobile it only records the ad type on
            // GameManager and shows a rewarded ad.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameManager.instance.guanggaoType = GuangGaoType.ShuangbeiZhuanshi;
                GameManager.instance.example.ShowRewardAd();
            }
        });
        //领取奖励，增加钻石
        zuanshiText = center.Find("zuanshi").GetChild(0).GetComponent<Text>();

        // Hiding comes last, so instance and the cached references are set while the panel stays
        // inactive until ShowCheLevel.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取双倍钻石
    /// </summary>
    /// <param name="beishu">1为单倍，2为双倍</param>
    public void GetShuangbeizhuanshi(int beishu = 1)
    {
        if (beishu == 2)
        {
            Umeng.Analytics.Event("ShuangbeiZuanshiSuccess");
        }
        GameData.AddZhuanshi(ReadData.instance.zixingche_Res.ZiXingChe_Res[jiesuoche - 1].ZuanshiJiangli * beishu);
        this.gameObject.SetActive(false);
    }
    //展示界面
    public void ShowCheLevel(int index)
    {
        Umeng.Analytics.Event("HeChengCheLevel", index.ToString());
        // Moves the main-screen guide to state 2 and hides the second guide, which the buy button
        // had shown.
        PlayerPrefs.SetInt("xinshouyindao", 2);
        MainCanvas.instance.Hidexinshouyindao2();

        //替换主战车
        GameManager.instance.TiHuanChe(index - 1);
        PlayerPrefs.SetInt("SelectCheLevel", index);

        CheImg.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Res);
        cheName.text = ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Name + "LV." + index;
        // Table fractions are shown as percentages, so 0.15 displays as 15%.
        suduText.text = "速度+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].jiasushuxing * 100 + "%";
        caokongText.text = "操控+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].caokongshuxing * 100 + "%";
        zuanshiText.text = ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].ZuanshiJiangli.ToString();

        jiesuoche = index;

        this.gameObject.SetActive(true);
    }

}
