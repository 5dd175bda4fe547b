/*
 * Drives a rider on a track, both the player object (recognised by the name "Player") and AI
 * riders. FixedUpdate turns the JiaSu and JianSu flags, the airborne state and the burst flag into
 * currentSpeed, then moves the rider forward. Update applies gravity, air rotation and landing
 * snaps. Start_Move and Stop_Move set those flags, Start_Up_Move launches off a ramp through the
 * Up_Move coroutine, and JudgeDie judges the landing by the angle to world forward, either
 * counting a flip and possibly starting a 1.5 s burst or calling Die. JiaSuDai runs a timed boost,
 * and per-level values come from ReadData's rider table at index level - 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBase : MonoBehaviour
{
    /// <summary>
    /// One-based rider level; every table lookup uses index level - 1, so it must be at least 1 and
    /// no more than the row count before Start runs.
    /// </summary>
    public int level;
    /// <summary>
    /// Target cruising speed: the table value normally, 1.5 times it during a boost, 0 after Die.
    /// </summary>
    public float Speed;
    /// <summary>
    /// Actual forward speed in units per second, moved toward Speed each FixedUpdate.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Sign of the in-air pitch rotation, chosen in Up_Move from the ramp's rotation.
    /// </summary>
    float fuhao = 1;
    protected bool IsKongzhong;
    private bool IsPressDown;
    public  bool IsDie;
    bool JiaSu;
    private bool JianSu;
    /// <summary>
    /// Height above which the rider counts as airborne; Start sets it to 0.1.
    /// </summary>
    float KongzhongHeight;
    public int kongzhongfanzhuan { get; private set; }
    /// <summary>
    /// Seconds spent airborne; it scales the downward pull in Update and the loss of lift in
    /// Up_Move.
    /// </summary>
    public float kongzhongTimer;
    public int zhuangjidiren { get; private set; }
    public  bool IsSuccessSaiPao;
    public Animator animator;
    float RoTatespeed_f;
    protected GameObject LunTaiYin;
    /// <summary>
    /// Set while airborne and cleared by JudgeDie, so each flight is judged at most once.
    /// </summary>
    bool IsLuodi;
    public Dir dir;
    public float FuHuo_Z;
    Rigidbody rigib;
    /// <summary>
    /// AI only: result of the flip chance roll in Start_Up_Move; when true, Update releases the
    /// press once the rider faces forward.
    /// </summary>
    protected bool FanpoSuccessRandom;
    /// <summary>
    /// True during the full-strength part of a boost; it blocks braking in FixedUpdate.
    /// </summary>
    protected bool IsJiSuTimer;

    protected  void Start()
    {
        rigib = GetComponent<Rigidbody>();
        // The model is a child whose name is the table's modelRes; root motion is turned off so
        // only this script moves the rider.
        animator = transform.Find(ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].modelRes).GetComponent<Animator>();
        animator.applyRootMotion = false;
        IsSuccessSaiPao = false;
        KongzhongHeight = 0.1f;
        gameObject.AddComponent<AddForce_Player>();
        RoTatespeed_f = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].RoTatespeed;
        animator.SetBool("idle", true);
        IsLuodi = false;

        dir = Dir.Center;
        FuHuo_Z = 0;
    }

    public void Speed_Enter(float speed)
    {
        // Zero speed only switches to the idle animation; any other value moves the rider along
        // its own forward axis.
        if (speed == 0)
        {
            animator.SetBool("idle", true);
        }
        else
        {
            animator.SetBool("idle", false);
            transform.Translate(Vector3.forward * speed  * Time.deltaTime, Space.Self);
            // On the ground, any leftover tilt is cleared to upright after the move.
            if (transform.rotation.x != 0 && !IsKongzhong)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
    /// <summary>
    /// Degrees turned in the air this flight; JudgeDie compares it with 270 for the player and 360
    /// for AI riders, and Startpokong resets it.
    /// </summary>
    public float RotateAngle;
    private Coroutine corpokong;
    /// <summary>
    /// True for the 1.5 s burst started by Startpokong.
    /// </summary>
    protected bool PokongXiaoguo;

    /// <summary>
    /// Eases the animator's Dir blend 10% of the way toward blend per call, so from 0 toward 1 it
    /// goes 0.1, 0.19, 0.271; in the air it is held at 0.
    /// </summary>
    public void SetDir(float blend)
    {
        if (IsKongzhong)
        {
            animator.SetFloat("Dir", 0);
        }
        else
        {
            float dir = animator.GetFloat("Dir");
            dir = Mathf.Lerp(dir, blend, 0.1f);
            animator.SetFloat("Dir", dir);
        }
    }
    protected void FixedUpdate()
    {
        // Before the race starts, only dead riders keep running this update.
        if (!GameManager.instance.ISStartMove && !IsDie)
        {
            return;
        }
        // Each step adds 0.02 × Speed and the checks around it pull back: with Speed 20, a rider
        // at 19.8 goes to 20.2 and back to 19.8, so it holds just under Speed, while one at 30
        // after a boost drops 0.4 per step.
        if (JiaSu && !IsKongzhong && !IsSuccessSaiPao)
        {
            if (currentSpeed > Speed)
            {
                currentSpeed -= Speed * 0.02f;
            }
            currentSpeed += Speed * 0.02f;
            if (currentSpeed > Speed)
            {
                currentSpeed -= Speed * 0.02f;
            }
        }
        // Braking loses 0.01 × Speed per step down to 0, but not during a boost hold or a burst.
        if (JianSu && !IsKongzhong && !IsJiSuTimer&&!PokongXiaoguo)
        {
            currentSpeed -= Speed * 0.01f;
            if (currentSpeed < 0)
            {
                currentSpeed = 0;
            }
        }
        // In the air, speed bleeds off at 0.006 × Speed per step whatever the input.
        if (IsKongzhong)
        {
            currentSpeed -= Speed * 0.006f;
            if (currentSpeed < 0)
            {
                currentSpeed = 0;

            }
        }
        // A burst adds 0.05 × Speed per step up to Speed + 25; with Speed 20 that is 1 per step,
        // capped at 45.
        if (PokongXiaoguo&&!IsSuccessSaiPao)
        {
            currentSpeed += Speed * 0.05f;
            if(currentSpeed > Speed + 25)
            {
                currentSpeed = Speed + 25;
            }
        }
        Speed_Enter(currentSpeed);

        // A stopped rider is made kinematic so physics does not push it.
        if (currentSpeed == 0)
        {
            rigib.isKinematic = true;
        }
        else
        {
            rigib.isKinematic = false;
        }
        // Keeps the rider from sinking below the ground plane at y = 0.
        if (transform.position.y < 0)
        {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }

    }
    protected void Update()
    {
        // Nothing here runs before the race starts, not even for dead riders.
        if (!GameManager.instance.ISStartMove)
        {
            return;
        }
        if (IsKongzhong)
        {
            kongzhongTimer += Time.deltaTime;
        }
        else
        {
            kongzhongTimer = 0;
        }
        // Airborne: gravity pulls down at 9.8 × time in air per second, so the drop speeds up the
        // longer the rider flies, and the rider is marked airborne and due for landing judgement.
        if (transform.position.y > KongzhongHeight)
        {
            // An AI rider that won its flip roll releases the press after half a second aloft once
            // it is within GameData.Angle of world forward, so it stops rotating and lands
            // upright.
            if (transform.name != "Player" && FanpoSuccessRandom && kongzhongTimer > 0.5f)
            {
                float a = Vector3.Angle(transform.forward, Vector3.forward);
                if (a > -GameData.Angle && a < GameData.Angle)
                {
                    Stop_Move();
                }
            }
            // While pressing, the rider pitches at the table's RoTatespeed in direction fuhao, and
            // the unsigned amount is added to RotateAngle.
            if (IsPressDown)
            {
                transform.Rotate(-Vector3.right, fuhao * RoTatespeed_f * Time.deltaTime, Space.Self);
                RotateAngle += RoTatespeed_f * Time.deltaTime;
            }
            transform.Translate(Vector3.up * -9.8f * kongzhongTimer * Time.deltaTime, Space.Self);
            IsKongzhong = true;
            IsLuodi = true;
            if (transform.name == "Player")
            {
                LunTaiYin.SetActive(false);
            }

        }
        // The airborne rider also moves forward every rendered frame here, on top of the
        // FixedUpdate move.
        if (transform.position.y > KongzhongHeight)
        {
            Speed_Enter(currentSpeed);
        }
        // Grounded: a tilted rider is snapped to y = 0 and upright.
        if (transform.position.y <= KongzhongHeight)
        {
            IsKongzhong = false;
            if (transform.name == "Player")
            {
                LunTaiYin.SetActive(true);
            }
            if (transform.rotation.x != 0)
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }

        }
    }
    /// <summary>
    /// Counts hits on enemies; for the player the goal text turns green and SaiDaoManager's
    /// zhuangdao flag is set once the count reaches the current level's zhuangji target.
    /// </summary>
    public void Add_zhuangjidiren()
    {
        zhuangjidiren += 1;

        if (transform.name.Equals("Player"))
        {
            if (zhuangjidiren >= ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].zhuangji)
            {
                GameingCanvas.instance.Setmubiaozhuangdao("<color=green>3.撞到敌人" + zhuangjidiren + "/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].zhuangji + "次</color>");
                SaiDaoManager.instance.zhuangdao = true;
            }
            else
            {
                GameingCanvas.instance.Setmubiaozhuangdao("3.撞到敌人" + zhuangjidiren + "/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].zhuangji + "次");
            }
        }
    
    }


    /// <summary>
    /// Landing judgement; it runs once per flight through IsLuodi and only while the race is
    /// moving.
    /// </summary>
    public void JudgeDie()
    {
        if (!IsLuodi)
            return;
        IsLuodi = false;
        if (GameManager.instance.ISStartMove)
        {
            float a = Vector3.Angle(transform.forward, Vector3.forward);
            // Facing within GameData.Angle of world forward is a safe landing; anything else calls
            // Die.
            if (a > -GameData.Angle && a < GameData.Angle)
            {
                // Every safe landing of the player raises the flip count whatever RotateAngle is,
                // and updates the kongfan goal the same way hits update theirs.
                if (transform.name.Equals("Player"))
                {
                    kongzhongfanzhuan += 1;
                    if (kongzhongfanzhuan >= ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].kongfan)
                    {
                        GameingCanvas.instance.Setmubiaokongfan("<color=green>2.空翻加速" + kongzhongfanzhuan + "/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].kongfan + "次</color>");
                        SaiDaoManager.instance.fanzhuan = true;
                    }
                    else
                    {
                        GameingCanvas.instance.Setmubiaokongfan("2.空翻加速" + kongzhongfanzhuan + "/" + ReadData.instance.guanka_peizhi.Guanka[GameData.GuankaIndex].kongfan + "次");
                    }
                }
                animator.SetTrigger("Roll_fall");
                // Any earlier upright-easing coroutine is stopped first so two do not fight over
                // the rotation.
                if (corLerp != null)
                {
                    StopCoroutine(corLerp);
                }
                corLerp = StartCoroutine(LerpRotate());
                if (transform.name == "Player")
                {
                    GameData.ZhenDong();
                    // A player who turned at least 270 degrees gets the burst, sound and UI
                    // effect; an AI rider needs 360 and gets only the burst.
                    if (RotateAngle >= 270)
                    {
                        SoundManager.Instance.PlayAudioSource("车辆加速时");
                        GameingCanvas.instance.StartPlayKongfan();
                        if (corpokong!=null)
                        {
                            StopCoroutine(corpokong);
                        }
                        corpokong = StartCoroutine(Startpokong());
                    }
                }
                else
                {
                    if (RotateAngle>=360)
                    {
                        if (corpokong != null)
                        {
                            StopCoroutine(corpokong);
                        }
                        corpokong = StartCoroutine(Startpokong());
                    }
                }
                // AI riders press again on landing so they keep accelerating.
                if (transform.name != "Player")
                {
                    Start_Move();
                }
            }
            else
            {
                Die();
            }
        }
    }
    /// <summary>
    /// Raises PokongXiaoguo for 1.5 s, which FixedUpdate turns into extra speed, and clears the
    /// flight's RotateAngle.
    /// </summary>
    private IEnumerator Startpokong()
    {
        PokongXiaoguo = true;
        RotateAngle = 0;
        yield return new WaitForSeconds(1.5f);
        PokongXiaoguo = false;
        corpokong = null;
    }
    Coroutine corLerp;
    /// <summary>
    /// Eases back to upright while pinning y to 0; the Slerp fraction is target × deltaTime with
    /// target growing 5 per second, about 0.083 per frame at 60 fps after one second, and it snaps
    /// upright within 1 degree.
    /// </summary>
    private IEnumerator LerpRotate()
    {
        Quaternion targetAngles = Quaternion.Euler(0, 0, 0);
        bool enter = true;
        float target = 0;
        while (enter)
        {
            target += 5*Time.deltaTime;
            transform.rotation = Quaternion.Slerp(transform.rotation, targetAngles, target * Time.deltaTime);
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            if (Quaternion.Angle(targetAngles, transform.rotation) < 1)
            {
                transform.rotation = targetAngles;
                enter = false;
            }
            yield return null;
        }
        corLerp = null;
    }
    /// <summary>
    /// After the race is finished a press becomes Stop_Move, so finished riders only brake.
    /// </summary>
    public void Start_Move()
    {
        if (IsSuccessSaiPao)
        {
            Stop_Move();
            return;
        }
        IsPressDown = true;
        JiaSu = true;
        JianSu = false;
    }
    /// <summary>
    /// Releasing stops the in-air rotation and switches from accelerating to braking.
    /// </summary>
    public void Stop_Move()
    {
        IsPressDown = false;
        JianSu = true;
        JiaSu = false;
    }
    /// <summary>
    /// Ends any boost, zeroes both speeds and the flight angle, disables the BoxCollider and plays
    /// the fall animation; FuHuo undoes these.
    /// </summary>
    public virtual void Die()
    {
        Stopjiasucor();
        currentSpeed = 0;
        Speed = 0;
        RotateAngle = 0;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        GetComponent<BoxCollider>().enabled = false;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        animator.SetBool("Die", true);
        animator.SetTrigger("fall");
        IsDie = true;
    }
    Coroutine corUp;


    /// <summary>
    /// Called on hitting a ramp. AI riders roll their flip chance here from kongfanjilv as a
    /// percentage. Any running boost or burst is cancelled, which restores the table speed, so
    /// launch speed comes from the capped value.
    /// </summary>
    public void Start_Up_Move(Transform tr)
    {
        if (transform.name != "Player")
        {
            FanpoSuccessRandom = RandomManager.GetBaiFenbiRandom(ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].kongfanjilv);
        }
        SetJiasutiaoEnable(false);
        Stopjiasucor();
        animator.SetTrigger("Roll_up");
        if (corUp != null)
        {
            StopCoroutine(corUp);
        }
        // A running burst is stopped and its flag cleared so it does not carry into the jump.
        if (corpokong!=null)
        {
            StopCoroutine(corpokong);
            PokongXiaoguo = false;
        }
        corUp=StartCoroutine(Up_Move(tr));
    }
    /// <summary>
    /// Lift is the capped speed, or the table Speed if that is not higher, times the sine of the
    /// absolute x component of the ramp's rotation, times the table height.
    /// </summary>
    private IEnumerator Up_Move(Transform tr)
    {
        // The sign of the ramp rotation's x component sets which way the rider pitches in the air.
        if (tr.rotation.x < 0)
        {
            fuhao = 1;
        }
        else
        {
            fuhao = -1;
        }
        if (currentSpeed > ReadData.instance.zixingche_Res.ZiXingChe_Res[level-1].Speed)
        {
            currentSpeed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed;
        }
        kongzhongTimer = 0;


        bool enter = true;
        // With table Speed 20, a rider at 30 is capped to 20 and one at 10 is raised to 15; if the
        // table Speed is below 15, the lift uses the table Speed instead.
        if (currentSpeed < 15)
        {
            currentSpeed = 15;
        }
        transform.rotation = tr.rotation;
        float TargetSpeed = currentSpeed < ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed ? currentSpeed * Mathf.Sin(Mathf.Abs(tr.rotation.x)) * ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].height : ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed * Mathf.Sin(Mathf.Abs(tr.rotation.x)) * ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].height;

        // Each frame the lift shrinks by 9.8 × kongzhongTimer, which Update raises while airborne,
        // so the climb slows until TargetSpeed reaches 0, while Update's own downward pull also
        // acts.
        while (enter)
        {
            TargetSpeed -= 9.8f * kongzhongTimer;
            transform.Translate(Vector3.up * TargetSpeed * Time.deltaTime, Space.Self);
            yield return null;
            if (TargetSpeed <= 0)
            {
                enter = false;
            }
        }
        corUp = null;
    }


    /// <summary>
    /// Ends any boost, blocks further acceleration and bursts through IsSuccessSaiPao, eases
    /// upright and reports the object name to SaiDaoManager for ranking.
    /// </summary>
    public virtual void SuccessSaiPao()
    {
        if (jiasucor!=null)
        {
            Stopjiasucor();
        }
        IsSuccessSaiPao = true;
        StartCoroutine(LerpRotate());
        SaiDaoManager.instance.EnterPaiming(transform.name);

    }

    Coroutine jiasucor;
    /// <summary>
    /// Starts or restarts a boost; ignored while dead.
    /// </summary>
    public void JiaSuDai()
    {
        if (IsDie)
        {
            return;
        }
        if (jiasucor != null)
        {
            StopCoroutine(jiasucor);
        }
        jiasucor = StartCoroutine(Forward_JiaSu());
    }
    /// <summary>
    /// Restores the table Speed only if a boost coroutine handle is held; the hold flag is cleared
    /// either way.
    /// </summary>
    private void Stopjiasucor()
    {
        if (jiasucor!=null)
        {
            StopCoroutine(jiasucor);
            Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed;
        }
        IsJiSuTimer = false;
    }
    /// <summary>
    /// Speed and currentSpeed jump to 1.5 times the table Speed and stay there for
    /// GameData.JiaSutimer seconds, then Speed decays back to the table value.
    /// </summary>
    private IEnumerator Forward_JiaSu()
    {
        IsJiSuTimer = true;
        if (transform.name == "Player")
        {
            SetJiasutiaoEnable(true);
        }
        Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed * 1.5f;
        currentSpeed = Speed;
        yield return new WaitForSeconds(GameData.JiaSutimer);
        IsJiSuTimer = false;
        if (transform.name == "Player")
        {
            SetJiasutiaoEnable(false);
        }
        // With table Speed 20 and table JiaSutimer 2, the boost holds at 30, then drops 2 per
        // second and reaches 20 after 5 s.
        bool enter = true;
        float timer = 0;
        // Dijian is the decay per second, scaled by each frame's deltaTime, so the decay time does
        // not depend on the frame rate. JiaSutimer of 0 divides by zero.
        float Dijian = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed * 0.2f / ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].JiaSutimer;
        while (enter)
        {
            timer += Time.deltaTime;
            Speed -= Dijian * Time.deltaTime;
            // The decay ends exactly at the table Speed.
            if (Speed <= ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed)
            {
                Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed;
                enter = false;

            }
            yield return null;
        }
        jiasucor = null;
    }

    /// <summary>
    /// Boost bar hook, empty here; called with true when the player's boost starts and false when
    /// the hold ends or a jump begins.
    /// </summary>
    protected virtual void SetJiasutiaoEnable(bool enable)
    {

    }
    /// <summary>
    /// Re-enables the collider, restores the table Speed, stands the rider upright at y = 0 and
    /// moves it FuHuo_Z forward along world z, starting from rest.
    /// </summary>
    public virtual void FuHuo()
    {
        GetComponent<BoxCollider>().enabled = true;
        Speed = ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].Speed;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        transform.position = new Vector3(transform.position.x, 0, transform.position.z + FuHuo_Z);
        currentSpeed = 0;
        animator.SetBool("Die", false);
        IsDie = false;
    }
}
