using UnityEngine;

//比赛界面
public class ToopTipCanvas : MonoBehaviour
{
    public static ToopTipCanvas instance;

    void Awake()
    {
        instance = this;
    }
}
