using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamBehaviour : MonoBehaviour
{
    Vector3 restPos;

    // Start is called before the first frame update
    void Start()
    {
        restPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShakeFeedBack(float shakeAmount)
    {
        StartCoroutine(CameraShake(shakeAmount));
    }

    /// <summary>
    /// Jitters the camera around its resting position, then restores it, so shakes that overlap
    /// leave it in place.
    /// </summary>
    IEnumerator CameraShake(float shakeAmount)
    {
        Vector3 originalPos = restPos;
        float duration = 1;
        while (duration > 0f)
        {
            transform.position = originalPos + Random.insideUnitSphere * shakeAmount;
            // Duration drains at 5 per second, so the shake lasts about 0.2 seconds.
            duration -= (Time.deltaTime * 5f);
            yield return null;
        }
        transform.position = originalPos;
    }
}
