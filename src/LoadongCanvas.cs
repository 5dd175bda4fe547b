/*
 * Loading screen that loads the Main scene in the background, mirrors its progress on the slider,
 * and lets the scene activate once loading reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//加载条界面
public class LoadongCanvas : MonoBehaviour
{
    Slider sli;
    AsyncOperation operation = null;
    // Start is called before the first frame update
    void Start()
    {
        sli = transform.Find("Slider").GetComponent<Slider>();
        StartCoroutine(AsyncLoading());
    }

    // Update is called once per frame
    void Update()
    {
        if (operation != null)
        {
            sli.value = operation.progress;
            // With allowSceneActivation false, Unity holds progress at 0.9, so reaching 0.9 means
            // loading is done and activation can be released.
            if (operation.progress >= 0.9f)
            {
                operation.allowSceneActivation = true;
            }
        }
    }

    public IEnumerator AsyncLoading()
    {
        // Waits one frame before starting the load.
        yield return null;
        operation = SceneManager.LoadSceneAsync("Main");
        operation.allowSceneActivation = false;
        yield return operation;
    }
}
