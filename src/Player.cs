/*
 * Runs the human-controlled car: steering from an ETCTouchPad, the follow camera, the race HUD and
 * the finish sequence. Start creates the tyre-track and particle effects, places the camera, and
 * hooks the pad's touch start, move and release to Start_Move, Zhuanxiang and Stop_Move. Update
 * reports progress and rank each frame. From the saved level GameData.shangxiaoGuanka onward, it
 * also calls SaiDaoManager.AllJiasu whenever the player leads second place by more than
 * GameData.jiasujuli. After the finish, LateUpdate pulls the camera back and then circles the car,
 * and the success panel follows four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : PlayerBase
{
    Camera cam;
    ETCTouchPad etcPad;
    Vector3 camOffset;
    float SaiDaoLength;
    float x;
    float old_x;
    ParticleSystem suduPs;
    ParticleSystem pokongPs;
    public int GoldNum;
    int PlayerPaiming;
    public int mubiaoPaiming;
    float jiasutimer;
    bool isStartLerp;
    void Start()
    {
        base.Start();
        GameManager.instance.SetMaterial(transform, 2);
        GoldNum = 0;
        // Reuses an existing LunTaiYin child, or loads the prefab and attaches it. Either way it
        // starts hidden.
        if(transform.Find("LunTaiYin")==null)
        {
            GameObject g = Resources.Load<GameObject>("Perfab/SaiDao/LunTaiYin");
            LunTaiYin =Instantiate<GameObject>(g);
            LunTaiYin.transform.SetParent(transform);
            LunTaiYin.transform.localPosition =new Vector3(0.0017f,0.01512535f, -0.1717556f);
            LunTaiYin.transform.localScale =new Vector3(0.2f, 0.2f, 0.2f);
            LunTaiYin.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            LunTaiYin = transform.Find("LunTaiYin").gameObject;
        }
        LunTaiYin.gameObject.SetActive(false);
        GameObject suduxian = Resources.Load<GameObject>("Perfab/Qiche/SuDuXian");      
        GameObject pk = Resources.Load<GameObject>("Perfab/Qiche/PoKong");
        // This effect has no parent. While PokongXiaoguo is on, Update places it 1.8 units above
        // the car.
        GameObject pokongObj = Instantiate<GameObject>(pk);
        pokongPs = pokongObj.GetComponent<ParticleSystem>();
        GameObject suduxianObj = Instantiate<GameObject>(suduxian);
        suduPs = suduxianObj.GetComponent<ParticleSystem>();
        suduPs.transform.SetParent(transform);
        suduPs.transform.localPosition =new Vector3( 0.01f,0.083f,-0.224f);
        suduPs.transform.rotation = Quaternion.Euler(180, 0, 0);
        suduPs.transform.localScale = Vector3.one;
        suduPs.gameObject.SetActive(false);
        cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        // The fixed offset camOffset taken here is kept for the whole race; the camera then tracks
        // the car at that offset.
        cam.transform.position = new Vector3(transform.position.x + 0.5f, cam.transform.position.y, transform.position.z - 8);
        camOffset = transform.position - cam.transform.position;
        etcPad=GameObject.Find("UIRoot").transform.Find("EasyTouchControlsCanvas").GetChild(0).GetComponent<ETCTouchPad>();
        etcPad.onTouchStart.AddListener(Start_Move);
        etcPad.onMove.AddListener(Zhuanxiang);
        etcPad.onTouchUp.AddListener(Stop_Move);
        // Track length is the per-level length multiplier times GameData.saidaoLength; GuankaLevel
        // is 1-based, so it must be at least 1.
        SaiDaoLength = GameData.saidaoLength * ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].length;
    }
   
    void Zhuanxiang(Vector2 v)
    {
        // The pad vector is ignored. Only the pointer's screen x is stored, and Update turns its
        // change per frame into steering.
        x = Input.mousePosition.x;
    }
    void Update()
    {
        base.Update();

        // The countdown runs every frame and can go negative, so the first lead check can fire at
        // once.
        jiasutimer -= Time.deltaTime;
        // Progress is z over track length. For example, z 150 on a 300-unit track gives 0.5.
        SaiDaoManager.instance.gameingCanvas.SetJindu(transform.position.z / SaiDaoLength);
        SaiDaoManager.instance.gameingCanvas.Setpaiming("第"+SaiDaoManager.instance.GetPaiming(transform.name, this)+"名");
        if(PlayerPrefs.GetInt("GuankaLevel") >= GameData.shangxiaoGuanka)
        {
            if (SaiDaoManager.instance.GetPaiming(transform.name, this) == 1)
            {
                if (!IsSuccessSaiPao)
                {
                    // This is the lead over second place. With the player at z 120 and second at
                    // 100, a lead of 20 is compared to jiasujuli, and AllJiasu then waits
                    // jiqirenjiasuTimer seconds before it can repeat.
                    if(transform.position.z- SaiDaoManager.instance.GetPaiMing_Z(2)>GameData.jiasujuli)
                    {
                        if(jiasutimer<=0)
                        {
                            SaiDaoManager.instance.AllJiasu();
                            jiasutimer = GameData.jiqirenjiasuTimer;
                        }
                    }
                }
            }
        }
        if(PokongXiaoguo)
        {
            pokongPs.transform.position = new Vector3(transform.position.x, transform.position.y+1.8f, transform.position.z);
            if (!pokongPs.gameObject.activeSelf)
            {
                pokongPs.gameObject.SetActive(true);
                SetJiasutiaoEnable(true);
            }
        }
        else
        {
            if (pokongPs.gameObject.activeSelf)
            {
                pokongPs.gameObject.SetActive(false);
                SetJiasutiaoEnable(false);
            }
        }
        if (IsSuccessSaiPao)
        {
            SetDir(0);
        }
        else
        {
            dir = Dir.Center;
            // The pointer must move more than 2 pixels in a frame to count as left or right.
            // SetDir gets the pixel change scaled by frame time. For example, 30 px over 0.02 s
            // sets Right and SetDir(0.6).
            if ((x - old_x) < -2)
            {
                dir = Dir.Left;
            }
            if ((x - old_x) > 2)
            {
                dir = Dir.Right;
            }
            SetDir((x - old_x)*Time.deltaTime);           
            // old_x only advances before the finish.
            old_x = x;
        }
    }
    /// <summary>
    /// Restores pad control of this car. Die and SuccessSaiPao clear directTransform, and FuHuo
    /// calls this to put it back.
    /// </summary>
    public void AddListenerdirectTransform()
    {
        if(transform!=null)
        {
            etcPad.axisX.directTransform = transform;
        }
    }
    private void FixedUpdate()
    {
        base.FixedUpdate();
    }
    private void LateUpdate()
    {
        if (IsSuccessSaiPao)
        {
            SaiDaoManager.instance.StartCaiDai(transform.position);
            // Above speed 3, the camera trails at 1.5 times the offset. Below 3, it first eases
            // back to the normal offset until it is within 0.1, then circles the car.
            if (currentSpeed < 3)
            {
                if(!animator.GetBool("win"))
                {
                    animator.SetBool("win", true);
                }
                Vector3 v = new Vector3(transform.position.x, cam.transform.position.y, transform.position.z);
                if(!isStartLerp)
                {
                    cam.transform.position = Vector3.Lerp(cam.transform.position, transform.position - camOffset, 2 * Time.deltaTime);
                    if (Vector3.Distance(cam.transform.position, transform.position - camOffset) < 0.1f)
                    {
                        isStartLerp = true;
                    }
                }
                else
                {
                    // The orbit turns 20 degrees per second around a point at the car's x and z
                    // and the camera's height.
                    cam.transform.RotateAround(v, Vector3.up, 20 * Time.deltaTime);
                    Vector3 dv = v - cam.transform.position;
                    // After the rotation, the camera is reset to exactly 8 units from that point.
                    cam.transform.position = v - dv.normalized * 8;
                    cam.transform.LookAt(new Vector3(transform.position.x, 1.5f, transform.position.z));
                }
            }
            else
            {
                cam.transform.position = transform.position - camOffset * 1.5f;
            }   
        }
        else
        {
            cam.transform.position = transform.position - camOffset;
        }
    }

    public override void Die()
    {
        GameData.ZhenDong();
        SoundManager.Instance.PlayAudioSource("摔倒后失败");
        base.Die();
        SetJiasutiaoEnable(false);
        if (pokongPs.gameObject.activeSelf)
        {
            pokongPs.gameObject.SetActive(false);
        }
        etcPad.axisX.directTransform = null;
        // After one second, the revive canvas opens and GameManager stops the race movement flag.
        StartCoroutine(StartFuHuo());
    }
    IEnumerator StartFuHuo()
    {
        yield return new WaitForSeconds(1f);
        SaiDaoManager.instance.SetFuHuoCanvas(true);
        GameManager.instance.ISStartMove = false;
    }
    public override void SuccessSaiPao()
    {
        base.SuccessSaiPao();
        SoundManager.Instance.PlayAudioSource("烟花音效");
        // The target rank comes from the current level's config. This rank check decides whether
        // the next level unlocks.
        mubiaoPaiming = ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].paiming;
        if (SaiDaoManager.instance.GetPaiming(transform.name, this) <= mubiaoPaiming)
        {
            // Unlocks the next level; mubiaoPaiming keeps the raced level's goal for the display
            // below and for ShowSuccessPanel.
            PlayerPrefs.SetInt("GuankaLevel", PlayerPrefs.GetInt("GuankaLevel") + 1);
        }
        etcPad.axisX.directTransform = null;
        Stop_Move();
        PlayerPaiming = SaiDaoManager.instance.GetPaiming(transform.name, this);
        // Reaching the target shows the goal line in green; otherwise it appears in plain text.
        if (PlayerPaiming <= mubiaoPaiming)
        {
            if(GameingCanvas.instance!=null)
                GameingCanvas.instance.
                    Setmubiaomingci("<color=green>1.获得前"+mubiaoPaiming+"名</color>");
        }
        else
        {
            if (GameingCanvas.instance != null)
            {
                GameingCanvas.instance.
                   Setmubiaomingci(1 + "."
                   + "获得前" + mubiaoPaiming + "名");
            }
        }
        StartCoroutine(PlayShunxu());
    }
    IEnumerator PlayShunxu()
    {
        yield return new WaitForSeconds(4f);
        SaiDaoManager.instance.ShowSuccessPanel();
    }
    public override void FuHuo()
    {
        base.FuHuo();
        AddListenerdirectTransform();
        // A revived player gets the same JiaSuDai boost as a boost strip.
        JiaSuDai();
    }
    /// <summary>
    /// The speed-line particles follow the boost bar's state and restart playing each time they are
    /// enabled.
    /// </summary>
    protected override void SetJiasutiaoEnable(bool enable)
    {
        base.SetJiasutiaoEnable(enable);
        suduPs.gameObject.SetActive(enable);
        if (suduPs.gameObject.activeSelf)
        {
            suduPs.Play();
        }
    }
}
