/*
 * Runs the stage-clear panel with three star images and a top banner. Start caches the images and
 * both star sprites, then hides the panel. The three public methods set three, two or one lit
 * stars with the matching banner, so they rely on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TongGuanCanvas : MonoBehaviour
{
    Image xingxing1, xingxing2, xingxing3,TopImage;
    Sprite ShowXingxing,HideXingxing;
    // Use this for initialization
    void Start()
    {
        Transform shanguang = transform.Find("ShanGuang");
        xingxing1 = shanguang.Find("xingxing1").GetComponent<Image>();
        xingxing2 = shanguang.Find("xingxing2").GetComponent<Image>();
        xingxing3 = shanguang.Find("xingxing3").GetComponent<Image>();
        TopImage = shanguang.Find("TopImage").GetComponent<Image>();

        ShowXingxing = Resources.Load<Sprite>("UIImage/sp_xingxing1");
        HideXingxing = Resources.Load<Sprite>("UIImage/sp_xingxing2");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Three stars lit, with banner 3.
    /// </summary>
    public void WanMei_tongguan()
    {
        xingxing1.sprite = ShowXingxing;
        xingxing2.sprite = ShowXingxing;
        xingxing3.sprite = ShowXingxing;
        TopImage.sprite = Resources.Load<Sprite>("UIImage/gongguanTop3");
    }
    /// <summary>
    /// Two stars lit and the third dimmed, with banner 2.
    /// </summary>
    public void LueYouXiaoCheng_tongguan()
    {
        xingxing1.sprite = ShowXingxing;
        xingxing2.sprite = ShowXingxing;
        xingxing3.sprite = HideXingxing;
        TopImage.sprite = Resources.Load<Sprite>("UIImage/gongguanTop2");
    }
    /// <summary>
    /// Only the first star lit, with banner 1.
    /// </summary>
    public void MubiaoDaCheng_tongguan()
    {
        xingxing1.sprite = ShowXingxing;
        xingxing2.sprite = HideXingxing;
        xingxing3.sprite = HideXingxing;
        TopImage.sprite = Resources.Load<Sprite>("UIImage/gongguanTop1");
    }
}
