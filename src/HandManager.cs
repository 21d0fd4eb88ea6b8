using System.Collections;
using UnityEngine;

/// <summary>
/// Deals the sixteen hand slots, four a player, from the deck, and moves the cards for HandSwap
/// and Reshuffle. It keeps the card in each slot.
/// </summary>
public class HandManager : MonoBehaviour
{
    public CurseBehaviour curse;
    public DeckBehaviour deck;
    public GameObject cardPrefab;
    public Transform[] slots;

    // True while cards fly to the curse.
    public bool action;

    public CardBehaviour[] hand = new CardBehaviour[16];

    void Start()
    {
        StartCoroutine(Deal());
    }

    // Waits for DeckBehaviour.Start to fill the deck, whichever Start runs first.
    IEnumerator Deal()
    {
        yield return new WaitUntil(() => deck.currentDeck.Count > 0);
        for (int slot = 0; slot < 16; slot++)
        {
            MakeCard(slot);
        }
    }

    /// <summary>
    /// A new card at the slot, named after a card drawn at random from the deck.
    /// </summary>
    public void MakeCard(int slot)
    {
        int pick = Random.Range(0, deck.currentDeck.Count);
        GameObject card = Instantiate(cardPrefab, slots[slot].position, Quaternion.identity);
        card.name = deck.currentDeck[pick];
        deck.currentDeck.RemoveAt(pick);
        hand[slot] = card.GetComponent<CardBehaviour>();
        hand[slot].handPosition = slot;
        hand[slot].hm = this;
        StartCoroutine(ShowCard(hand[slot]));
    }

    // InHandAni needs what the card's Start finds, so it waits a frame.
    IEnumerator ShowCard(CardBehaviour card)
    {
        yield return null;
        card.InHandAni();
    }

    public void HandSwap()
    {
        StartCoroutine(SwapHands((CardBehaviour[])hand.Clone()));
    }

    /// <summary>
    /// One frame later, so the played HandSwap card is gone, every card that was in hand moves
    /// four slots on; the card made since for the HandSwap card's slot stays put.
    /// </summary>
    IEnumerator SwapHands(CardBehaviour[] cards)
    {
        yield return null;
        for (int s = 0; s < 16; s++)
        {
            int to = (s + 4) % 16;
            if (cards[s] != null)
            {
                cards[s].transform.position += slots[to].position - slots[s].position;
                cards[s].handPosition = to;
                cards[s].PlayerFinder();
                hand[to] = cards[s];
            }
        }
    }

    public void ReshuffleHand()
    {
        StartCoroutine(Reshuffle((CardBehaviour[])hand.Clone()));
    }

    /// <summary>
    /// The hands fly to the curse; once there, each card goes back into the deck and a new one is
    /// dealt in its slot.
    /// </summary>
    IEnumerator Reshuffle(CardBehaviour[] cards)
    {
        foreach (CardBehaviour card in cards)
        {
            if (card != null)
            {
                card.ReturnToOrigin();
            }
        }
        yield return new WaitUntil(() => action == false);
        for (int s = 0; s < 16; s++)
        {
            if (cards[s] != null)
            {
                deck.currentDeck.Add(cards[s].name);
                Destroy(cards[s].gameObject);
                MakeCard(s);
            }
        }
    }
}
