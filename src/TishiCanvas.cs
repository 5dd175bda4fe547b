/*
 * Shows a short text toast that hides itself after 1.5 seconds. Start caches the text and hides
 * the panel, so ShowToopTip needs Start to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TishiCanvas : MonoBehaviour
{
    Text TishiText;
    // Use this for initialization
    public static TishiCanvas instance;
    void Start()
    {
        instance = this;
        TishiText = transform.Find("bg").Find("Text").GetComponent<Text>();
        gameObject.SetActive(false);
    }

    public void ShowToopTip(string str)
    {
        TishiText.text = str;
        gameObject.SetActive(true);
        // Stops the previous timer so that an earlier toast's countdown cannot hide this new text
        // before its own 1.5 seconds are up.
        if (co != null)
        {
            StopCoroutine(co);
            co = null;
        }
        co = StartCoroutine(Hidetooptip());
    }

    Coroutine co;
    IEnumerator Hidetooptip()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
