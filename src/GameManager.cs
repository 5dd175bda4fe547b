/*
 * A persistent singleton set up at startup. It starts analytics and reward-ad loading, sets the
 * frame rate, and instantiates the UI root and event system from Resources, keeping them across
 * scenes. SaiDaoManager reads and writes its shared race state (ISStartMove, PlayerLevel, pl), and
 * TiHuanChe swaps the car on display.
 */
using Gemstones;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Transform UIRoot;
    public Transform MainCanvas;
    public Transform ShoppingCanvas;
    public Transform SettingCanvas;
    public Transform GameingCanvas;
    public GameObject EventSystem;

    public static GameManager instance;
    /// <summary>
    /// SaiDaoManager counts its race timer down only while this is true.
    /// </summary>
    public bool ISStartMove;
    public int PlayerLevel;     //汽车等级
    public Player pl;

    private string appkey;
    public bool StopGame;
    public Example example;

    public GuangGaoType guanggaoType;

    void Awake()
    {
        
        appkey = "YOUR_UMENG_APP_KEY";
        Umeng.Analytics.StartWithAppKeyAndChannelId(appkey, "TapTap");


        example = gameObject.AddComponent<Example>();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            example.LoadRewardAd();
        }
        Umeng.Analytics.SetLogEnabled(false);
        Application.targetFrameRate = 60;
        // This object is renamed GameManager only at the end of Awake, so a later copy finds the
        // surviving one here and destroys itself before replacing instance or the UI.
        if (GameObject.Find ("GameManager") != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        instance = this;


        gameObject.AddComponent<ReadData>();
        UIRoot =Instantiate(Resources.Load<GameObject>("Perfab/UI/UIRoot")).transform;
        UIRoot.name = "UIRoot";
        DontDestroyOnLoad(UIRoot.gameObject);

        EventSystem = Instantiate(Resources.Load<GameObject>("Perfab/UI/EventSystem"));
        EventSystem.name = "EventSystem";
        DontDestroyOnLoad(EventSystem);

        // These are found by child name inside the UIRoot prefab; GameingCanvas is not assigned
        // here.
        MainCanvas = UIRoot.Find("MainCanvas");
        MainCanvas.gameObject.SetActive(true);
        ShoppingCanvas = UIRoot.Find("ShoppingCanvas");
        SettingCanvas = UIRoot.Find("SettingCanvas");

        transform.name = "GameManager";
    }

    /// <summary>
    /// 从战斗页面返回主界面时，重置数据
    /// </summary>
    public  void ResetData()
    {
        ISStartMove = false;
    }

    /// <summary>
    /// 设置材质
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="index"></param>
    public void SetMaterial(Transform tr,int index)
    {
        // GetComponentsInChildren includes tr itself and skips inactive objects; only the first
        // Object001 found gets the texture, and if none exists nothing changes.
        Transform[] trs = tr.GetComponentsInChildren<Transform>();
        Transform object001 = null;
        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name== "Object001")
            {
                object001 = trs[i];
                break;
            }
        }
        if (object001!=null)
        {
            // Reading material gives this renderer its own material copy, so other models that
            // share the asset keep their texture; index 1 loads jiaose_01.
            object001.GetComponent<SkinnedMeshRenderer>().material.mainTexture = Resources.Load<Texture>("Perfab/material/jiaose_0" + index);
        }
    }

    public void TiHuanChe(int level)
    {
        GameObject pr = GameObject.Find("Parent");
        Transform parent = null;
        if (pr == null)
        {
            pr = new GameObject("Parent");
            pr.transform.position = Vector3.zero;
        }

        parent = pr.transform;

        // Only the first child is removed, and Destroy takes effect at the end of the frame.
        if (parent.childCount > 0)
        {
            Destroy(parent.GetChild(0).gameObject);
        }

        // Here level indexes the table directly, while SaiDaoManager uses level - 1 for the same
        // table.
        GameObject prefab = Instantiate(Resources.Load<GameObject>("Perfab/Qiche/" + ReadData.instance.zixingche_Res.ZiXingChe_Res[level].modelRes));
        prefab.transform.GetChild(0).GetComponent<Animator>().SetBool("idle", true);
        prefab.transform.SetParent(parent);
        prefab.transform.localScale = new Vector3(5, 5, 5);
        prefab.transform.position = new Vector3(-0.1f, 8.88f, -11.95f);
        prefab.transform.rotation = Quaternion.Euler(-31.12f, 15.752f, 1.44f);

        instance.SetMaterial(prefab.transform, 2);
    }
}
