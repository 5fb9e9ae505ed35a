/*
 * Makes a cloud slowly pulse in size: it eases its scale toward a random uniform factor between 1
 * and 1.3, then starts itself again with a new target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cloud : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CloudLogic());
    }

    private IEnumerator CloudLogic()
    {
        float randomScaleValue = Random.Range(1f, 1.3f);

        Vector3 randomScale = new Vector3(randomScaleValue, randomScaleValue, 1f);

        
        // MoveTowards lands exactly on the target, so the loop ends. Going from 1 to 1.3 at 0.1
        // per second takes 3 seconds.
        while(this.transform.localScale != randomScale)
        {
            this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, randomScale, 0.1f*Time.deltaTime);
            yield return null;
        }
        StartCoroutine(CloudLogic());
    }
}
