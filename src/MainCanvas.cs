/*
 * Drives the main screen. Awake publishes instance. Start seeds or loads saved data in ReadyGame,
 * caches the top, center and bottom UI, wires the buttons, picks the level the buy button offers,
 * finds the Grid_Parent board, sets the tutorial guides in Show, and begins preloading the Saidao
 * scene with activation held. Update shows the start button once that load reaches 0.9, and
 * StartGame releases the scene and hides this screen. Buying goes through GetZiXingche, which
 * checks gold, asks the board for a free slot, and only then spends gold and refreshes prices.
 * StartShuangbei runs the timed double-gold flag that Grid_Parent reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

public class MainCanvas : MonoBehaviour
{
    Button startBtn;
    Button GetById;
    Text GetByIdText;
    /// <summary>
    /// Holds the 1-based level the buy button currently offers, chosen in SetGouMaiImgOrText.
    /// </summary>
    int GouMaiIndex;     //购买的车辆级别
    public Grid_Parent grid_parent;     //格子父级

    Text zuanshiText;
    Text GoldText;
    Text rightText;     //每秒获得金币

    Button shoppingBtn;     //购物车
    Button caidan;          //菜单
    RectTransform guangquan;    //锚点

    public static MainCanvas instance;


    /// <summary>
    /// Read by Grid_Parent each second to double gold; the countdown coroutine sets it and clears
    /// it, and Hide also clears it.
    /// </summary>
    public bool Isshuangbeijinbi = false;
    public int DengluDays = 0;//今天是本游戏第几次登陆

    Image zixingche;
    //回收按钮
    Text huishou;//回收的文本
    ParticleSystem hechengguang;//合成光


    Text GuankaText;//关卡进度
    GameObject xinshouyindao1;//新手指引1
    GameObject xinshouyindao2;//新手指引2
    Button cainixihuan;//猜你喜欢
    Text shijian;
    GameObject mengceng;
    float timer_daojishi;
    private void Awake()
    {
        // Set in Awake so scripts whose Start runs later can reach this screen.
        instance = this;
           
    }
    /// <summary>
    /// 准备游戏数据
    /// </summary>
    private void ReadyGame()
    {
        //判断玩家第一次进去游戏
        if (!PlayerPrefs.HasKey("OneGame"))
        {
            // OneGame is written only at the end of ReadyGame, so this block runs once per save;
            // it seeds the currencies, the settings, a level 1 vehicle in slot 0, and a buy count
            // of 1 for each table level.
            PlayerPrefs.SetString("GoldNum", "0");//金币数据
            PlayerPrefs.SetString("ZhuanshiNum", "0");//钻石数据
            PlayerPrefs.SetString("Sound", "Yes");//音效
            PlayerPrefs.SetInt("GuankaLevel", 1);//赛道文件
            PlayerPrefs.SetString("zhendong", "Yes");//振动
            PlayerPrefs.SetInt("GridId" + 0, 1);//出生赠送的一级车文件
            PlayerPrefs.SetInt("JieSuoCheLevel", 1);//解锁的最高一级车
            PlayerPrefs.SetInt("SelectCheLevel", 1);//选中的车
            //初始化购买数量数据文件
            for (int i = 0; i < ReadData.instance.zixingche_Res.ZiXingChe_Res.Count; i++)
            {
                PlayerPrefs.SetInt("GouMaiNum" + (i + 1), 1);
            }

        }

        //判断是否有第一个新手数据
        if (!PlayerPrefs.HasKey("GuankaLevel"))
        {
            // Restores the track level even when the rest of the first-run data already exists.
            PlayerPrefs.SetInt("GuankaLevel", 1);//赛道文件
        }
        // Stored as year-month-day without zero padding.
        PlayerPrefs.SetString("dengluDate", string.Format("{0}-{1}-{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day));

        // Currencies are stored as strings and parsed as float.
        GameData.GoldNum = float.Parse(PlayerPrefs.GetString("GoldNum"));//金币数据
        GameData.ZhuanshiNum = float.Parse(PlayerPrefs.GetString("ZhuanshiNum"));//钻石数据

        //游戏只在第一次进去有一次书签
        PlayerPrefs.SetString("OneGame", "Yes");
    }

    void Start()
    {
        ReadyGame();

        Transform Top_tip = transform.Find("Top_tip");
        //关卡进度
        GuankaText = Top_tip.Find("GuankaText").GetComponent<Text>();

        zuanshiText = Top_tip.Find("zuanshi").Find("Text").GetComponent<Text>();

        GoldText = Top_tip.Find("jibi").Find("left").GetComponent<Text>();
        rightText = Top_tip.Find("jibi").Find("right").GetComponent<Text>();
        xinshouyindao2 = transform.Find("xinshouyindao2").gameObject;
        Transform Center_Tip = transform.Find("Center_Tip");
        cainixihuan = Center_Tip.Find("cainixihuan").GetComponent<Button>();
        //猜你喜欢
        cainixihuan.onClick.AddListener(() =>
        {
            // Asks the current Android activity to run GoLobby through the UnityPlayer class.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("GoLobby");
            }
            else
            {
                Debug.LogError("ltplugin为空");
            }
        });
        startBtn = Center_Tip.Find("StartGame").GetComponent<Button>();
        startBtn.onClick.AddListener(StartGame);
        //设置菜单
        caidan = Center_Tip.Find("caidan").GetComponent<Button>();
        caidan.onClick.AddListener(ShowCaidan);
        Center_Tip.Find("qiehuan").GetComponent<Button>().onClick.AddListener(() =>
        {
            QieHuanCanvas.Instance.SetEnable(true);
            QieHuanCanvas.Instance.ResetPanel();
        });
        //回收

        Transform Down_Tip = transform.Find("Down_Tip");
        xinshouyindao1 = Down_Tip.Find("xinshouyindao1").gameObject;

        GetById = Down_Tip.Find("GetById").GetComponent<Button>();
        GetByIdText = GetById.transform.Find("Text").GetComponent<Text>();

        GetById.onClick.AddListener(GouMaiZiXingche);

        zixingche = GetById.transform.Find("zixingche").GetComponent<Image>();

        Transform erbei = Down_Tip.Find("erbei");
        // The erbei button's first child is the countdown overlay, which stays hidden until double
        // gold starts.
        mengceng = erbei.GetChild(0).gameObject;
        mengceng.SetActive(false);
        shijian = mengceng.transform.GetChild(0).GetComponent<Text>();

        erbei.GetComponent<Button>().onClick.AddListener(() =>
           {
               ShuangBeiCanvas.instance.Setenable(true);
           });

        shoppingBtn = Down_Tip.Find("shopping").GetComponent<Button>();
        shoppingBtn.onClick.AddListener(ShowShoppingCanvas);

        //生成回收按钮文本
        huishou = Down_Tip.Find("huishou").GetChild(0).GetComponent<Text>();
        // Stays hidden until SethuishouText is called.
        huishou.gameObject.SetActive(false);


        //初始化回收合并相关
        SetGouMaiImgOrText();

        grid_parent = transform.Find("Image").Find("Image").GetComponent<Grid_Parent>();
        hechengguang = transform.Find("Image").Find("HeChengGuang").GetComponent<ParticleSystem>();
        // The merge effect stays inactive until Starthechengguang.
        hechengguang.gameObject.SetActive(false);
        SetGoldText(GameData.LongNumToStr(GameData.GoldNum));
        SetzuanshiText(GameData.LongNumToStr(GameData.ZhuanshiNum));

        Show();

        //显示点击过关按钮
        InitData();

    }



    public void Hidexinshouyindao2()
    {
        xinshouyindao2.gameObject.SetActive(false);
    }



    public void Show()
    {
        GuankaText.text = "第" + PlayerPrefs.GetInt("GuankaLevel") + "关";
        // Guides appear only from track level 2: with no xinshouyindao key guide 1 shows, with
        // value 1 guide 2 shows, and any other value shows neither.
        if (PlayerPrefs.GetInt("GuankaLevel") >= 2)
        {
            //如果主界面新手引导没有做过
            if (!PlayerPrefs.HasKey("xinshouyindao"))
            {
                xinshouyindao1.gameObject.SetActive(true);
                xinshouyindao2.gameObject.SetActive(false);
            }
            else
            {
                if (PlayerPrefs.GetInt("xinshouyindao") == 1)
                {
                    xinshouyindao2.gameObject.SetActive(true);
                }
                else
                {
                    xinshouyindao2.gameObject.SetActive(false);
                }
                xinshouyindao1.gameObject.SetActive(false);
            }

        }
        else
        {
            xinshouyindao1.gameObject.SetActive(false);
            xinshouyindao2.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);

    }
    public void Hide()
    {
        // Leaving this screen drops double gold.
        Isshuangbeijinbi = false;
        this.gameObject.SetActive(false);
    }

    public void Starthechengguang(Transform tr)
    {
        hechengguang.gameObject.SetActive(true);
        // Moves the merge particle effect to tr and replays it.
        hechengguang.transform.position = tr.position;
        hechengguang.Play();
    }

    Coroutine shuangbeiCor;
    public void StartShuangbei()
    {
        // A new start restarts the one countdown at 60.
        if (shuangbeiCor != null)
        {
            StopCoroutine(shuangbeiCor);
        }
        shuangbeiCor = StartCoroutine(startShuangbei());
    }

    IEnumerator startShuangbei()
    {
        mengceng.SetActive(true);
        Isshuangbeijinbi = true;
        // The count is lowered before each one-second wait, so the overlay shows 59 down to 1, and
        // the loop breaks once it shows 1, about 59 seconds in.
        timer_daojishi = 60;
        for (int i = 0; i < 61; i++)
        {
            timer_daojishi--;
            yield return new WaitForSeconds(1f);
            shijian.text = timer_daojishi.ToString();
            if (timer_daojishi == 1)
            {
                break;
            }

        }
        mengceng.SetActive(false);
        Isshuangbeijinbi = false;

    }

    //设置界面
    void ShowCaidan()
    {
        GameManager.instance.SettingCanvas.gameObject.SetActive(true);
    }

    void StartGame()
    {
        // operation is set by AsyncLoading, and Update shows the start button only once its
        // progress has reached 0.9.
        mengceng.gameObject.SetActive(false);
        startBtn.gameObject.SetActive(false);
        operation.allowSceneActivation = true;
        Hide();
    }
    AsyncOperation operation;


    public IEnumerator AsyncLoading()
    {
        yield return null;
        // Applies the saved selected vehicle before the track scene loads; startBtn stays hidden
        // until Update sees the load ready.
        GameManager.instance.TiHuanChe(PlayerPrefs.GetInt("SelectCheLevel") - 1);
        startBtn.gameObject.SetActive(false);
        operation = SceneManager.LoadSceneAsync("Saidao");
        operation.allowSceneActivation = false;
        yield return operation;
    }


    public void SetoperationFalse()
    {
        // Clearing operation stops Update from revealing the start button; InitData must run again
        // to preload the track.
        operation.allowSceneActivation = false;
        operation = null;
    }
    /// <summary>
    /// 异步加载赛道场景
    /// </summary>
    public void InitData()
    {
        StartCoroutine(AsyncLoading());
    }

    private void Update()
    {
        if (operation != null)
        {
            // With activation held, progress stops at 0.9, which marks the scene as loaded.
            if (operation.progress >= 0.9f)
            {
                startBtn.gameObject.SetActive(true);
            }
        }
    }

      

    /// <summary>
    /// 回收界面
    /// </summary>
    /// <param name="str"></param>
    public void SethuishouText(string str)
    {
        // Turning the text off before setting it re-enables it every time, so anything that runs
        // on enable starts again even if it was already showing.
        huishou.gameObject.SetActive(false);
        huishou.text = str;
        huishou.gameObject.SetActive(true);
    }

    void ShowShoppingCanvas()
    {
        GameManager.instance.ShoppingCanvas.gameObject.SetActive(true);
        GameManager.instance.ShoppingCanvas.GetComponent<ShoppingCanvas>().ResetPanel();
    }
    void GouMaiZiXingche()
    {
        //判断是不是第一次点击按钮
        if (!PlayerPrefs.HasKey("xinshouyindao"))
        {
            // The first tap records guide state 1 and swaps guide 1 for guide 2; JieSuoCanvas
            // later moves the state to 2.
            PlayerPrefs.SetInt("xinshouyindao", 1);
            xinshouyindao1.gameObject.SetActive(false);
            xinshouyindao2.gameObject.SetActive(true);
        }
        GetZiXingche(GouMaiIndex);
    }

    public void GetZiXingche(int index, Action<bool> act = null)
    {


        //判断金币是否足够
        if (!GameData.GoldIsSuccessBuy(index))
        {
            ///金币不够，退出
            TishiCanvas.instance.ShowToopTip("金币不够");
            // When gold is short, only a tip is shown and act is never called.
            return;
        }
        //车位是否足够
        if (!grid_parent.GetZixingche(index))
        {
            // With no free slot, nothing is spent and act gets false; on success, gold is spent
            // only after the vehicle is placed, and act gets true.
            TishiCanvas.instance.ShowToopTip("车位满了");
            if (act != null)
            {
                act(false);
            }
        }
        else
        {
            //消耗金币
            GameData.AddGold(-GameData.Getprice(index));
            //购买数量增加，为了保持当前进度以下的车辆可以购买
            PlayerPrefs.SetInt("GouMaiNum" + index, PlayerPrefs.GetInt("GouMaiNum" + index) + 1);
            //刷新购买界面
            SetGouMaiImgOrText();
            if (ShoppingCanvas.instance != null)
            {
                //购买界面价格刷新
                ShoppingCanvas.instance.jiageList[index - 1].text = GameData.LongNumToStr(GameData.Getprice(index));
            }
            if (act != null)
            {
                act(true);
            }
        }
    }



    public void SetzuanshiText(string str)
    {
        zuanshiText.text = str;
    }

    public void SetGoldText(string str)
    {
        if (GoldText != null)
        {
            GoldText.text = str;
        }

    }

    public void SetSecondAddGoldText(string str)
    {
        rightText.text = str;
    }


    /// <summary>
    /// 设置购买按钮的图片和价格
    /// </summary>
    void SetGouMaiImgOrText()
    {
        //区间范围在下面，刷新数据的范围，如果刷新是最大的车辆级别和最小的车辆级别，则刷在中间
        int tempLength = 5;//长度
        int tempType = 2;//范围
        int jiesuoLevel = PlayerPrefs.GetInt("JieSuoCheLevel");

        // A JieSuoCheLevel of 3 or less always offers level 1. Integer Random.Range excludes its
        // upper bound, so above 5 the offer is 5 to 3 levels below the highest unlocked one: 10
        // gives 5, 6 or 7. At 4 the offer is 1, and at 5 it is 1 or 2.
        if (jiesuoLevel <= tempType + 1)
        {
            GouMaiIndex = 1;
        }
        else if (jiesuoLevel > tempLength)
        {
            GouMaiIndex = UnityEngine.Random.Range(jiesuoLevel - tempLength, jiesuoLevel - tempType);
        }
        else
        {
            GouMaiIndex = UnityEngine.Random.Range(1, jiesuoLevel - tempType);
        }


        //车辆价格
        GetByIdText.text = GameData.LongNumToStr(GameData.Getprice(GouMaiIndex));

        // The sprite comes from table entry GouMaiIndex-1.
        zixingche.sprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[GouMaiIndex - 1].Res);
    }

}
