using UnityEngine;

public class RandomManager
{
    /// <summary>
    /// 获取随机百分比
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    public static bool GetBaiFenbiRandom(int r)
    {
        bool success = false;
        // The int overload excludes the upper bound, so x is 0 to 99 and r = 50 succeeds 50 times
        // in 100; r = 0 never succeeds.
        int x = Random.Range(0,100);
        if (r>x)
        {
            success = true;
        }
        return success;
    }
}
