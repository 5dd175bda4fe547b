/*
 * Runs the revive prompt: Start registers the instance, wires the buttons and hides the panel, and
 * while it is shown Update counts down and gives up the revive when time runs out. Reviving calls
 * the player's FuHuo and restarts movement; skipping or timing out calls
 * SaiDaoManager.instance.FailTongguan.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuHuoCanvas : MonoBehaviour
{
    Button FuHuoBtn;
    Button tiaoguoBtn;
    Text daojishi;
    public static FuHuoCanvas instance;

    float timer;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        timer = 3.99f;
        FuHuoBtn = transform.Find("FuHuoBtn").GetComponent<Button>();
        FuHuoBtn.onClick.AddListener(()=> 
        {
            Umeng.Analytics.Event("FuHuoClick");

            Debug.Log("开始复活");
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameManager.instance.guanggaoType = GuangGaoType.FuHuo;
                GameManager.instance.example.ShowRewardAd();

            }
        });

        daojishi = transform.Find("daojishi").GetComponent<Text>();

        tiaoguoBtn = transform.Find("tiaoguoBtn").GetComponent<Button>();
        tiaoguoBtn.onClick.AddListener(FuHuoFail);

        this.gameObject.SetActive(false);
    }

    public void FuHuoSuccess()
    {
        Umeng.Analytics.Event("FuhuoSuccess");

        this.gameObject.SetActive(false);

        GameManager.instance.pl.FuHuo();
        GameManager.instance.ISStartMove = true;
    }

    public void FuHuoFail()
    {
        this.gameObject.SetActive(false);
        SaiDaoManager.instance.FailTongguan();

    }

    public void InitTimer()
    {
        // Call before each showing; 3.99 shows 3, 2 and 1 for about a second each, because the
        // display truncates and the fail fires once below 1.
        timer = 3.99f;
    }

    //倒计时，到0则放弃复活
    void Update()
    {
        timer -= Time.deltaTime;
        daojishi.text = ((int)timer).ToString();
        if (timer < 1)
        {
            FuHuoFail();
        }
    }


}
