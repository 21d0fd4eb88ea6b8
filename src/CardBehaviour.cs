/*
 * Drives one card in a hand. When it enters a trigger tagged ButtonTag, it checks the owning
 * player's cooldown and whether the current time falls in a window after curse.timer, then applies
 * or misses an effect chosen by the GameObject's name. Effects call into the curse object and the
 * HandManager, which is also asked to make replacement cards for hand slots. Removal takes two
 * steps: effects start DeleteSelf, which waits for the del flag set at the end of ActivateFeedOn
 * or ActivateFeedMiss. The other coroutines animate entry, reveal, miss, cooldown denial and
 * return to origin, switching the collider off and on around some of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardBehaviour : MonoBehaviour
{
    /// <summary>
    /// Slot index in the hand; curse.Identifier maps it to the owning player, and HandSwap offsets
    /// it by 4 modulo 16.
    /// </summary>
    public int handPosition;
    /// <summary>
    /// Width of the on-beat window in seconds, since it is added to curse.timer and compared with
    /// Time.time.
    /// </summary>
    public float beatRange;

    /// <summary>
    /// Faces that CardSprite picks from the GameObject's name.
    /// </summary>
    public Sprite beatCard;
    public Sprite beat2Card;
    public Sprite beat3Card;
    public Sprite redraw;
    public Sprite minus;
    public Sprite plus;
    public Sprite handSwap;
    public Sprite reshuffle;
    public Sprite tP1;
    public Sprite tP2;
    public Sprite tP3;
    public Sprite tP4;

    /// <summary>
    /// Effect prefabs: dropEffect after the reveal, haEffect on a miss, coolEffect on a cooldown
    /// denial, BeatFX when a Beat card is played on time.
    /// </summary>
    public GameObject dropEffect;
    public GameObject haEffect;
    public GameObject coolEffect;
    public GameObject BeatFX;

    public HandManager hm;
    private CurseBehaviour curse;
    private SpriteRenderer sr;
    private Collider2D collision;
    public PlayerBehaviour player;

    private Animator aniThis;
    public Animator aniChild;

    /// <summary>
    /// Copy of Time.time refreshed each Update and compared with curse.timer when the trigger
    /// fires.
    /// </summary>
    private float timer;

    /// <summary>
    /// DeleteSelf waits on this flag, so a card is destroyed only after its close sequence and its
    /// replacement have run.
    /// </summary>
    private bool del;

    // Start is called before the first frame update
    void Start()
    {
        sr = this.gameObject.GetComponent<SpriteRenderer>();
        collision = transform.GetComponent<Collider2D>();
        // curse is read from hm and dereferenced on the next line, so hm and its curse must be set
        // before Start, and handPosition too.
        curse = hm.curse;
        player = curse.Identifier(handPosition);
        aniThis = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        timer = Time.time;

        // A card whose player is no longer alive destroys itself.
        if (player.isAlive == false)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "ButtonTag")
        {
            // status not on cooldown and available to use
            if (player.CooldownState() == false)
            {
                // The cooldown is started before scoring, whether the hit turns out on beat or
                // off.
                curse.Identifier(handPosition).OnCooldown();

                // The window is inclusive at both ends; with curse.timer 10 and beatRange 0.3, a
                // hit at 10.2 counts and one at 10.4 misses.
                if (timer >= curse.timer && timer <= curse.timer + beatRange)
                {
                    StartCoroutine(ActivateFeedOn());
                }
                else
                {
                    // Non-beat cards run the full miss sequence and get replaced; beat cards only
                    // escalate through MissBeatEffect and stay in the hand.
                    if (this.gameObject.name != "Beat" && this.gameObject.name != "Beat2" && this.gameObject.name != "Beat3")
                    {
                        StartCoroutine(ActivateFeedMiss());
                    }
                    else
                    {
                        MissBeatEffect();
                    }
                }
            }
            // status on cooldown and unavailable to use
            else if(player.CooldownState() == true)
            {
                // The collider stays off during the shake so the card cannot retrigger;
                // DenyAnimation turns it back on at the end.
                collision.enabled = false;
                StartCoroutine(DenyAnimation());
            }
        }
    }

    public void CardSprite()
    {
        // Matching is exact on the name; names without a case, such as Left or Right, keep their
        // current sprite.
        switch (this.gameObject.name)
        {
            case ("Beat"):
                sr.sprite = beatCard;
                break;

            case ("Beat2"):
                sr.sprite = beat2Card;
                break;

            case ("Beat3"):
                sr.sprite = beat3Card;
                break;

            case ("RedrawCards"):
                sr.sprite = redraw;
                break;

            case ("HandSwap"):
                sr.sprite = handSwap;
                break;

            case ("Reshuffle"):
                sr.sprite = reshuffle;
                break;

            case ("ReduceCurse"):
                sr.sprite = minus;
                break;

            case ("IncreaseCurse"):
                sr.sprite = plus;
                break;

            case ("TargetP1"):
                sr.sprite = tP1;
                break;

            case ("TargetP2"):
                sr.sprite = tP2;
                break;

            case ("TargetP3"):
                sr.sprite = tP3;
                break;

            case ("TargetP4"):
                sr.sprite = tP4;
                break;
        }
    }

    /// <summary>
    /// Beat, Beat2 and Beat3 feed 1, 2 or 3 and spawn BeatFX; ReduceCurse feeds 1 and IncreaseCurse
    /// feeds -1. Deletion is only scheduled here and completes once del is set.
    /// </summary>
    public void BeatEffect()
    {
        switch (this.gameObject.name)
        {
            case ("Beat"):
                curse.FeedCurse(1);
                DeleteCard();
                Instantiate(BeatFX, this.transform.position, Quaternion.identity);
                break;

            case ("Beat2"):
                curse.FeedCurse(2);
                DeleteCard();
                Instantiate(BeatFX, this.transform.position, Quaternion.identity);
                break;

            case ("Beat3"):
                curse.FeedCurse(3);
                DeleteCard();
                Instantiate(BeatFX, this.transform.position, Quaternion.identity);
                break;

            case ("ReduceCurse"):
                curse.FeedCurse(1);
                DeleteCard();
                break;

            case ("IncreaseCurse"):
                curse.FeedCurse(-1);
                DeleteCard();
                break;

            case ("HandSwap"):
                hm.HandSwap();
                // The replacement goes to the slot four places on in the 16-slot hand; for
                // example, slot 14 maps to (14 + 4) % 16 = 2.
                hm.MakeCard((handPosition + 4) % 16);
                // Destroy takes effect at frame end and stops this object's coroutines, including
                // the ActivateFeedOn that called here, so its own MakeCard never runs.
                Destroy(this.gameObject);
                StartCoroutine(DeleteSelf());
                break;

            case ("Reshuffle"):
                hm.ReshuffleHand();
                hm.MakeCard(handPosition);
                Destroy(this.gameObject);
                StartCoroutine(DeleteSelf());
                break;

            // Acts only if this card's player holds the curse: the status is cleared, isCursed is
            // reset, PlayerPass gets the target's name, and then FailReset runs.
            case ("TargetP1"):
                if (player.isCursed == true)
                {
                    curse.StatusDisappear();
                    player.isCursed = false;
                    curse.PlayerPass((curse.p1).name);
                    curse.FailReset();
                }
                DeleteCard();
                break;

            case ("TargetP2"):
                if (player.isCursed == true)
                {
                    curse.StatusDisappear();
                    player.isCursed = false;
                    curse.PlayerPass((curse.p2).name);
                    curse.FailReset();
                }
                DeleteCard();
                break;

            case ("TargetP3"):
                if (player.isCursed == true)
                {
                    curse.StatusDisappear();
                    player.isCursed = false;
                    curse.PlayerPass((curse.p3).name);
                    curse.FailReset();
                }
                DeleteCard();
                break;

            case ("TargetP4"):
                if (player.isCursed == true)
                {
                    curse.StatusDisappear();
                    player.isCursed = false;
                    curse.PlayerPass((curse.p4).name);
                    curse.FailReset();
                }
                DeleteCard();
                break;

            // These names do nothing and start no deletion.
            case ("Right"):
            case ("Left"):
            case ("RedrawCards"):
                break;

            // Any other name is only deleted.
            default:
                DeleteCard();
                break;
        }
    }

    /// <summary>
    /// A missed Beat steps up from Beat to Beat2 to Beat3 and renames the object, so later switches
    /// and CardSprite see the new level; Beat3 stays Beat3.
    /// </summary>
    public void MissBeatEffect()
    {
        switch (this.gameObject.name)
        {
            case ("Beat"):
                this.transform.name = ("Beat2");
                sr.sprite = beat2Card;
                StartCoroutine(LaughAnimation());
                break;

            case ("Beat2"):
                this.transform.name = ("Beat3");
                sr.sprite = beat3Card;
                StartCoroutine(LaughAnimation());
                break;

            case ("Beat3"):
                StartCoroutine(LaughAnimation());
                break;

            // Non-beat cards are scheduled for deletion.
            default:
                MissDeleteCard();
                break;
        }

        // Any miss by a cursed player calls FailUp, whether or not the card is a beat card.
        if (player.isCursed == true)
        {
            curse.FailUp();
        }
    }

    public void ReturnToOrigin()
    {
        StartCoroutine(OriginAnimation());
    }

    public void InHandAni()
    {
        StartCoroutine(InHandAnimation());
    }

    public void CooldownAni()
    {
        // Same guard as the cooldown branch of OnTriggerEnter2D.
        collision.enabled = false;
        StartCoroutine(DenyAnimation());
    }

    //Gameobject Destruction
    private void DeleteCard()
    {
        StartCoroutine(DeleteSelf());
    }

    private void MissDeleteCard()
    {
        StartCoroutine(DeleteSelf());
    }

    public void PlayerFinder()
    {
        // Re-reads the owner for the current slot; otherwise player keeps the value set in Start.
        player = curse.Identifier(handPosition);
    }

    // COROUTINES

    // PLAY CARD FADE IN ANIMATION
    IEnumerator InHandAnimation()
    {
        Vector3 currentPos = transform.position;
        float duration = 0f;

        // The collider is switched on as the entry slide begins.
        collision.enabled = true;

        // Cards below y 0 slide up 1.6 units and cards above slide down, while a card at exactly 0
        // does not move. duration is shared, so once the first block has run, the second loop is
        // skipped even if the card crossed 0. Vector2.Lerp drops z, which becomes 0 on assignment.
        if (transform.position.y < 0)
        {
            Vector3 newPos = currentPos + new Vector3(0, 1.6f, 0);
            while (duration <= 1f)
            {
                duration += Time.deltaTime * 2f;
                transform.position = Vector2.Lerp(currentPos, newPos, duration);
                yield return null;
            }
        }

        if (transform.position.y > 0)
        {
            Vector3 newPos = currentPos + new Vector3(0, -1.6f, 0);
            while (duration <= 1f)
            {
                duration += Time.deltaTime * 2f;
                transform.position = Vector2.Lerp(currentPos, newPos, duration);
                yield return null;
            }
        }
        // The reveal starts only once the slide has finished.
        StartCoroutine(RevealAnimation());
    }

    
    // CARD ONLOAD
    IEnumerator RevealAnimation()
    {
        // Grows to 110 percent, opens the face and sets the sprite, holds half a second, then
        // shrinks back at twice the speed. Lerp clamps t, so the scale reaches its target exactly
        // and the != test ends each loop.
        Vector3 currentScale = transform.localScale;
        Vector3 newScale = transform.localScale * 1.1f;
        float duration = 0f;

        while (transform.localScale != newScale)
        {
            duration += Time.deltaTime * 4f;
            transform.localScale = Vector3.Lerp(currentScale, newScale, duration);
            yield return null;
        }

        aniChild.Play("Open");
        CardSprite();
        duration = 0;
        yield return new WaitForSeconds(0.5f);

        while (transform.localScale != currentScale)
        {
            duration += Time.deltaTime * 8f;
            transform.localScale = Vector3.Lerp(newScale, currentScale, duration);
            yield return null;
        }

        // The drop effect is removed after 0.5 seconds.
        Destroy(Instantiate(dropEffect, transform.position, Quaternion.identity), 0.5f);
    }

    // CARD MISS ANIMATION
    IEnumerator LaughAnimation()
    {
        // Bobs 0.2 units between downPos and upPos in six legs at speed 10, about 0.1 s each,
        // starting down to up, so the first frame jumps the card near downPos. The sixth leg ends
        // at downPos.
        Vector3 currentPos = transform.position;
        Vector3 upPos = transform.position + new Vector3(0f, 0.2f, 0f);
        Vector3 downPos = transform.position + new Vector3(0f, -0.2f, 0f);
        float duration = 0f;
        float speed = 10f;
        int laughCount = 0;

        Instantiate(haEffect, transform.position, Quaternion.identity);
        // The collider stays off for the whole bob.
        collision.enabled = false;

        while (laughCount != 6)
        {
            if (laughCount % 2 == 0)
            {
                while (duration < 1f)
                {
                    duration += Time.deltaTime * speed;
                    transform.position = Vector3.Lerp(downPos, upPos, duration);
                    yield return null;
                }
            }

            if (laughCount % 2 == 1)
            {
                while (duration < 1f)
                {
                    duration += Time.deltaTime * speed;
                    transform.position = Vector3.Lerp(upPos, downPos, duration);
                    yield return null;
                }
            }

            laughCount += 1;
            // duration restarts for each leg, and the extra yield adds one frame between legs.
            duration = 0f;
            yield return null;
        }

        // Eases back from the bottom to the start position; the next line pins it exactly.
        while (duration <= 1f)
        {
            duration += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(downPos, currentPos, duration);
            yield return null;

        }
        transform.position = currentPos;

        collision.enabled = true;
    }

    // COOLDOWN ANIMATION
    IEnumerator DenyAnimation()
    {
        // Six horizontal legs, right to left first, ending at RightPos, then a slide back. This
        // coroutine never disables the collider; its callers do, and it is re-enabled at the end.
        Vector3 currentPos = transform.position;
        Vector3 LeftPos = transform.position + new Vector3(-0.2f, 0f, 0f);
        Vector3 RightPos = transform.position + new Vector3(0.2f, 0f, 0f);
        float duration = 0f;
        float speed = 10f;
        int laughCount = 0;

        Instantiate(coolEffect, transform.position, Quaternion.identity);

        while (laughCount != 6)
        {
            if (laughCount % 2 == 0)
            {
                while (duration < 1f)
                {
                    duration += Time.deltaTime * speed;
                    transform.position = Vector3.Lerp(RightPos, LeftPos, duration);
                    yield return null;
                }
            }

            if (laughCount % 2 == 1)
            {
                while (duration < 1f)
                {
                    duration += Time.deltaTime * speed;
                    transform.position = Vector3.Lerp(LeftPos, RightPos, duration);
                    yield return null;
                }
            }

            laughCount += 1;
            duration = 0f;
            yield return null;
        }

        // Returns from the right offset; equality holds once t reaches 1.
        while (transform.position != currentPos)
        {
            duration += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(RightPos, currentPos, duration);
            yield return null;
        }

        collision.enabled = true;
    }

    // CARD MOVE BACK TO ORIGIN
    IEnumerator OriginAnimation()
    {
        // hm.action stays true while the card slides to the world origin, which takes about 0.25 s
        // at speed 4.
        hm.action = true;
        Vector3 currentPos = transform.position;
        Vector3 newPos = new Vector3(0, 0, 0);
        float duration = 0f;
        float speed = 4f;

        while (duration < 1f)
        {
            duration += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(currentPos, newPos, duration);
            yield return null;
        }

        // This holds whenever the loop exits, so action is cleared once the slide completes.
        if (duration >= 1f)
        {
            hm.action = false;
        }
    }

    /// <summary>
    /// The effect applies at once, then Close plays. After 0.2 s this Animator is enabled, after
    /// 0.5 s more a card is made for this slot, and after 0.167 s del releases DeleteSelf. For
    /// Left, Right or RedrawCards no DeleteSelf is running, so setting del removes nothing.
    /// </summary>
    IEnumerator ActivateFeedOn()
    {
        collision.enabled = false;
        BeatEffect();
        aniChild.Play("Close");
        yield return new WaitForSeconds(0.2f);
        aniThis.enabled = true;
        yield return new WaitForSeconds(0.5f);
        hm.MakeCard(handPosition);
        yield return new WaitForSeconds(0.167f);
        del = true;
    }

    /// <summary>
    /// Like ActivateFeedOn, but it waits 0.167 s before enabling the Animator and plays Discard
    /// after the replacement is made.
    /// </summary>
    IEnumerator ActivateFeedMiss()
    {
        collision.enabled = false;
        MissBeatEffect();
        aniChild.Play("Close");
        yield return new WaitForSeconds(0.167f);
        aniThis.enabled = true;
        yield return new WaitForSeconds(0.5f);
        hm.MakeCard(handPosition);
        aniThis.Play("Discard");
        yield return new WaitForSeconds(0.167f);
        del = true;
    }

    
    IEnumerator DeleteSelf()
    {
        // Checked every frame; a card whose del is never set stays alive.
        yield return new WaitUntil(() => del == true);
        Destroy(this.gameObject);
    }
}
