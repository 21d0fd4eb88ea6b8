/*
 * Plays a wave animation by curse.sizeCount: 0 small, 2 medium, 4 large; any other value leaves
 * the current animation playing.
 */
using UnityEngine;

public class LineBehaviour : MonoBehaviour
{
    public CurseBehaviour curse;

    private Animator ani;

    void Start()
    {
        // The Animator is fetched once and must sit on this same GameObject.
        ani = GetComponent<Animator>();
    }

    void Update()
    {
        if(curse.sizeCount == 0)
        {
            ani.Play("Small Wave");
        }

        if (curse.sizeCount == 2)
        {
            ani.Play("Medium Wave");
        }

        if (curse.sizeCount == 4)
        {
            ani.Play("Large Wave");
        }
    }
}
