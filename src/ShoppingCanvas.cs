/*
 * Builds the shop list, one row per ZiXingChe_Res entry, each with a lock cover, a buy button
 * priced in coins or diamonds, and a watch-ad button. With L the unlocked count from
 * JieSuoCheLevel, levels 1 to L-1 can be bought. The top levels, L-2 and up, also show the ad
 * button and their diamond price when one is set. Buy clicks either spend diamonds here or hand
 * off to MainCanvas. Ad clicks record the level for GuangGaoSuccess. ResetPanel restyles rows when
 * L grows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroViaGameData;
using UnityEngine;
using UnityEngine.UI;

public class ShoppingCanvas : MonoBehaviour
{
    Button CloseBtn;
    Transform grid;
    int currentMaxLevel;
    List<GameObject> guanggaoBtns;
    List<GameObject> goumaiBtns;
    List<GameObject> jiesuoBtns;
    List<Image> jinbiTypeList;
    public List<Text> jiageList;
    public static ShoppingCanvas instance;
    bool IsInit = false;
    int guanggaoNum;    //看视频得车的等级
    // Use this for initialization
    void Start()
    {
        instance = this;
        Transform bg = transform.Find("bg");
        CloseBtn = bg.Find("CloseBtn").GetComponent<Button>();
        CloseBtn.onClick.AddListener(ClosePanel);
        grid = bg.Find("scroll").GetChild(0);
        InitShopItem();

        gameObject.SetActive(false);
        IsInit = true;
    }
    void InitShopItem()
    {
        guanggaoBtns = new List<GameObject>();
        goumaiBtns = new List<GameObject>();

        jiesuoBtns = new List<GameObject>();
        jinbiTypeList = new List<Image>();
        jiageList = new List<Text>();

        GameObject shopitem = Resources.Load<GameObject>("Perfab/UI/ShopItem");
        RectTransform gridrect = grid.GetComponent<RectTransform>();
        // Rows are 145 high, so the grid's height is 145 per entry and it sits at minus half that
        // height; 10 entries give 1450 and y = -725.
        gridrect.sizeDelta = new Vector2(577, 145 * ReadData.instance.zixingche_Res.ZiXingChe_Res.Count);
        gridrect.localPosition = new Vector3(0, -145f * ReadData.instance.zixingche_Res.ZiXingChe_Res.Count / 2f, 0);
        currentMaxLevel = PlayerPrefs.GetInt("JieSuoCheLevel");
        for (int i = 0; i < ReadData.instance.zixingche_Res.ZiXingChe_Res.Count; i++)
        {
            GameObject item = Instantiate(shopitem);
            item.transform.SetParent(grid);
            item.transform.localScale = Vector3.one;
            Image img = item.transform.Find("cheImg").GetComponent<Image>();
            Text txt = item.transform.Find("miaosu").GetComponent<Text>();
            txt.text = ReadData.instance.zixingche_Res.ZiXingChe_Res[i].Name;
            img.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[i].Res);

            Text level = item.transform.Find("level").GetComponent<Text>();
            level.text = (i + 1).ToString();

            Button guangaoBtn = item.transform.Find("guangaoBtn").GetComponent<Button>();
            // The suffix is the 1-based level, which the click handlers parse back out of the
            // name. guangaoBtn is declared inside the loop, so each lambda keeps its own button.
            guangaoBtn.name = "guangaoBtn" + (i + 1);
            guanggaoBtns.Add(guangaoBtn.gameObject);
            guangaoBtn.onClick.AddListener(() => 
            {
                guangaoBtn_OnClick(guangaoBtn.gameObject);
            });
            Button goumaiBtn = item.transform.Find("goumaiBtn").GetComponent<Button>();
            goumaiBtn.name = "goumaiBtn" + (i + 1);
            goumaiBtns.Add(goumaiBtn.gameObject);
            goumaiBtn.onClick.AddListener(()=> 
            {
                goumaiBtn_OnClick(goumaiBtn.gameObject);
            });

            Image priceType = goumaiBtn.transform.GetChild(0).GetComponent<Image>();
            Text priceTxt = goumaiBtn.transform.GetChild(1).GetComponent<Text>();

            jinbiTypeList.Add(priceType);
            jiageList.Add(priceTxt);

            Transform suo = item.transform.Find("suo");
            jiesuoBtns.Add(suo.gameObject);
            // The first row is always buyable with coins. Its ad button is hidden once more than 3
            // entries are unlocked; otherwise it stays as the prefab has it.
            if (i == 0)
            {
                suo.gameObject.SetActive(false);
                goumaiBtn.gameObject.SetActive(true);
                if (currentMaxLevel > 3)
                {
                    guangaoBtn.gameObject.SetActive(false);
                }
                priceType.sprite = Resources.Load<Sprite>("UIImage/sp_jinbi");
                priceType.SetNativeSize();
                priceTxt.text = GameData.LongNumToStr(GameData.Getprice(1));
                continue;
            }
            // Row i is level i+1, so with L = 6 rows 0 to 4 (levels 1 to 5) are open and row 5
            // (level 6) is locked.
            if (i + 2 > PlayerPrefs.GetInt("JieSuoCheLevel"))
            {
                suo.gameObject.SetActive(true);
                guangaoBtn.gameObject.SetActive(false);
                goumaiBtn.gameObject.SetActive(false);
                continue;
            }
            suo.gameObject.SetActive(false);
            goumaiBtn.gameObject.SetActive(true);
            // With L = 6, levels 4 and 5 get the ad button and a diamond price if zuanshishoujia
            // is nonzero; levels 2 and 3 fall through to a coin price only.
            if (i + 1 >= PlayerPrefs.GetInt("JieSuoCheLevel") - 2)
            {
                guangaoBtn.gameObject.SetActive(true);
                if (ReadData.instance.zixingche_Res.ZiXingChe_Res[i].zuanshishoujia == 0)
                {
                    priceType.sprite = Resources.Load<Sprite>("UIImage/sp_jinbi");
                    priceType.SetNativeSize();
                    priceTxt.text = GameData.LongNumToStr(GameData.Getprice(i + 1));
                }
                else
                {
                    priceType.sprite = Resources.Load<Sprite>("UIImage/sp_zuanshi");
                    priceType.SetNativeSize();
                    priceTxt.text = GameData.LongNumToStr(ReadData.instance.zixingche_Res.ZiXingChe_Res[i].zuanshishoujia);
                }
                continue;
            }
            guangaoBtn.gameObject.SetActive(false);
            priceType.sprite = Resources.Load<Sprite>("UIImage/sp_jinbi");
            priceType.SetNativeSize();
            priceTxt.text = GameData.LongNumToStr(GameData.Getprice(i + 1));
        }
    }
    public void ResetPanel()
    {
        if (!IsInit) return;

        if (currentMaxLevel < PlayerPrefs.GetInt("JieSuoCheLevel"))
        {
            // Here i is a 1-based level and i-1 the row. Starting two below the old count also
            // demotes rows that have left the top band. With 4 unlocked before and 5 now, level 2
            // gets a coin price without an ad button, and levels 3 and 4 get the ad button.
            for (int i = currentMaxLevel - 2; i < PlayerPrefs.GetInt("JieSuoCheLevel"); i++)
            {
                // Skips levels below 1, which would give a negative row index.
                if (i < 1)
                {
                    continue;
                }
                jiesuoBtns[i - 1].gameObject.SetActive(false);
                goumaiBtns[i - 1].gameObject.SetActive(true);
                if (i < PlayerPrefs.GetInt("JieSuoCheLevel") - 2)
                {
                    jinbiTypeList[i - 1].sprite = Resources.Load<Sprite>("UIImage/sp_jinbi");
                    jinbiTypeList[i - 1].SetNativeSize();
                    jiageList[i - 1].text = GameData.LongNumToStr(GameData.Getprice(i));
                    guanggaoBtns[i - 1].gameObject.SetActive(false);
                }
                else
                {
                    if (ReadData.instance.zixingche_Res.ZiXingChe_Res[i-1].zuanshishoujia == 0)
                    {
                        jinbiTypeList[i - 1].sprite = Resources.Load<Sprite>("UIImage/sp_jinbi");
                        jinbiTypeList[i - 1].SetNativeSize();
                        jiageList[i - 1].text = GameData.LongNumToStr(GameData.Getprice(i));
                    }
                    else
                    {
                        jinbiTypeList[i - 1].sprite = Resources.Load<Sprite>("UIImage/sp_zuanshi");
                        jinbiTypeList[i - 1].SetNativeSize();
                        jiageList[i - 1].text = GameData.LongNumToStr(ReadData.instance.zixingche_Res.ZiXingChe_Res[i - 1].zuanshishoujia);
                    }
                    guanggaoBtns[i - 1].gameObject.SetActive(true);
                }
            }
            currentMaxLevel = PlayerPrefs.GetInt("JieSuoCheLevel");
        }
    }

    void guangaoBtn_OnClick(GameObject obj)
    {
        // "guangaoBtn" is 10 characters, "goumaiBtn" below 9.
        int num = int.Parse(obj.name.Substring(10, obj.name.Length - 10));
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Stored so GuangGaoSuccess knows which level to grant; the ad type tells GameManager
            // which reward the ad is for. Other platforms ignore the click.
            guanggaoNum = num;
            GameManager.instance.guanggaoType = GuangGaoType.GouMaiZiXingche;
            GameManager.instance.example.ShowRewardAd();
        }
    }
    /// <summary>
    /// 看完视频，获得该车
    /// </summary>
    public void GuangGaoSuccess()
    {
        // A false result from the grid means the entry was not placed, and the full-slots tooltip
        // is shown.
        if (!MainCanvas.instance.grid_parent.GetZixingche(guanggaoNum))
        {
            TishiCanvas.instance.ShowToopTip("车位满了");
        }
    }
    void goumaiBtn_OnClick(GameObject obj)
    {
        // "goumaiBtn" is 9 characters, so the rest of the name is the 1-based level.
        int num = int.Parse(obj.name.Substring(9, obj.name.Length - 9));
        int currentJieSuoLevel = PlayerPrefs.GetInt("JieSuoCheLevel");
        // The diamond path applies only to the top band (num > L-3, the same rows that show a
        // diamond price) and only when a diamond price is set. Every other click goes to
        // MainCanvas's coin purchase.
        if (num > currentJieSuoLevel - 3 && ReadData.instance.zixingche_Res.ZiXingChe_Res[num-1].zuanshishoujia!=0)
        {
            if (GameData.ZhuanshiNum >= ReadData.instance.zixingche_Res.ZiXingChe_Res[num - 1].zuanshishoujia)
            {
                // The entry is placed before the diamonds are deducted, so a full grid costs
                // nothing.
                if (MainCanvas.instance.grid_parent.GetZixingche(num) == false)
                {
                    TishiCanvas.instance.ShowToopTip("车位满了");
                    return;
                }
                GameData.AddZhuanshi(-ReadData.instance.zixingche_Res.ZiXingChe_Res[num-1].zuanshishoujia);
            }
            else
            {
                TishiCanvas.instance.ShowToopTip("钻石不够");
            }
        }
        else
        {
            // The callback's flag reports whether a slot was found; false shows the full-slots
            // tooltip.
            MainCanvas.instance.GetZiXingche(num, (flag) =>
            {
                if (flag)
                {
                    Debug.Log("购买成功哦");

                }
                else
                {
                    TishiCanvas.instance.ShowToopTip("车位满了");
                }
            });
        }
    }
    void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
