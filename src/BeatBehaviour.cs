using UnityEngine;

/// <summary>
/// Moves this object from its start position to the world origin, then destroys it.
/// </summary>
public class BeatBehaviour : MonoBehaviour
{
    private Vector3 originPos = new Vector3(0, 0, 0);
    private Vector3 currentPos;
    private float duration = 0f;
    private float speed = 0.5f;
    public float timeToNextBeat;

    // Start is called before the first frame update
    void Start()
    {
        currentPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // At speed 0.5 the lerp reaches the origin after about two seconds.
        duration += Time.deltaTime * speed;
        transform.position = Vector3.Lerp(currentPos, originPos, duration);
        
        // Lerp clamps t at 1, so the position lands exactly on the origin and this equality
        // eventually holds.
        if (transform.position == originPos)
        {
            Destroy(this.gameObject);
        }
    }
}
