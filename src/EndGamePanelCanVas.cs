/*
 * Holds the end-of-race result panel. Awake registers the static instance and caches child widgets
 * by path, then hides the panel, so the lookups run while it is still active. Other code fills it
 * through the public setters. lingquBtnCall pays SaiDaoManager.instance.jinbi into gold and ends
 * the game; wubeiBtnCall pays five times that, while the wubei button itself requests a rewarded
 * ad only on Android and iOS.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGamePanelCanVas : MonoBehaviour
{
    Text EndGameTimer;
    GameObject shibaiImg;
    GameObject chenggongImg;
    Text Paiming;
    Text GoldText;
    Button wubeiBtn;
    Button lingquBtn;
    Button zailaiyijuBtn;

    Image Image1;
    Image Image2;
    Image Image3;

    Text miaosu;

    public static EndGamePanelCanVas instance;
    void Awake()
    {
        instance = this;
        EndGameTimer = this.transform.Find("EndGameTimer").GetComponent<Text>();

        Transform top_tip = this.transform.Find("top_tip");
        shibaiImg = top_tip.Find("shibai").gameObject;
        chenggongImg = top_tip.Find("chenggong").gameObject;
        Paiming = chenggongImg.transform.Find("Text").GetComponent<Text>();
        Transform center_tip = this.transform.Find("center_tip");
        GoldText = center_tip.Find("GoldText").GetComponent<Text>();
        wubeiBtn = center_tip.Find("wubeiBtn").GetComponent<Button>();
        Image1= center_tip.Find("Image1").GetComponent<Image>();
        Image2= center_tip.Find("Image2").GetComponent<Image>();
        Image3= center_tip.Find("Image3").GetComponent<Image>();
        miaosu = center_tip.Find("miaosu").GetComponent<Text>();


        // Records the ad type on GameManager before showing the ad; on other platforms a click
        // only sends the analytics event.
        wubeiBtn.onClick.AddListener(() =>
        {
            Umeng.Analytics.Event("WuBeiJiangliClick");

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameManager.instance.guanggaoType = GuangGaoType.WuBeiJiangli;
                GameManager.instance.example.ShowRewardAd();
            }
        });
        lingquBtn = center_tip.Find("lingquBtn").GetComponent<Button>();
        lingquBtn.onClick.AddListener(lingquBtnCall);
        zailaiyijuBtn = center_tip.Find("zailaiyijuBtn").GetComponent<Button>();
        zailaiyijuBtn.onClick.AddListener(zailaiyijuBtnCall);

        this.gameObject.SetActive(false);

    }

    public void SetEndGameTimerText(string str)
    {
        // The null check lets this be called before Awake has cached the text.
        if (EndGameTimer!=null)
        {
            EndGameTimer.text = str;
        }
        
    }

    

    /// <summary>
    /// enable chooses the success or failure visuals, and the stars, description and gold position
    /// follow it. xingxing 1 to 3 lights that many stars; any other value leaves sprites and text
    /// unchanged.
    /// </summary>
    public void Set_chenggongImg(bool enable, int xingxing=1)
    {
       

        chenggongImg.SetActive(enable);
        shibaiImg.SetActive(!enable);
        Image1.gameObject.SetActive(enable);
        Image2.gameObject.SetActive(enable);
        Image3.gameObject.SetActive(enable);
        miaosu.gameObject.SetActive(enable);

        if (enable)
        {
            // The gold text has one fixed position for success and another for failure.
            GoldText.GetComponent<RectTransform>().localPosition = new Vector3(69.3f,49.8f,0);
        }
        else
        {
            GoldText.GetComponent<RectTransform>().localPosition = new Vector3(69.3f, -71.1f, 0);
        }


        // Both star sprites are loaded on every call, including failure, where the star images are
        // hidden.
        Sprite showXingxing = Resources.Load<Sprite>("UIImage/sp_xingxing1");
        Sprite hideXingxing = Resources.Load<Sprite>("UIImage/sp_xingxing2");
        if (xingxing
            ==1)
        {
            Image1.sprite= showXingxing;
            Image2.sprite = hideXingxing;
            Image3.sprite = hideXingxing;

            miaosu.text = "完成目标";
        }
        if (xingxing == 2)
        {
            Image1.sprite = showXingxing;
            Image2.sprite = showXingxing;
            Image3.sprite = hideXingxing;

            miaosu.text = "略有小成(+25%)";
        }
        if (xingxing == 3)
        {
            Image1.sprite = showXingxing;
            Image2.sprite = showXingxing;
            Image3.sprite = showXingxing;

            miaosu.text = "完美通关(+50%)";
        }


    }
    public void SetPaiming(string str)
    {
        Paiming.text = str;
    }
    public void SetGoldText(string str)
    {
        GoldText.text = str;
    }


    public void wubeiBtnCall()
    {

        Umeng.Analytics.Event("WubeiSuccess");

        // Example: jinbi 40 adds 200 gold here, compared with 40 from lingquBtnCall.
        GameData.AddGold(SaiDaoManager.instance.jinbi*5);
        SaiDaoManager.instance.EndGame();
    }


    public void lingquBtnCall()
    {
        GameData.AddGold(SaiDaoManager.instance.jinbi);
        SaiDaoManager.instance.EndGame();
    }

    void zailaiyijuBtnCall()
    {

    }

}
