/*
 * Sets up and runs one race. It builds the track from chained segments, spawns the player and up
 * to seven enemies at spaced start points, and attaches the race canvases under GameManager's
 * persistent UIRoot. While ISStartMove is true, GameTimer counts down. Racers that finish go
 * through EnterPaiming, which fixes their rank, and GetPaiming gives live ranks by z.
 * ShowSuccessPanel or FailTongguan then shows the result and computes the gold reward into jinbi,
 * and EndGame removes the canvases and loads the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class SaiDaoManager : MonoBehaviour
{
    public float GameTimer;
    public static SaiDaoManager instance;
    /// <summary>
    /// Start points already taken, used only to keep new racers 2.8 units apart.
    /// </summary>
    private List<Vector3> ListPos;  //位置列表
    /// <summary>
    /// Racers by name: "Player" for the player and "Enemy_" plus an index for enemies. Update reads
    /// the player by that key, and AllJiasu skips it.
    /// </summary>
    private Dictionary<string, PlayerBase> ListPlayerData; //角色的class

    /// <summary>
    /// Finish order, with 1 for the first racer entered; entries stay after RemovePlayer.
    /// </summary>
    private Dictionary<string, int> PaiMing;    //排名

    public GameingCanvas gameingCanvas;

    private GameObject ZhanDouCanvas_Obj;
    private GameObject gameingCanvas_Obj;

    private EndGamePanelCanVas zhandouScript;
    private TongGuanCanvas TongGuanScript;

    private FuHuoCanvas FuHuoScript;

    /// <summary>
    /// Each of these two flags raises the clear tier by one in ShowSuccessPanel.
    /// </summary>
    public bool fanzhuan;   
    public bool zhuangdao;
    public float jinbi;

    /// <summary>
    /// Confetti emitters near the finish; true means the emitter has not yet played.
    /// </summary>
    private Dictionary<ParticleSystem, bool> CaiDaiPs;
    private List<ParticleSystem> play;

    private void Awake()
    {
        instance = this;

        ListPlayerData = new Dictionary<string, PlayerBase>();
        PaiMing = new Dictionary<string, int>();

        AudioSource audio = this.gameObject.GetComponent<AudioSource>();
        // Only the key's presence matters: present gives volume 0.2, absent mutes.
        if (PlayerPrefs.HasKey("Sound"))
        {
            audio.volume = 0.2f;
        }
        else
        {
            audio.volume = 0;
        }
    }

    // Use this for initialization
    void Start()
    {
        MainCanvas.instance.SetoperationFalse();
        // 4000 seconds, and it only falls while ISStartMove is true.
        GameTimer = 4000;
        // ListPos must exist before CreatePlayer records the player's spot, so the enemies are
        // then kept clear of it.
        ListPos = new List<Vector3>();
        CreateSaiDao(PlayerPrefs.GetInt("GuankaLevel"));
        CreatePlayer();
        // Seven enemies, each with up to 100 random tries in x -6..6 and z 2..12. A try within 2.8
        // of any placed racer is rejected, and if all tries fail that enemy is not created. Enemy
        // i takes its level from levels[i] of the current level row.
        for (int i = 0; i < 7; i++)
        {
          
            int currentCount = 0;
            while (currentCount < 100)
            {
                currentCount++;
                bool isok = true;
                Vector3 pos = new Vector3(UnityEngine.Random.Range(-6f, 6f), 0, UnityEngine.Random.Range(2f, 12f));
                for (int j = 0; j < ListPos.Count; j++)
                {
                    if (Vector3.Distance(ListPos[j],pos)<2.8f)
                    {
                        isok = false;
                        break;
                    }
                }
                if (isok)
                {
                    CreateEnemy(ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].levels[i], pos, "Enemy_" + i);
                    // Setting the count past 100 ends the while loop once the enemy is placed.
                    currentCount = 101;
                }
            }
        }
        LoadUI();
    }

    public void SetFuHuoCanvas(bool enable)
    {
        // Scale is reset on both show and hide, but the revive countdown restarts only when
        // showing.
        FuHuoScript.gameObject.SetActive(enable);
        FuHuoScript.transform.localScale = Vector3.one;
        if (enable)
        {
            FuHuoScript.InitTimer();
        }
    }

    private void LoadUI()
    {

        // Each canvas goes under the persistent UIRoot with zeroed position and unit scale, and
        // its script is added at runtime; EndGame later destroys the result, clear and in-race
        // canvases.
        GameObject ToopTipCanvas_Obj = Instantiate(Resources.Load<GameObject>("Perfab/UI/ToopTipCanvas"));
        ToopTipCanvas_Obj.transform.SetParent(GameManager.instance.UIRoot);
        ToopTipCanvas_Obj.transform.localPosition = Vector3.zero;
        ToopTipCanvas_Obj.transform.localScale = Vector3.one;
        ToopTipCanvas_Obj.AddComponent<ToopTipCanvas>(); //添加脚本

        ZhanDouCanvas_Obj = Instantiate(Resources.Load<GameObject>("Perfab/UI/EndGamePanelCanVas"));
        ZhanDouCanvas_Obj.transform.SetParent(GameManager.instance.UIRoot);
        ZhanDouCanvas_Obj.transform.localPosition = Vector3.zero;
        ZhanDouCanvas_Obj.transform.localScale = Vector3.one;
        zhandouScript = ZhanDouCanvas_Obj.AddComponent<EndGamePanelCanVas>();

        GameObject tongguanobj=Instantiate(Resources.Load<GameObject>("Perfab/UI/TongGuanCanvas"));
        tongguanobj.transform.SetParent(GameManager.instance.UIRoot);
        tongguanobj.transform.localPosition = Vector3.zero;
        tongguanobj.transform.localScale = Vector3.one;
        TongGuanScript = tongguanobj.AddComponent<TongGuanCanvas>();

        gameingCanvas_Obj = Instantiate(Resources.Load<GameObject>("Perfab/UI/GameingCanvas"));
        gameingCanvas_Obj.transform.SetParent(GameManager.instance.UIRoot);
        gameingCanvas_Obj.transform.localPosition = Vector3.zero;
        gameingCanvas_Obj.transform.localScale = Vector3.one;
        gameingCanvas = gameingCanvas_Obj.AddComponent<GameingCanvas>();
        gameingCanvas.gameObject.SetActive(true);

        GameObject fuhuoObj = Instantiate(Resources.Load<GameObject>("Perfab/UI/FuHuoCanvas"));
        fuhuoObj.transform.SetParent(GameManager.instance.UIRoot);
        fuhuoObj.transform.localPosition = Vector3.zero;
        fuhuoObj.transform.localScale = Vector3.one;
        FuHuoScript= fuhuoObj.AddComponent<FuHuoCanvas>();
    }

    private void Update()
    {
        if (GameManager.instance.ISStartMove)
        {
            GameTimer -= Time.deltaTime;
        }
        // After the timer runs out, this branch keeps running every frame, since GameTimer stays
        // at or below zero.
        if (GameTimer <= 0)
        {
            GameManager.instance.ISStartMove = false;
            zhandouScript.transform.localScale = Vector3.one;
            zhandouScript.gameObject.SetActive(true);
            if (ListPlayerData["Player"].IsSuccessSaiPao)
            {
              
                  

                zhandouScript.Set_chenggongImg(true,1);

                zhandouScript.SetPaiming("第" + PaiMing["Player"] + "名");
                // The gold shown is 10 minus the rank, so first place shows 9; PaiMing must hold
                // "Player" whenever IsSuccessSaiPao is true.
                zhandouScript.SetGoldText((10-PaiMing["Player"]).ToString());
            }
            else
            {
                zhandouScript.Set_chenggongImg(false,1);
            }
        }
    }

    /// <summary>
    /// 显示成功画面
    /// </summary>
    public void ShowSuccessPanel()
    {
        Destroy(gameingCanvas_Obj);
        // Winning means finishing at or above the raced level's required rank, e.g. a paiming of 3
        // accepts ranks 1 to 3. This needs the player's entry in PaiMing to exist.
        if (PaiMing["Player"] <= GameManager.instance.pl.mubiaoPaiming)
        {
            TongGuanScript.gameObject.SetActive(true);
            TongGuanScript.transform.localScale = Vector3.one;
            // The tier starts at 1 and gains one for each of fanzhuan and zhuangdao. It picks one
            // of three clear panels, and the same tier scales the reward in ShowEndPanel.
            int level = 1;
            if (fanzhuan)
                level++;
            if (zhuangdao)
                level++;
            if (level == 1)
            {
                TongGuanScript.MubiaoDaCheng_tongguan();
            }
            if (level == 2)
            {
                TongGuanScript.LueYouXiaoCheng_tongguan();
            }
            if (level == 3)
            {
                TongGuanScript.WanMei_tongguan();
            }
           
            SoundManager.Instance.PlayAudioSource("胜利结算");
            // A clear shows the tier panel for two seconds before the result panel; a loss goes
            // straight to it with tier 1.
            StartCoroutine(ShowEndPanel(2, true,level));
        }
        else
        {
            SoundManager.Instance.PlayAudioSource("失败结算的音效");
            StartCoroutine(ShowEndPanel(0 ,false, 1));
        }
    }

    public void FailTongguan()
    {
        jinbi = 0;

        SoundManager.Instance.PlayAudioSource("失败结算的音效");

        // Logs the finish rank if the player crossed the line, or 未完成 if not.
        if (GameManager.instance.pl.IsSuccessSaiPao)
        {
            Umeng.Analytics.Event("FailPaiming", PaiMing["Player"].ToString());
        }
        else
        {
            Umeng.Analytics.Event("FailPaiming","未完成");
        }

        zhandouScript.gameObject.SetActive(true);
        zhandouScript.transform.localScale = Vector3.one;
        zhandouScript.Set_chenggongImg(false,1);
        // Same collected-gold formula as ShowEndPanel, with no clear bonus.
        jinbi = GameManager.instance.pl.GoldNum*5 *ReadData.instance.zixingche_Res.ZiXingChe_Res[PlayerPrefs.GetInt("SelectCheLevel") - 1].miaohuoquJinbi;
        zhandouScript.SetGoldText(GameData.LongNumToStr(jinbi));
    }
    IEnumerator ShowEndPanel(float timer,bool enable,int level=1)
    {
        // Reset so that a loss shows only the collected-gold part.
        jinbi = 0;
        yield return new WaitForSeconds(timer);
        Umeng.Analytics.Event("GuanKaLevel", PlayerPrefs.GetInt("GuankaLevel").ToString());

        // Hides the tier panel that ShowSuccessPanel opened before the delay.
        TongGuanScript.gameObject.SetActive(false);
        zhandouScript.gameObject.SetActive(true);
        zhandouScript.transform.localScale = Vector3.one;
        zhandouScript.Set_chenggongImg(enable,level);

        zhandouScript.SetPaiming("第" + PaiMing["Player"] + "名");

        if (enable)
        {
            // A clear pays the selected car's dengjiguankajiangli plus 25% per tier above 1: 200
            // at tier 3 gives 200 × 1.5 = 300.
            jinbi = ReadData.instance.zixingche_Res.ZiXingChe_Res[PlayerPrefs.GetInt("SelectCheLevel") - 1].dengjiguankajiangli *(1+ (level-1)*0.25f);
        }
        // Collected gold is added in both outcomes, e.g. GoldNum 4 with miaohuoquJinbi 3 adds 4 ×
        // 5 × 3 = 60.
        jinbi += GameManager.instance.pl.GoldNum* 5 * ReadData.instance.zixingche_Res.ZiXingChe_Res[PlayerPrefs.GetInt("SelectCheLevel") - 1].miaohuoquJinbi;

        zhandouScript.SetGoldText(GameData.LongNumToStr(jinbi));
    }
    /// <summary>
    /// 创建玩家
    /// </summary>
    void CreatePlayer()
    {

        Umeng.Analytics.Event("SelectCheLevel", PlayerPrefs.GetInt("SelectCheLevel").ToString());//通过等级确定

        // SelectCheLevel is 1-based; the car table row is level - 1.
        GameManager.instance.PlayerLevel = PlayerPrefs.GetInt("SelectCheLevel");
        GameObject pfb = Instantiate(Resources.Load<GameObject>("Perfab/Qiche/" + ReadData.instance.zixingche_Res.ZiXingChe_Res[GameManager.instance.PlayerLevel - 1].modelRes));
        pfb.transform.position =new Vector3(0,0,UnityEngine.Random.Range(6f,14f));
        ListPos.Add(pfb.transform.position);
        GameManager.instance.pl = pfb.AddComponent<Player>();
        // The result code and the rank lookups read the "Player" key and GameManager.pl.
        ListPlayerData.Add("Player", GameManager.instance.pl);
        GameManager.instance.pl.level = GameManager.instance.PlayerLevel;
        GameManager.instance.pl.Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[GameManager.instance.PlayerLevel - 1].Speed;
        pfb.name = "Player";
        pfb.tag = "Player";
    }

    /// <summary>
    /// 创建敌人
    /// </summary>
    /// <param name="level"></param>
    /// <param name="Pos"></param>
    void CreateEnemy(int level, Vector3 Pos, string Name)
    {
        GameObject pfb = Instantiate(Resources.Load<GameObject>("Perfab/Qiche/" + ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].modelRes));
        pfb.transform.position = Pos;
        EnemyPlayer enemy = pfb.AddComponent<EnemyPlayer>();
        // Dictionary.Add throws on a repeated name, so each enemy needs a unique Name.
        ListPlayerData.Add(Name, enemy);
        enemy.level = level;
        ListPos.Add(Pos);
        enemy.Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed;
        pfb.name = Name;
        pfb.tag = "Enemy";
        // The int overload excludes the top value, so enemies get textures 1 to 5.
        GameManager.instance.SetMaterial(pfb.transform, UnityEngine.Random.Range(1, 6));
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void EndGame()
    {
        Destroy(ZhanDouCanvas_Obj);
        if (TongGuanScript != null)
        {
            Destroy(TongGuanScript.gameObject);
        }
        // LoadScene takes effect on the next frame, so the menu calls below still run first.
        SceneManager.LoadScene("Main");
        MainCanvas.instance.Show();
        GameManager.instance.ResetData();
        if (gameingCanvas != null)
        {
            Destroy(gameingCanvas.gameObject);
        }

        MainCanvas.instance.InitData();

    }

    /// <summary>
    /// 获取排名
    /// </summary>
    /// <param name="playerName"></param>
    /// <returns></returns>
    public int GetPaiming(string playerName,PlayerBase pl)
    {

        int index = 1;
        // Unfinished racers are ranked live: 1 plus every other racer further along in z. With the
        // player at z 50 and others at 80 and 30, the rank is 2; equal z does not count, so ties
        // share a rank.
        if (!pl.IsSuccessSaiPao)
        {
            foreach (string target in ListPlayerData.Keys)
            {
                if (playerName.Equals(target))
                {
                    continue;
                }
                if (ListPlayerData[target].transform.position.z > ListPlayerData[playerName].transform.position.z)
                {
                    index++;
                }
            }
        }
        else
        {
            // Finished racers keep their stored finish rank; a finished racer missing from PaiMing
            // gets 1.
            if (PaiMing.ContainsKey(playerName))
            {
                index = PaiMing[playerName];
            }
        }
        return index;
    }

    public float GetPaiMing_Z(int paiming)
    {
        // Returns the z of the first racer holding that rank, or 0 if none does, as when a tie
        // leaves a rank unused. Each check recomputes a rank, so the cost is quadratic in the
        // number of racers.
        foreach (string target in ListPlayerData.Keys)
        {
            if (GetPaiming(target, ListPlayerData[target]) == paiming)
            {
                return ListPlayerData[target].transform.position.z;
            }
        }

        return 0;
    }

    public void AllJiasu()
    {
        foreach (string target in ListPlayerData.Keys)
        {
            if (target == "Player")
            {
                continue;
            }
            ListPlayerData[target].JiaSuDai();
        }
    }

    /// <summary>
    /// 添加排名
    /// </summary>
    /// <param name="str"></param>
    public void EnterPaiming(string str)
    {
        if (PaiMing.ContainsKey(str))
        {
            return;
        }
        // The first finisher gets 1 and the next gets 2; a repeated name is ignored, so a rank
        // never changes once set.
        PaiMing.Add(str, PaiMing.Count + 1);
    }

    public void RemovePlayer(PlayerBase pl)
    {
        string name = "";
        // Reverse lookup by reference; if pl is not found, name stays empty, no key matches and
        // nothing is destroyed.
        foreach (var target in ListPlayerData.Keys)
        {
            if (ListPlayerData[target]==pl)
            {
                name = target;
                break;
            }
        }

        if (ListPlayerData.ContainsKey(name))
        {
            // Removing the racer drops it from live ranks and from GetPaiMing_Z, while its PaiMing
            // entry stays.
            Destroy(ListPlayerData[name].gameObject);
            ListPlayerData.Remove(name);
        }
    }

    private void CreateSaiDao(int level)
    {
        CaiDaiPs = new Dictionary<ParticleSystem, bool>();
        #region 创建赛道
        // Levels past the table reuse the last row, matching GameData.GuankaIndex.
        if (level > ReadData.instance.guanka_peizhi.Guanka.Count)
        {
            level = ReadData.instance.guanka_peizhi.Guanka.Count;
        }
        int length = ReadData.instance.guanka_peizhi.Guanka[level - 1].length;
        //生成赛道
        GameObject saidaoObj = Resources.Load<GameObject>("Perfab/SaiDao/saidao");
        Transform Parent = null;
        Transform daojuzuParent = null;


        float daojuzujuli_min = 30;
        float daojuzujuli_max = 120;
        float daojuzuP = UnityEngine.Random.Range(daojuzujuli_min, daojuzujuli_max);

        // Each segment is placed at local zero under the previous segment's "end" child, so the
        // track follows that chain; the first segment sits at the world origin.
        for (int i = 0; i < length; i++)
        {
            #region 赛道
            if (Parent == null)
            {
                GameObject saidao = Instantiate(saidaoObj);//创建赛道,同时对赛道的父节点进行赋值
                saidao.transform.position = Vector3.zero;
                Parent = saidao.transform.Find("end");
                daojuzuParent = saidao.transform.Find("star");
                saidao.name = "GuankaLevel" + level;
            }
            else
            {
                GameObject saidao = Instantiate(saidaoObj);//根据父节点创建子节点
                saidao.transform.SetParent(Parent);
                saidao.transform.localPosition = Vector3.zero;
                Parent = saidao.transform.Find("end");
                daojuzuParent = saidao.transform.Find("star");
            }
            #endregion
            #region 赛道终点线
            // The last pass adds one extra segment for the finish, so the track has length + 1
            // segments.
            if (i == length - 1)             //加结束点
            {
                GameObject saidao = Instantiate(saidaoObj);
                saidao.transform.SetParent(Parent);
                saidao.transform.localPosition = Vector3.zero;
                Transform parent = saidao.transform.Find("end");
                // zhongdian001_u goes at the end of the extra segment. The other finish pieces and
                // the confetti hang from Parent, the end of the last regular segment, where the
                // extra one starts.
                GameObject zhongdian001_u=  Instantiate(Resources.Load<GameObject>("Perfab/SaiDao/zhongdian001_u"));
                zhongdian001_u.transform.SetParent(parent);
                zhongdian001_u.transform.localPosition = Vector3.zero;
                zhongdian001_u.transform.rotation = Quaternion.Euler(0,180,0);
                GameObject MT_zhongdian=Instantiate(Resources.Load<GameObject>("Perfab/SaiDao/MT_zhongdian"));
                MT_zhongdian.transform.SetParent(Parent);
                MT_zhongdian.transform.localPosition = Vector3.zero;
                MT_zhongdian.transform.rotation = Quaternion.Euler(0, 180, 0);
                GameObject MT_zhongdianxian=  Instantiate(Resources.Load<GameObject>("Perfab/SaiDao/MT_zhongdianxian"));
                MT_zhongdianxian.transform.SetParent(Parent);
                MT_zhongdianxian.transform.localPosition = new Vector3(0, 0.1f, 1.61f);
                //初始化彩带
                GameObject caidaiobj=Resources.Load<GameObject>("Perfab/SaiDao/CaiDai");
                for (int j = 0; j < 40; j++)
                {
                    GameObject go = Instantiate(caidaiobj);
                    go.transform.SetParent(Parent);
                    CaiDaiPs.Add(go.GetComponent<ParticleSystem>(), true);
                    go.gameObject.SetActive(false);
                    // 40 inactive emitters in 20 pairs at x = ±5, stepping 12 units in z from 0 to
                    // 228.
                    go.transform.localPosition = new Vector3(j%2==0?5:-5, 7.74f,(j/2)*12);
                }
            }
            #endregion

            // Prop groups go under the current segment's "star" child at local z steps of 30 to
            // 120, as long as they stay within saidaoLength. On the last segment they stop past
            // saidaoLength - 150, about 125.4, so starts at 40, 100 and 170 keep only the first
            // two.
            while (daojuzuP <= GameData.saidaoLength)
            {
                if (i == length - 1)
                {
                    if (daojuzuP > GameData.saidaoLength - 150)
                    {
                        break;
                    }
                }
                else if (daojuzuParent == null)
                {
                    break;
                }
                // The prefab number is the daojuZu value from GameData's weighted pick for the
                // current level.
                GameObject daojuzu = Instantiate(Resources.Load<GameObject>("Perfab/Daojuzu/daojuzu" + GameData.GetSaiDaoIndex()));
                daojuzu.transform.SetParent(daojuzuParent);
                daojuzu.transform.localPosition = new Vector3(0, 0, daojuzuP);
                daojuzuP += UnityEngine.Random.Range(daojuzujuli_min, daojuzujuli_max);
            }
            // Each segment restarts its prop spacing from a fresh random offset.
            daojuzuP = UnityEngine.Random.Range(daojuzujuli_min, daojuzujuli_max);
        }

        #endregion
    }

    public void StartCaiDai(Vector3 pos)
    {
        // Plays each unplayed emitter within 20 units of pos; CreateSaiDao must have run first.
        play = new List<ParticleSystem>();
        foreach (var target in CaiDaiPs.Keys)
        {
            if (CaiDaiPs[target] && Vector3.Distance(pos, target.transform.position) <= 20)
            {
                target.transform.gameObject.SetActive(true);
                target.Play();
                play.Add(target);
            }
        }
        // Flags are cleared after the loop because changing a Dictionary while enumerating its
        // Keys throws; clearing them means each emitter plays at most once.
        for (int i = 0; i < play.Count; i++)
        {
            CaiDaiPs[play[i]] = false;
        }
    }
}
