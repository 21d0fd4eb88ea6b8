/*
 * Animates a spawned effect in two phases from Start: it grows to unit scale, then slides to the
 * world origin, each phase lasting about half a second at growSpeed 2. It then hides its sprite
 * and destroys the object one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeatFX : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Fly());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Fly()
    {
        Vector3 currentSize = this.transform.localScale;
        Vector3 newSize = new Vector3(1, 1, 1);
        Vector3 currentPos = this.transform.position;
        Vector3 newPos = new Vector3(0f, 0f, 0f);
        float duration = 0f;
        float growSpeed = 2f;

        // Vector3.Lerp clamps t to 1, so the last step past 1 still lands exactly on newSize.
        while (duration <= 1f)
        {
            duration += Time.deltaTime * growSpeed;
            this.transform.localScale = Vector3.Lerp(currentSize, newSize, duration);
            yield return null;

        }

        duration = 0f;

        while (duration <= 1f)
        {
            duration += Time.deltaTime * growSpeed;
            this.transform.position = Vector3.Lerp(currentPos, newPos, duration);
            yield return null;

        }

        // The sprite hides at once while Destroy waits one second, so the object stays alive but
        // unseen for that second.
        this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        Destroy(this.gameObject, 1f);
    }
}
