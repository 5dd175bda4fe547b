using UnityEngine;

//比赛界面
public class ToopTipCanvas : MonoBehaviour
{
    public static ToopTipCanvas instance;

    void Awake()
    {
        instance = this;
    }

    //赛车都准备好后开始比赛
    void Start()
    {
        GameManager.instance.ISStartMove = true;
        GameManager.instance.pl.AddListenerdirectTransform();
    }
}
