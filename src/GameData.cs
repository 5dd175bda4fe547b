/*
 * Keeps the gold and diamond balances for the whole game. Each change is saved to PlayerPrefs as a
 * string and the formatted value is pushed to MainCanvas. It also prices cars from the ReadData
 * table and makes a weighted random pick of a prop-group id for the current level, which
 * SaiDaoManager calls while building the track. LongNumToStr shortens large amounts to text with a
 * unit suffix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameData
{
    //单位
    private static string[] Danwei = new string[] { "K", "M", "B", "T", "AA", "AB", "AC" };
    private static float Gold;
    private static float Zhuanshi;
    //题换值
    public static float GoldNum { set { Gold = value; } get { return Gold; } }
    public static float ZhuanshiNum { set { Zhuanshi = value; } get { return Zhuanshi; } }
    // The level table's row for the saved GuankaLevel; levels beyond the table reuse the last row,
    // as the track does.
    public static int GuankaIndex { get { return Mathf.Min(PlayerPrefs.GetInt("GuankaLevel"), ReadData.instance.guanka_peizhi.Guanka.Count) - 1; } }
    //震动
    public static void ZhenDong()
    {
        if (PlayerPrefs.HasKey("zhendong"))
        {
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Selection);
        }
    }
    //加金币
    public static void AddGold(float Number)
    {
        Gold += Number;
        // Rounding up after each add keeps the balance whole, e.g. 10 plus 2.3 becomes 13.
        Gold = Mathf.Ceil(Gold);
        //保存金币
        PlayerPrefs.SetString("GoldNum", Gold.ToString());
        MainCanvas.instance.SetGoldText(LongNumToStr(Gold));
    }
    //加钻石
    public static void AddZhuanshi(float Number)
    {
        Zhuanshi += Number;
        PlayerPrefs.SetString("ZhuanshiNum", Zhuanshi.ToString());
        MainCanvas.instance.SetzuanshiText(LongNumToStr(Zhuanshi));
    }


    public  const float saidaoLength = 275.4319f;
    public const float JiaSutimer = 1.5f;

    public static float FuHuoTimer = 2f;
    public static float Angle = 75f;
    public static int FuHuoRandom = 100;
    public static float jiqirenjiasuTimer = 5f;
    public static int shangxiaoGuanka = 10;
    public static float jiasujuli = 30f;

    /// <summary>
    /// 获取价格
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static float Getprice(int level)
    {
        // The base price of row level-1 grows 5% per recorded purchase: base 100 with GouMaiNum3
        // at 3 gives 100 × 1.05² = 110.25, rounded up to 111. A missing key reads 0, giving 100 /
        // 1.05 ≈ 95.24, so 96.
        return Mathf.Ceil(ReadData.instance.zixingche_Res.ZiXingChe_Res[level - 1].jinbishoujia * Mathf.Pow(1.05f, PlayerPrefs.GetInt("GouMaiNum" + level) - 1));
    }

    /// <summary>
    /// 购买金币不足弹窗-的变量
    /// </summary>
    /// <returns></returns>
    public static bool GoldIsSuccessBuy(int level)
    {
        bool r = true;
        if ( Getprice(level) <= Gold)
        {
            r = true;
        }
        else
        {
            r = false;
        }
        return r;
    }

    /// <summary>
    /// 获取随机赛道
    /// </summary>
    /// <returns></returns>
    public static int GetSaiDaoIndex()
    {
        // The weighted index is used to pick from daojuZu, so that list needs an entry for every
        // index of quanzhong.
        return GetDaoJuzu()[GetQuanzhongIndex()];
    }
    #region 关卡权重
    /// <summary>
    /// 赛道的权重
    /// </summary>
    /// <returns></returns>
    private static IList<int> GetGuankaQuanzhong()
    {
        return ReadData.instance.guanka_peizhi.Guanka[GuankaIndex].quanzhong;
    }
    private static IList<int> GetDaoJuzu()
    {
        return ReadData.instance.guanka_peizhi.Guanka[GuankaIndex].daojuZu;
    }
    /// <summary>
    /// 获取权重
    /// </summary>
    /// <returns></returns>
    private static int GetQuanzhongIndex()
    {
        // An empty weight list skips both loops and returns this 1.
        int index = 1;
        IList<int> quanzhong = GetGuankaQuanzhong();
        int total = 0;
        for (int i = 0; i < quanzhong.Count; i++)
        {
            total += quanzhong[i];
        }
        // Walks the cumulative share of each weight until it reaches p: weights [1, 3] give shares
        // 0.25 and 1.0, so p = 0.6 selects index 1.
        float p = Random.Range(0f, 1f);
        float temp = 0f;
        for (int i = 0; i < quanzhong.Count; i++)
        {
            temp += (float)quanzhong[i] / total;
            if (temp >= p)
            {
                index = i;
                break;
            }
            // Float rounding can leave the last cumulative share just under p, so the final index
            // is the fallback.
            if (i == quanzhong.Count - 1)
            {
                index = i;
            }
        }
        return index;
    }
    #endregion
    /// <summary>
    /// 数字转化成字符串
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string LongNumToStr(float num)
    {
        string numStr = "";

        num = Mathf.Ceil(num);

        string strNum = num.ToString("F"); //num.ToString()会出现科学计数法的情况,所以要转化成F
        if (strNum.Contains("."))
        {
            strNum = strNum.Split('.')[0];
        }

        // n counts the three-digit groups after the first: 1234567 has 7 digits, so n = 2, and
        // 1234567 / 1000² = 1.234567 is cut to four characters, "1.23", then shown as "1.23M".
        int n = 0;
        if (strNum.Length % 3 != 0)
        {
            n = strNum.Length / 3;
        }
        else
        {
            n = strNum.Length / 3 - 1;
        }

        if (n == 0)
        {
            numStr = num.ToString(); //num小于1000
        }
        else
        {
            float numInt = num / Mathf.Pow(1000, n);
            string target = numInt.ToString();
            int newStrLen;
            if (target.Length >= 4) //123.4654 or 123.5
            {
                // A dot at position 3 means three whole digits: 123456 gives "123.456", which is
                // cut to "123" and shown as "123K".
                if (target.Substring(3, 1).EndsWith(".")) //123.5
                {
                    newStrLen = 3;
                }
                else
                {
                    newStrLen = 4;
                }
            }
            else //1.234或12.34<=12-4
            {
                newStrLen = target.Length;
            }

            numStr = target.Substring(0, newStrLen);

            int length = numStr.Length - 1;
            if (numStr.Contains("."))
            {
                // Strips trailing zeros and a bare dot: 2005 gives "2.00", which shrinks to "2",
                // so "2K".
                for (int i = numStr.Length - 1; i >= 0; i--)
                {
                    if (numStr[i] != '0')
                    {
                        length = numStr[i] == '.' ? i : (i + 1);
                        break;
                    }
                }
            }
            else
            {
                length = numStr.Length;
            }
            numStr = numStr.Substring(0, length);
            numStr += Danwei[n - 1];
        }

        return numStr;
    }
}
