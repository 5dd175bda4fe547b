/*
 * Manages the merge board: each child of this object is a slot whose GridData level is restored
 * from the PlayerPrefs key "GridId" plus its index, and is shown by spawning the vehicle prefab
 * with that level's sprite. Once a second, Update sums the per-second gold of every occupied slot
 * from the ReadData table, doubles it while MainCanvas has Isshuangbeijinbi set, and adds it
 * through GameData. GetGrid finds the first empty slot, which GetZixingche then fills and saves.
 * Levels and guangquanList are filled in the same child order, so index i in either list refers to
 * the same slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//格子控制类
public class Grid_Parent : MonoBehaviour
{
    public List<GridData> Levels;     //所有格子的级别
    public List<Transform> guangquanList;      //所有格子的光圈

    /// <summary>
    /// Counts down one second between gold payouts and is reset to 1 after each payout, so any
    /// overshoot below zero is dropped.
    /// </summary>
    private float timer = 1;

    /// <summary>
    /// Assigned only at the end of Start, after the slots are loaded.
    /// </summary>
    public static Grid_Parent instance;
    // Start is called before the first frame update
    void Start()
    {
        //识别横竖屏
        GridLayoutGroup grid = transform.GetComponent<GridLayoutGroup>();
        var rect = GetComponent<RectTransform>().rect;
        // Four cells of 10w plus three gaps of w span 43w, and three cells of 10h plus two gaps
        // span 32h; for a 430 by 320 rect this gives 100 by 100 cells with 10-unit spacing.
        float w = rect.width / 43;
        float h = rect.height / 32;
        grid.spacing = new Vector2(w, h);
        grid.cellSize = new Vector2(w * 10, h * 10);

        Levels = new List<GridData>();
        guangquanList = new List<Transform>();
        //初始化格子数据
        for (int i = 0; i < transform.childCount; i++)
        {
            Levels.Add(transform.GetChild(i).GetComponent<GridData>());
            guangquanList.Add(transform.GetChild(i).Find("guangquan"));
            if (PlayerPrefs.HasKey("GridId" + i))
            {
                Levels[i].Level = PlayerPrefs.GetInt("GridId" + i);
                // Levels are 1-based indexes into ZiXingChe_Res, so a saved level beyond the table
                // is clamped to the last entry; with 20 entries, a saved 25 becomes 20.
                if (Levels[i].Level - 1 >= ReadData.instance.zixingche_Res.ZiXingChe_Res.Count)
                {
                    Levels[i].Level = ReadData.instance.zixingche_Res.ZiXingChe_Res.Count;
                }
                Sprite sp = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[Levels[i].Level - 1].Res);
                GameObject go = Instantiate(Resources.Load<GameObject>("Perfab/UI/zixingcheID"));
                go.transform.SetParent(Levels[i].transform);
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
                go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Levels[i].Level.ToString();//初始化的等级
                Image img = go.GetComponent<Image>();
                if (sp != null)
                {
                    img.sprite = sp;
                    img.rectTransform.offsetMax = new Vector2(8, 65);
                    img.rectTransform.offsetMin = new Vector2(0, -1.8f);
                }
                else
                {
                    Debug.LogError("加载资源出错" + ReadData.instance.zixingche_Res.ZiXingChe_Res[Levels[i].Level - 1].Res);
                }
            }
        }
        instance = this;

        HideAllGuangQuan();

    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // Example: slots at levels 3, 0 and 1 whose table entries give 5 and 1 gold add 6 per
            // second, or 12 with double gold; empty slots add nothing.
            float goldNum = 0;
            //每秒增加金币
            for (int i = 0; i < Levels.Count; i++)
            {
                //如果不是第一级，获赠金币
                if (Levels[i].Level > 0)
                {
                    if (MainCanvas.instance.Isshuangbeijinbi)
                    {
                        goldNum += ReadData.instance.zixingche_Res.ZiXingChe_Res[Levels[i].Level - 1].miaohuoquJinbi * 2;
                    }
                    else
                    {
                        goldNum += ReadData.instance.zixingche_Res.ZiXingChe_Res[Levels[i].Level - 1].miaohuoquJinbi;
                    }
                }
            }
            MainCanvas.instance.SetSecondAddGoldText(GameData.LongNumToStr(goldNum) + "/s");

            GameData.AddGold(goldNum);
            timer = 1;
        }


    }

    /// <summary>
    /// Slots without a guangquan child are skipped.
    /// </summary>
    public void HideAllGuangQuan()
    {
        for (int i = 0; i < guangquanList.Count; i++)
        {
            if (guangquanList[i] == null) continue;
            guangquanList[i].gameObject.SetActive(false);
        }
    }
    //相似推荐，显示推荐车的光圈
    public void ShowGuangQuan(int level, Transform tr)
    {
        // Rings light up on slots holding the same level and are hidden on all others; the entry
        // equal to tr is left as it is, so only a ring transform passed as tr is excluded.
        for (int i = 0; i < Levels.Count; i++)
        {
            if (guangquanList[i] == null) continue;
            if (Levels[i].Level == level)
            {
                if (guangquanList[i] != tr)
                {
                    guangquanList[i].gameObject.SetActive(true);
                }
            }
            else
            {
                guangquanList[i].gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 取得当前一共多少级
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevel()
    {
        // Starts at 1, so an empty board still reports level 1.
        int maxLevel = 1;
        for (int i = 0; i < Levels.Count; i++)
        {
            if (Levels[i].Level > maxLevel)
            {
                maxLevel = Levels[i].Level;
            }
        }
        return maxLevel;
    }

    //生成一个车辆
    public bool GetZixingche(int index)
    {
        // index is a 1-based table level; if no slot has level 0, nothing is created and false is
        // returned.
        int _grid = GetGrid();
        if (_grid != -1)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Perfab/UI/zixingcheID"));
            go.transform.SetParent(transform.GetChild(_grid));
            go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
            go.transform.localPosition = Vector3.zero;
            go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = index.ToString();//初始化的等级
            Sprite sp = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Res);
            Image img = go.GetComponent<Image>();
            if (sp != null)
            {
                img.sprite = sp;
                img.rectTransform.offsetMax = new Vector2(8, 65);
                img.rectTransform.offsetMin = new Vector2(0, -1.8f);
                // The slot takes the table entry's own Level field and is saved under its GridId
                // key; JieSuoCheLevel is raised when this is the highest level so far.
                Levels[_grid].Level = ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Level;//升级
                PlayerPrefs.SetInt("GridId" + _grid, Levels[_grid].Level);
                if (PlayerPrefs.GetInt("JieSuoCheLevel") < Levels[_grid].Level)
                {
                    PlayerPrefs.SetInt("JieSuoCheLevel", Levels[_grid].Level);
                }
            }
            else
            {
                Debug.LogError("加载资源出错" + ReadData.instance.zixingche_Res.ZiXingChe_Res[index - 1].Res);
            }

            // Returns true whenever a free slot was found, including when the sprite failed to
            // load and the slot level was left unchanged.
            return true;
        }
        return false;
    }

    //取得一个有空余的位置
    public int GetGrid()
    {
        // Scans in child order and stops at the first slot with level 0, so vehicles fill the
        // board from the first child; -1 means the board is full.
        int grid = -1;
        for (int i = 0; i < Levels.Count; i++)
        {
            if (Levels[i].Level == 0)
            {
                grid = i;
                break;
            }
        }
        return grid;
    }
}
