/*
 * Shows a panel for choosing among the entries of ReadData's ZiXingChe_Res list, one grid cell per
 * entry, with the chosen entry's name, speed and handling bonus across the top. Two PlayerPrefs
 * values drive it: JieSuoCheLevel, the count of unlocked entries, and SelectCheLevel, the 1-based
 * position of the chosen one. Start builds every cell once. Its click handlers, SetSelectImg and
 * ItemOnClick then keep the marker, the stats and each cell's select button in step with those two
 * values. ResetPanel restyles cells after the unlock count grows.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalroViaGameData;
using UnityEngine.UI;

public class QieHuanCanvas : MonoBehaviour
{
    public static QieHuanCanvas Instance
    {
        get
        {
            // Loads the prefab on first use, parents it under GameManager's UI root and adds this
            // component. AddComponent runs Awake at once on an active object, so instance is set
            // there as well.
            if (instance == null)
            {
                GameObject obj = Instantiate(Resources.Load<GameObject>("Perfab/UI/QieHuanCanvas"));
                obj.transform.SetParent(GameManager.instance.UIRoot);
                obj.transform.localPosition = Vector3.zero;
                instance = obj.AddComponent<QieHuanCanvas>();
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }
    static QieHuanCanvas instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    int currentMaxLevel;
    bool IsInit = false;
    Transform Grid;
    Transform SelectImg;
    List<Transform> dituList;
    Text NameText;
    Text SuduText;
    Text CaokongText;
    Image motuoImg;
    // Use this for initialization
    void Start()
    {
        dituList = new List<Transform>();
        Transform TopTip = transform.Find("Top_tip");
        NameText = TopTip.Find("Text").GetComponent<Text>();
        SuduText = TopTip.Find("suduImg").GetChild(0).GetComponent<Text>();
        CaokongText = TopTip.Find("caokongImg").GetChild(0).GetComponent<Text>();
        motuoImg = TopTip.Find("motuoImg").GetComponent<Image>();

        Transform DownTip = transform.Find("Down_Tip");
        DownTip.Find("closeBtn").GetComponent<Button>().onClick.AddListener(() => 
        {
            SetEnable(false);
        });
        Grid = DownTip.GetChild(1).GetChild(0).GetChild(0);
        GameObject itemPrefab = Resources.Load<GameObject>("Perfab/UI/qiehuanItem");
        RectTransform gridrect = Grid.GetComponent<RectTransform>();
        GameObject select = Resources.Load<GameObject>("Perfab/UI/select");
        SelectImg = Instantiate(select).transform;
        SelectImg.gameObject.SetActive(false);
        // Cells are laid out in two rows, so the width is half the entry count rounded up; 9
        // entries give 5 columns and a width of 5 * 206 = 1030.
        int columns = (int)(Mathf.Ceil(ReadData.instance.zixingche_Res.ZiXingChe_Res.Count / 2f));

        gridrect.sizeDelta = new Vector2(columns * 206, gridrect.sizeDelta.y);
        // A missing key reads as 0, so every cell starts locked. Cell i is unlocked when i is
        // below this count.
        int currentJieSuoLevel = PlayerPrefs.GetInt("JieSuoCheLevel");
        currentMaxLevel = currentJieSuoLevel;
        for (int i = 0; i < ReadData.instance.zixingche_Res.ZiXingChe_Res.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(Grid);
            item.transform.localScale = Vector3.one;
            // The cell's name stores its 0-based index, and the handlers parse it back. A C# for
            // loop shares one i across every lambda, so capturing i would give each handler the
            // final value.
            item.name = i.ToString();
            Button itembtn = item.GetComponent<Button>();
            // Previews any entry's stats, locked ones included, without changing the selection.
            itembtn.onClick.AddListener(() =>
            {
                int index = int.Parse(item.name);
                NameText.text = ReadData.instance.zixingche_Res.ZiXingChe_Res[index].Name;
                // The stat fields are fractions: 0.15 shows as "速度+15%".
                SuduText.text = "速度+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index].jiasushuxing * 100+"%";
                CaokongText.text = "操控+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index].caokongshuxing * 100+"%";
                motuoImg.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[index].Res);
            });
            Image cheImg = item.transform.Find("cheImg").GetComponent<Image>();
            cheImg.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[i].Res);
            var ditu = item.transform.Find("ditu");
            ditu.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The name is 0-based and the unlock count is not; index 3 is level 4 and is
                // ignored while fewer than 4 entries are unlocked.
                if (int.Parse(item.name) + 1 > PlayerPrefs.GetInt("JieSuoCheLevel"))
                {
                    return;
                }
                // GameManager is told to swap the ride only when the choice changes, and it gets
                // the 0-based index.
                if (int.Parse(item.name) + 1 != PlayerPrefs.GetInt("SelectCheLevel"))
                {
                    GameManager.instance.TiHuanChe(int.Parse(item.name));
                }

                PlayerPrefs.SetInt("SelectCheLevel", int.Parse(item.name) + 1);
                // Hides this cell's select button before the marker moves here. ItemOnClick then
                // shows the buttons of the other unlocked cells again.
                ditu.gameObject.SetActive(false);
                SetSelectImg(PlayerPrefs.GetInt("SelectCheLevel"));
                ItemOnClick(PlayerPrefs.GetInt("SelectCheLevel"));
            });
            dituList.Add(ditu);
            Text level = item.transform.Find("level").GetChild(0).GetComponent<Text>();
            level.text = (i + 1).ToString();
            // Unlocked cells show a select button except on the chosen one; locked cells get the
            // lock sprites on that button instead.
            if (i < currentJieSuoLevel)
            {
                if (i != PlayerPrefs.GetInt("SelectCheLevel")-1)
                {
                    ditu.gameObject.SetActive(true);
                }
            }
            else
            {
                ditu.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIImage/btn_anniubg4");
                Image dituimage = ditu.GetChild(0).GetComponent<Image>();
                dituimage.sprite = Resources.Load<Sprite>("UIImage/sp_suo");
                dituimage.SetNativeSize();
            }
        }
        SetSelectImg(PlayerPrefs.GetInt("SelectCheLevel"));
        ItemOnClick(PlayerPrefs.GetInt("SelectCheLevel"));
        gridrect.localPosition = new Vector3(10000, 0, 0);
        IsInit = true;
    }
    /// <summary>
    /// Besides toggling, it stretches the panel to fill its parent with zero offsets and unit scale
    /// on every call.
    /// </summary>
    public void SetEnable(bool enable)
    {
        gameObject.SetActive(enable);
        RectTransform rect = gameObject.transform.GetComponent<RectTransform>();
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;              
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;  
        rect.localScale = Vector3.one;
    }
    /// <summary>
    /// Index is 1-based and must lie between 1 and the cell count. Grid and SelectImg only exist
    /// once Start has run.
    /// </summary>
    public void SetSelectImg(int index)
    {
        SelectImg.gameObject.SetActive(true);
        Transform item = Grid.GetChild(index - 1);
        SelectImg.SetParent(item);
        SelectImg.localPosition = new Vector3(78.3f, -73.1f, 0);
    }
    /// <summary>
    /// Index is 1-based. When the entry is unlocked, every unlocked cell's button is shown first
    /// and the chosen cell's is then hidden; a locked index only updates the text and image.
    /// </summary>
    void ItemOnClick(int index)
    {
        NameText.text = ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Name;
        SuduText.text = "速度+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].jiasushuxing * 100 + "%";
        CaokongText.text = "操控+" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].caokongshuxing * 100 + "%";
        motuoImg.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Res);
        if (index <= PlayerPrefs.GetInt("JieSuoCheLevel"))
        {
            for (int i = 0; i < PlayerPrefs.GetInt("JieSuoCheLevel"); i++)
            {
                dituList[i].gameObject.SetActive(true);
            }
            dituList[index - 1].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Call after JieSuoCheLevel goes up. Only cells between the old and new unlock counts are
    /// restyled; the mark, the stats and the select buttons then follow SelectCheLevel, which an
    /// unlock changes. Before Start has run it does nothing, since Start builds everything from
    /// scratch.
    /// </summary>
    public void ResetPanel()
    {
        if (!IsInit) return;

        if (currentMaxLevel < PlayerPrefs.GetInt("JieSuoCheLevel"))
        {
            // With 3 unlocked before and 5 now, cells 3 and 4 (0-based) get the unlocked sprites,
            // and each gets a select button unless it is the chosen one.
            for (int i = currentMaxLevel; i < PlayerPrefs.GetInt("JieSuoCheLevel"); i++)
            {
                if (i == PlayerPrefs.GetInt("SelectCheLevel")-1)
                {
                    dituList[i].gameObject.SetActive(false);
                }
                else
                {
                    dituList[i].gameObject.SetActive(true);
                }
                dituList[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UIImage/btn_anniubg3");
                Image dituimage = dituList[i].GetChild(0).GetComponent<Image>();
                dituimage.sprite = Resources.Load<Sprite>("UIImage/sp_xuanze");
                dituimage.SetNativeSize();
            }
            // Stores the new count so the next call restyles only cells unlocked after this one.
            currentMaxLevel = PlayerPrefs.GetInt("JieSuoCheLevel");
        }
        SetSelectImg(PlayerPrefs.GetInt("SelectCheLevel"));
        ItemOnClick(PlayerPrefs.GetInt("SelectCheLevel"));
    }
}
