/*
 * Fades this object's sprite by changing its material's alpha. Start sets it to 0, and the public
 * starters launch coroutines that step alpha by 0.05 every 0.05 seconds, up to about 1 or down to
 * about -0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeedbackBehaviour : MonoBehaviour
{

    SpriteRenderer goodSprite;

    private void Start()
    {
        goodSprite = GetComponent<SpriteRenderer>();
        Color tmp = goodSprite.material.color;
        tmp.a = 0f;
        // Reading .material gives this renderer its own material instance, so the fade changes no
        // other object.
        goodSprite.material.color = tmp;
    }

    IEnumerator GoodFadeIn()
    {
        float timeStep = 0.05f;
        while (timeStep <= 1f)
        {
            Color tmp = goodSprite.material.color;
            tmp.a = timeStep;
            goodSprite.material.color = tmp;
            yield return new WaitForSeconds(0.05f);
            timeStep += 0.05f;
        }
    }

    IEnumerator GoodFadeOut()
    {
        float timeStep = 1f;
        // Stepping on to -0.5 adds about ten more waits after alpha passes 0.
        while (timeStep >= -0.5f)
        {
            Color tmp = goodSprite.material.color;
            tmp.a = timeStep;
            goodSprite.material.color = tmp;
            yield return new WaitForSeconds(0.05f);
            timeStep -= 0.05f;
        }
    }

    public void startGoodFadeIn()
    {
        // Starting by string name lets StopCoroutine with the same name halt it.
        StartCoroutine("GoodFadeIn");
    }

    public void startGoodFadeOut()
    {
        StartCoroutine("GoodFadeOut");
    }
}
