/*
 * Flies the attached object away from tr for about two seconds, then destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class JinbiYundong : MonoBehaviour
{

    public void Startyundong(Transform tr)
    {
        StartCoroutine(startyundong(tr));
    }
    IEnumerator startyundong(Transform tr)
    {
        bool flag=true;
        float timer = 0;
        float dis = 0;
        while (flag)
        {
            timer += Time.deltaTime;
            dis += 7* Time.deltaTime;
            // Each frame, x trails tr by an offset that grows 7 units per second, y climbs 15 per
            // second from the object's own height, and z follows tr.
            transform.position = new Vector3(tr.position.x-dis,transform.position.y+ 15* Time.deltaTime, tr.position.z);
            transform.Rotate(UnityEngine.Vector3.up * 720 * Time.deltaTime);
          
            if (timer>2)
            {
                flag = false;
            }
            yield return null;
        }
        Destroy(gameObject);
    }
}
