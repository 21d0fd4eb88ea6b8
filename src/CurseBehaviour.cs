using UnityEngine;

/// <summary>
/// The curse in the middle: it beats every beatTime seconds and grows on each beat, and consumes
/// its holder when it grows past maxSize or the holder misses maxFails times.
/// </summary>
public class CurseBehaviour : MonoBehaviour
{
    public PlayerBehaviour p1;
    public PlayerBehaviour p2;
    public PlayerBehaviour p3;
    public PlayerBehaviour p4;

    public GameObject beatMarker;
    public GameObject status;
    public CamBehaviour cam;

    public float beatTime;
    public int maxSize;
    public int maxFails;

    // The last beat; cards are timed against it.
    public float timer;
    public int sizeCount;

    private int fails;

    void Start()
    {
        timer = Time.time;
        PlayerPass(p1.name);
    }

    void Update()
    {
        if (Time.time >= timer + beatTime)
        {
            timer = Time.time;
            // The marker starts away from the centre and travels to the curse.
            Instantiate(beatMarker, new Vector3(0, 5, 0), Quaternion.identity);
            sizeCount += 1;
            if (sizeCount > maxSize)
            {
                Consume();
            }
        }
    }

    /// <summary>
    /// Hand slots 0-3 are P1's, 4-7 P2's, 8-11 P3's, 12-15 P4's.
    /// </summary>
    public PlayerBehaviour Identifier(int handPosition)
    {
        return Players()[handPosition / 4];
    }

    public void FeedCurse(int amount)
    {
        sizeCount = System.Math.Max(0, sizeCount - amount);
    }

    public void StatusDisappear()
    {
        status.SetActive(false);
    }

    /// <summary>
    /// The named player takes the curse, or if that one is out the next living one after it.
    /// </summary>
    public void PlayerPass(string name)
    {
        PlayerBehaviour[] players = Players();
        int first = System.Array.FindIndex(players, p => p.name == name);
        for (int i = 0; i < 4; i++)
        {
            PlayerBehaviour player = players[(first + i) % 4];
            if (player.isAlive)
            {
                player.isCursed = true;
                status.SetActive(true);
                status.transform.position = player.transform.position;
                return;
            }
        }
    }

    public void FailUp()
    {
        fails += 1;
        if (fails >= maxFails)
        {
            Consume();
        }
    }

    public void FailReset()
    {
        fails = 0;
    }

    public int CountPlayers()
    {
        return System.Array.FindAll(Players(), p => p.isAlive).Length;
    }

    // The holder is out (its cards then destroy themselves) and the curse starts afresh with the
    // next living player.
    private void Consume()
    {
        PlayerBehaviour holder = System.Array.Find(Players(), p => p.isCursed);
        holder.isCursed = false;
        holder.isAlive = false;
        cam.ShakeFeedBack(0.3f);
        sizeCount = 0;
        fails = 0;
        PlayerPass(holder.name);
    }

    private PlayerBehaviour[] Players()
    {
        return new PlayerBehaviour[] { p1, p2, p3, p4 };
    }
}
