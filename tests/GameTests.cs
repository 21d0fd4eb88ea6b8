/*
 * Drives the game end to end through the scene builders, Program.Read and Program.Step, advancing
 * game time in fixed 0.02 s frames. It then checks hands, deck, curse and screen. The engine state
 * is static, so every test starts by loading a scene, which removes all objects and coroutines.
 * Time.time is never reset and keeps growing from test to test; this is harmless because the curse
 * times its beats from its own Start. The helpers build on one another: Game deals, NextBeat waits
 * for a beat, Press sends keys and runs one frame, and Miss presses off the beat.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, through the scenes as the example builds them, pressing
/// the buttons that the keys press; then the rules that those rest on.
/// </summary>
public class GameTests
{
    const float Dt = 0.02f;
    /// <summary>
    /// Set by the quitting handler; tests clear it before reading "quit".
    /// </summary>
    static bool quit;

    static GameTests()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
    }

    static CurseBehaviour curse => Scenes.curse;

    // Loads the game, with a deck of only the given card if one is named, and runs until the
    // hands are dealt and show their faces, just before the first beat.
    static HandManager Game(string card = null)
    {
        SceneManager.LoadScene("Game");
        // The Deal coroutine started in this frame cannot resume before the next one. Replacing
        // the deck now therefore makes all sixteen dealt cards the named card.
        Program.Step(Dt);
        if (card != null)
        {
            Scenes.hm.deck.currentDeck.Clear();
            // Forty copies leave 24 after the deal, enough for replacements.
            Scenes.hm.deck.currentDeck.AddRange(Enumerable.Repeat(card, 40));
        }
        // Stays under beatTime 1 from the timer that the curse's Start set in the first step, so
        // no beat has happened yet.
        Run(0.9f);
        return Scenes.hm;
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Dt)
        {
            Program.Step(Dt);
        }
    }

    static void NextBeat()
    {
        float beat = curse.timer;
        // Update sets timer only by assigning Time.time on a beat, so an exact comparison is
        // enough to detect the beat.
        while (curse.timer == beat)
        {
            Program.Step(Dt);
        }
    }

    static void Press(string keys)
    {
        // Read enables the slot buttons; the following step is the frame in which the cards meet
        // them, after which the buttons are let go.
        Program.Read(keys);
        Program.Step(Dt);
    }

    static void Miss(string keys)
    {
        NextBeat();
        // Half a second after the beat, past beatRange 0.4, so the press is off the beat.
        Run(0.5f);
        Press(keys);
    }

    [Fact]
    public void DealsACardToEachSlotShowingItsFace()
    {
        HandManager hm = Game();
        Assert.Equal(16, hm.hand.Distinct().Count());
        for (int s = 0; s < 16; s++)
        {
            Assert.True(hm.hand[s] != null);
            Assert.Equal(s, hm.hand[s].handPosition);
            Assert.Equal(hm.hand[s].name, hm.hand[s].GetComponent<SpriteRenderer>().sprite.name);
        }
        // The full deck the assertion implies is 135 cards, less the sixteen dealt.
        Assert.Equal(135 - 16, hm.deck.currentDeck.Count);
    }

    /// <summary>
    /// Curse size at the press, then the size expected after it. Beat3 at size 1 expects 0 because
    /// FeedCurse clamps at zero: Max(0, 1 - 3) = 0.
    /// </summary>
    [Theory]
    [InlineData("Beat", 4, 3)]
    [InlineData("Beat2", 4, 2)]
    [InlineData("Beat3", 4, 1)]
    [InlineData("ReduceCurse", 4, 3)]
    [InlineData("IncreaseCurse", 3, 4)]
    [InlineData("Beat3", 1, 0)]
    public void CardOnTheBeatFeedsTheCurse(string card, int size, int fed)
    {
        HandManager hm = Game(card);
        CardBehaviour played = hm.hand[0];
        do
        {
            NextBeat();
        }
        while (curse.sizeCount < size);
        Press("1");
        Assert.Equal(fed, curse.sizeCount);
        Assert.True(curse.p1.cooldown);
        Run(1);
        Assert.True(played == null);
        Assert.True(hm.hand[0] != null);
    }

    [Fact]
    public void BeatWindowClosesBeatRangeAfterTheBeat()
    {
        HandManager hm = Game("Beat");
        NextBeat();
        // A single 0.4 s step puts the next two presses one Dt apart around the close of the
        // window. The first is expected to feed the curse; the second is a miss that turns P2's
        // Beat into Beat2.
        Program.Step(0.4f);
        Press("1");
        Assert.Equal(0, curse.sizeCount);
        Press("q");
        Assert.Equal("Beat2", hm.hand[4].name);
    }

    [Fact]
    public void MissedBeatClimbsToBeat3AndStays()
    {
        HandManager hm = Game("Beat");
        CardBehaviour card = hm.hand[4];
        // A missed Beat card climbs instead of being replaced, and stops at Beat3.
        foreach (string name in new[] { "Beat2", "Beat3", "Beat3" })
        {
            Miss("q");
            Assert.Equal(name, card.name);
            Assert.Equal(name, card.GetComponent<SpriteRenderer>().sprite.name);
        }
        Run(1);
        Assert.True(hm.hand[4] == card);
    }

    [Fact]
    public void MissedCardIsReplacedAndTheHolderIsConsumedAtMaxFails()
    {
        HandManager hm = Game("ReduceCurse");
        CardBehaviour first = hm.hand[0];
        Miss("1");
        Miss("2");
        Assert.True(first == null && hm.hand[0] != null);
        Assert.True(curse.p1.isAlive);
        // The third fail reaches maxFails 3, so Consume puts P1 out and passes the curse on to P2.
        Miss("3");
        Assert.False(curse.p1.isAlive);
        Assert.True(curse.p2.isCursed);
    }

    [Fact]
    public void PressOnCooldownIsRefused()
    {
        HandManager hm = Game("Beat");
        CardBehaviour card = hm.hand[1];
        NextBeat();
        Press("1");
        // The next frame, while P1 is still within cooldownTime 0.5, so this card is refused and
        // kept.
        Press("2");
        Run(1);
        Assert.True(hm.hand[1] == card);
        Assert.Equal("Beat", card.name);
    }

    [Fact]
    public void TargetPassesTheCurseOnlyFromItsHolder()
    {
        HandManager hm = Game("TargetP3");
        CardBehaviour spent = hm.hand[4];
        NextBeat();
        Press("1");
        Assert.True(curse.p3.isCursed);
        Assert.False(curse.p1.isCursed);
        NextBeat();
        // P2 does not hold the curse, so its TargetP3 changes nothing.
        Press("q");
        Assert.True(curse.p3.isCursed);
        Assert.False(curse.p2.isCursed);
        Run(1);
        Assert.True(spent == null);
    }

    [Fact]
    public void HandSwapMovesEveryHandFourSlotsOn()
    {
        HandManager hm = Game("HandSwap");
        CardBehaviour[] before = (CardBehaviour[])hm.hand.Clone();
        NextBeat();
        Press("1");
        // SwapHands waits one frame, so one more step is needed before the hands have moved. The
        // check loop then skips slot 0, which held the played card.
        Program.Step(Dt);
        for (int s = 1; s < 16; s++)
        {
            Assert.Same(before[s], hm.hand[(s + 4) % 16]);
            Assert.Equal((s + 4) % 16, before[s].handPosition);
            // Slot s + 4 belongs to the next player, so PlayerFinder gives the card a new owner.
            Assert.Same(curse.Identifier((s + 4) % 16), before[s].player);
        }
        // One card a slot: the card made for the played card's slot stays there.
        Assert.Equal(16, hm.hand.Where(c => c != null).Distinct().Count());
        Assert.True(before[0] == null && hm.hand[4] != null);
        // P1's old card now answers to P2, whose key plays it.
        Press("w");
        Assert.True(curse.p2.cooldown);
    }

    [Fact]
    public void ReshuffleSendsTheHandsToTheCurseAndDealsNewOnes()
    {
        HandManager hm = Game("Reshuffle");
        CardBehaviour[] before = (CardBehaviour[])hm.hand.Clone();
        int left = hm.deck.currentDeck.Count;
        NextBeat();
        Press("1");
        Run(0.1f);
        // A tenth of a second in, the card has already risen above the button row at -2.4 on its
        // way to the curse.
        Assert.True(before[1].transform.position.y > -2f);
        Run(1);
        Assert.All(before, card => Assert.True(card == null));
        Assert.All(hm.hand, card => Assert.True(card != null && !before.Contains(card)));
        Assert.Equal(left - 1, hm.deck.currentDeck.Count);
    }

    [Fact]
    public void CurseGrowsOnTheBeatAndConsumesItsHolderPastMaxSize()
    {
        Game("TargetP1");
        string[] waves = { "Small Wave", "Medium Wave", "Medium Wave", "Large Wave", "Large Wave" };
        for (int beat = 0; beat < 5; beat++)
        {
            NextBeat();
            Assert.Equal(beat + 1, curse.sizeCount);
            Assert.Equal(waves[beat], Scenes.line.state);
        }
        // The sixth beat takes the size to 6, past maxSize 5. Consume resets the size to 0 and
        // passes the curse from P1 to P2.
        NextBeat();
        Assert.False(curse.p1.isAlive || curse.p1.isCursed);
        Assert.True(curse.p2.isCursed);
        Assert.Equal(0, curse.sizeCount);
        Assert.Equal("Small Wave", Scenes.line.state);
        Assert.True(curse.cam.transform.position != new Vector3(0, 0, 0));
        // A pass to a player who is out goes on to the next living one.
        NextBeat();
        Press("q");
        Assert.False(curse.p1.isCursed);
        Assert.True(curse.p2.isCursed);
    }

    [Fact]
    public void LastPlayerLeftWins()
    {
        Game();
        // With no presses, each holder is consumed on the sixth beat after taking the curse. P1,
        // P2 and P3 are out by the eighteenth beat, leaving P4.
        Run(18);
        Assert.True(curse.p4.isAlive && curse.CountPlayers() == 1);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("== P4 Wins ==", Program.Screen());
        Assert.Equal("Restart", Scenes.evt.currentSelectedGameObject.name);
        quit = false;
        Program.Read("quit");
        Assert.True(quit);
        // Clicks the selected Restart. The frames still run at timeScale 0, so the step rebuilds
        // the game.
        Program.Read("");
        Program.Step(Dt);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(4, curse.CountPlayers());
        Assert.DoesNotContain("Wins", Program.Screen());
    }

    [Fact]
    public void MenuPlaysInstructsAndQuits()
    {
        SceneManager.LoadScene("Menu");
        Program.Read("How To Play");
        Program.Step(Dt);
        Assert.Contains("== Instructions: Page 1 ==", Program.Screen());
        // Twelve clicks of the selected button, more than the nine pages after the first; the
        // pages are expected to stop at 10.
        for (int i = 0; i < 12; i++)
        {
            Program.Read("");
        }
        Program.Step(Dt);
        Assert.Contains("== Instructions: Page 10 ==", Program.Screen());
        Program.Read("prev");
        Program.Step(Dt);
        Assert.Contains("== Instructions: Page 9 ==", Program.Screen());
        Program.Read("back");
        // No step is needed, because Screen reads activeSelf directly.
        Assert.DoesNotContain("Instructions", Program.Screen());
        Assert.Equal("How To Play", Scenes.evt.currentSelectedGameObject.name);
        quit = false;
        Program.Read("quit");
        Assert.True(quit);
        Program.Read("play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DeckRefillsWhenSixOrFewerCardsAreLeft()
    {
        HandManager hm = Game();
        hm.deck.currentDeck.RemoveRange(7, hm.deck.currentDeck.Count - 7);
        Program.Step(Dt);
        Assert.Equal(7, hm.deck.currentDeck.Count);
        hm.deck.currentDeck.RemoveAt(0);
        Program.Step(Dt);
        // At six cards the deck gains a full 135 on the next frame; at seven it does not.
        Assert.Equal(6 + 135, hm.deck.currentDeck.Count);
    }

    [Fact]
    public void CameraShakeFeedbackFadesTimedCooldownAndWinScreen()
    {
        Game();
        CamBehaviour cam = curse.cam;
        cam.ShakeFeedBack(0.5f);
        Assert.True(cam.transform.position != new Vector3(0, 0, 0));
        Run(0.3f);
        Assert.True(cam.transform.position == new Vector3(0, 0, 0));

        GameObject good = new GameObject("Good");
        SpriteRenderer sprite = good.AddComponent<SpriteRenderer>();
        FeedbackBehaviour feedback = good.AddComponent<FeedbackBehaviour>();
        // This step runs the new behaviours' Start, which is expected to leave the sprite fully
        // transparent.
        Program.Step(Dt);
        Assert.Equal(0, sprite.material.color.a);
        feedback.startGoodFadeIn();
        Run(1.1f);
        Assert.True(sprite.material.color.a >= 0.95f);
        feedback.startGoodFadeOut();
        Run(1.7f);
        Assert.True(sprite.material.color.a <= 0);

        curse.p3.OnCooldownV(1);
        // OnCooldownV(1) keeps P3 on cooldown at 0.9 s and releases it by 1.1 s.
        Run(0.9f);
        Assert.True(curse.p3.cooldown);
        Run(0.2f);
        Assert.False(curse.p3.cooldown);

        Scenes.gm.p2winGame();
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("== P2 Wins ==", Program.Screen());
    }
}
