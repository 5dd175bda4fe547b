/*
 * Runs the settings panel, with sound and vibration toggles, a close button and a button that ends
 * the current game. Each toggle's state is the presence of a PlayerPrefs key ("Sound",
 * "zhendong"); the stored value is never read. Start reads both keys, sets the button sprites and
 * sound level, then hides the panel until something shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingCanvas : MonoBehaviour
{
    Button CloseBtn;
    Button SoundBtn;
    Button zhendongBtn;
    Button EndGameBtn;
    bool sound;
    bool zhendong;
    Image soundImg;
    Image zhendongImg;
    Sprite kai, guan;
    // Use this for initialization
    void Start()
    {
        Transform bg = transform.Find("bg");
        CloseBtn = bg.Find("CloseBtn").GetComponent<Button>();
        CloseBtn.onClick.AddListener(ClosePanel);

        Transform center = bg.Find("center");
        SoundBtn = center.Find("SoundBtn").GetComponent<Button>();
        SoundBtn.onClick.AddListener(SoundBtn_Onclick);
        soundImg = SoundBtn.GetComponent<Image>();

        zhendongBtn = center.Find("zhendongBtn").GetComponent<Button>();
        zhendongImg = zhendongBtn.GetComponent<Image>();
        zhendongBtn.onClick.AddListener(zhendongBtn_Onclick);

        EndGameBtn = bg.Find("EndGameBtn").GetComponent<Button>();
        EndGameBtn.onClick.AddListener(BackMainCanvas);

        kai = Resources.Load<Sprite>("UIImage/btn_guan");
        guan = Resources.Load<Sprite>("UIImage/btn_kai");
        // With no key stored, sound starts off. SetSound is given 1 for on and 0 for off.
        if (PlayerPrefs.HasKey("Sound"))
        {
            sound = true;
            soundImg.sprite = kai;
            SoundManager.Instance.SetSound(1);
        }
        else
        {
            sound = false;
            soundImg.sprite = guan;
            SoundManager.Instance.SetSound(0);
        }

        if (PlayerPrefs.HasKey("zhendong"))
        {
            zhendong = true;
            zhendongImg.sprite = kai;
        }
        else
        {
            zhendong = false;
            zhendongImg.sprite = guan;
        }
        gameObject.SetActive(false);
    }

    void ClosePanel()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Each press flips the flag, the sprite, the sound level and the key together. Turning off
    /// deletes the key rather than storing a false value.
    /// </summary>
    void SoundBtn_Onclick()
    {
        if (sound)
        {
            PlayerPrefs.DeleteKey("Sound");
            sound = false;
            soundImg.sprite = guan;
            SoundManager.Instance.SetSound(0);
        }
        else
        {
            PlayerPrefs.SetString("Sound", "Yes");
            soundImg.sprite = kai;
            SoundManager.Instance.SetSound(1);
            sound = true;
        }
    }
    /// <summary>
    /// Same pattern as the sound toggle, but nothing outside PlayerPrefs is told about the change.
    /// </summary>
    void zhendongBtn_Onclick()
    {
        if (zhendong)
        {
            PlayerPrefs.DeleteKey("zhendong");
            zhendong = false;
            zhendongImg.sprite = guan;
        }
        else
        {
            PlayerPrefs.SetString("zhendong", "Yes");
            zhendongImg.sprite = kai;
            zhendong = true;
        }
    }
    /// <summary>
    /// Closes this panel, then handles each overlay only if its instance exists: the tooltip canvas
    /// is destroyed, the revive panel is hidden, and the race manager is told to end the game.
    /// </summary>
    void BackMainCanvas()
    {
        ClosePanel();
        if (ToopTipCanvas.instance != null)
        {
            Destroy(ToopTipCanvas.instance.gameObject);
        }
        if (FuHuoCanvas.instance != null)
        {
            FuHuoCanvas.instance.gameObject.SetActive(false);
        }
        if (SaiDaoManager.instance != null)
        {
            SaiDaoManager.instance.EndGame();
        }
    }
}
