/*
 * Holds the draw pile as a list of card names, the same strings CardBehaviour switches on. Start
 * copies deck0 into currentDeck in list order with no shuffle. Each frame, Update appends another
 * full copy of deck0 whenever six or fewer names remain, so the pile is topped up, never cleared.
 * Nothing here removes names.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckBehaviour : MonoBehaviour
{
    public List<string> currentDeck = new List<string>();
    /// <summary>
    /// 135 names: 56 Beat, 4 Reshuffle, 9 ReduceCurse, 11 each of TargetP1 to TargetP4, 11 Beat2
    /// and 11 Beat3.
    /// </summary>
    private List<string> deck0 = new List<string>() {
        "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat",
        "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat",
        "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat",
        "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Reshuffle", "Reshuffle", "Reshuffle", "Reshuffle",
        "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse", "ReduceCurse",
        "TargetP1", "TargetP1",
        "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP1", "TargetP2", "TargetP2",
        "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP2", "TargetP3", "TargetP3",
        "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP3", "TargetP4", "TargetP4",
        "TargetP4", "TargetP4", "TargetP4", "TargetP4", "TargetP4", "TargetP4", "TargetP4", "TargetP4", "TargetP4", "Beat2", "Beat2",
        "Beat2", "Beat2", "Beat2", "Beat2", "Beat2", "Beat2", "Beat2", "Beat2", "Beat2", "Beat3", "Beat3",
        "Beat3", "Beat3", "Beat3", "Beat3", "Beat3", "Beat3", "Beat3", "Beat3", "Beat3"
        };

    private List<string> deck1 = new List<string>() { "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Left", "Left", "Left", "Right", "Right", "Right"};

    private List<string> deckTest = new List<string>() {
        "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Beat", "Left", "Left", "Left", "Right", "Right", "Right", "HandSwap", "HandSwap",
        "HandSwap", "HandSwap", "HandSwap", "HandSwap", "HandSwap", "HandSwap"
    };

    // Start is called before the first frame update
    private void Start()
    {
        foreach (string card in deck0) 
        { 
            currentDeck.Add(card);
    } }

    // Update is called once per frame
    private void Update()
    {
        // A refill adds 135 names, so this fires again only after the pile drops back to six or
        // fewer.
        if (currentDeck.Count <= 6)
        {
            foreach (string card in deck0)
            {
                currentDeck.Add(card);
            }
        }
    }
}
