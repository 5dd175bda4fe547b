/*
 * Drives the in-race HUD. Start registers the instance and this canvas transform on GameManager,
 * caches widgets by path, fills the level label and the three goal texts from the config entry at
 * GameData.GuankaIndex, and starts a coroutine that hides the swipe hint. The goal texts start
 * their counters at 0. Other scripts then push progress, rank and goal updates through the public
 * setters, several of which skip missing widgets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameingCanvas : MonoBehaviour
{
    Button fuhuobi;
    Text fuhuobiText;

    Slider jindu;
    Text guanka;
    Text wanchenglv;
    Text paiming;
    GameObject huadongshouzhi;
    Button SetBtn;
    Text mubiaomingci;
    Text mubiaokongfan;
    Text mubiaozhuangdao;
    public static GameingCanvas instance;
    Animator kongfan;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        fuhuobi = this.transform.Find("fuhuobi").GetComponent<Button>();
        fuhuobi.onClick.AddListener(fuhuobiBtn);
        fuhuobiText = fuhuobi.transform.Find("Text").GetComponent<Text>();


        fuhuobi.gameObject.SetActive(false);


        jindu = this.transform.Find("jindu").GetComponent<Slider>();
        guanka = jindu.transform.Find("guanka").Find("Text").GetComponent<Text>();
        Setguanka(ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].Level.ToString());
        wanchenglv = jindu.transform.Find("wanchenglv").Find("Text").GetComponent<Text>();

        paiming = jindu.transform.Find("paiming").GetComponent<Text>();


        huadongshouzhi = transform.Find("huadongshouzhi").gameObject;

        SetBtn = transform.Find("SetBtn").GetComponent<Button>();
        SetBtn.onClick.AddListener(SetBtn_Onclick);

        GameManager.instance.GameingCanvas = this.transform;

        Transform bg = this.transform.Find("bg");
        mubiaomingci = bg.Find("mingci").GetComponent<Text>();
        mubiaokongfan = bg.Find("kongfan").GetComponent<Text>();
        mubiaozhuangdao = bg.Find("zhuangdao").GetComponent<Text>();

        // The goal strings take paiming, kongfan and zhuangji from the current level's config
        // entry.
        Setmubiaomingci("1.获得前" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].paiming + "名");
        Setmubiaokongfan("2.空翻加速0/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].kongfan + "次");
        Setmubiaozhuangdao("3.撞到对手0/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].zhuangji + "次");

        StartCoroutine(StartHide());

        kongfan = this.transform.Find("kongfan").GetComponent<Animator>();
        kongfan.gameObject.SetActive(false);
    }


    public void StartPlayKongfan()
    {
        // Activated first because Start leaves this Animator's object inactive.
        kongfan.gameObject.SetActive(true);
        kongfan.SetTrigger("play");
    }




    public void SetfuhuobiText(string str)
    {
        fuhuobiText.text = str;
    }

    void fuhuobiBtn()
    {





    }
    public void Setmubiaomingci(string str)
    {
        mubiaomingci.text = str;
    }

    public void Setmubiaokongfan(string str)
    {
        if (mubiaokongfan!=null)
        {
            mubiaokongfan.text = str;
        }       
    }

    public void Setmubiaozhuangdao(string str)
    {
        mubiaozhuangdao.text = str;
    }

    void SetBtn_Onclick()
    {
        GameManager.instance.SettingCanvas.gameObject.SetActive(true);
    }



    /// <summary>
    /// The slider takes p unchanged; the text shows 0% for negatives, caps at 100% and truncates,
    /// so 0.456 shows 45% and 1.3 shows 100%.
    /// </summary>
    public void SetJindu(float p)
    {
        if (jindu != null)
        {
            jindu.value = p;
        }
        if (wanchenglv != null)
        {
            if (p < 0)
            {
                wanchenglv.text = "0%";

                return;
            }
            if (p > 1)
            {
                p = 1;
            }
            wanchenglv.text = ((int)(p * 100)).ToString() + "%";
        }
    }
    public void Setguanka(string str)
    {
        guanka.text = str;
    }

    public void Setpaiming(string str)
    {
        if (paiming!=null)
        {
            paiming.text = str;
        }      
    }


    public void huadongshouzhi_Enable(bool enable)
    {
        if (huadongshouzhi!=null)
        {
            huadongshouzhi.SetActive(enable);
        }
       
    }

    /// <summary>
    /// Waits three seconds of scaled game time before hiding the hint.
    /// </summary>
    IEnumerator StartHide()
    {
        yield return new WaitForSeconds(3);
        huadongshouzhi_Enable(false);
    }



}
