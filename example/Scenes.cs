/*
 * Builds the two scenes by name for SceneManager. Each builder empties the shared button and
 * display registries, creates plain GameObjects, and wires the behaviours' public fields either by
 * assignment or by reflection on field names. It then leaves in static fields the references that
 * Program and the tests read. A button is only a GameObject keyed in buttons with its click action
 * and optional panel: Program.Read calls the action and Program.Screen lists the visible ones.
 * Register must run before the first LoadScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes "Menu" and "Game" as the editor set them up; the art is blank sprites that
/// carry their names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Replaced by each builder; Program.Read clicks its selection when it gets an empty line.
    /// </summary>
    public static EventSystem evt;
    // Each button's click, and the panel it shows on (null: it stands alone).
    public static Dictionary<GameObject, (Action click, GameObject panel)> buttons = new Dictionary<GameObject, (Action, GameObject)>();
    // Banners and panels that the screen shows while they are active.
    public static List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// Set only by Game. After Menu loads they still point at removed objects, but those compare
    /// equal to null, which is what Screen's hm check and Read's slotButtons check rely on.
    /// </summary>
    public static CurseBehaviour curse;
    public static HandManager hm;
    public static GameManager gm;
    public static Animator line;
    /// <summary>
    /// Entry s is the button under hand slot s, pressed by the character Program.Keys[s].
    /// </summary>
    public static Collider2D[] slotButtons = new Collider2D[16];

    public static void Register()
    {
        // LoadScene calls the builder stored under the name, so a name that is not registered here
        // cannot be loaded.
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Game"] = Game;
    }

    static void Menu()
    {
        // LoadScene removes the objects but not these lists, and a removed object keeps its
        // activeSelf. Without clearing, the old scene's buttons would still be listed and
        // clickable.
        buttons.Clear();
        shown.Clear();
        MenuSelector menu = new GameObject("MenuSelector").AddComponent<MenuSelector>();
        evt = new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject panel = new GameObject("Instructions");
        // Starts hidden, so Screen leaves out the panel and its Next, Prev and Back buttons until
        // How To Play activates it.
        panel.SetActive(false);
        shown.Add(panel);
        GameObject play = Button("Play", () => menu.LoadLevel("Game"));
        GameObject howTo = Button("How To Play", () => panel.SetActive(true));
        Button("Quit", menu.QuitGame);

        InstructBehaviour instruct = panel.AddComponent<InstructBehaviour>();
        for (int i = 1; i <= 10; i++)
        {
            // Fills the public fields pg1 to pg10 with pages named "Page 1" to "Page 10". GetField
            // gives null for a name the type lacks, and SetValue then throws.
            typeof(InstructBehaviour).GetField("pg" + i).SetValue(instruct, Art("Page " + i));
        }
        // Screen prints this Image's sprite name beside the panel's name, e.g. "== Instructions:
        // Page 1 ==".
        instruct.image = panel.AddComponent<Image>();
        instruct.evt = evt;
        instruct.sel = howTo;
        instruct.sel2 = play;
        instruct.next = Button("Next", instruct.Next, panel);
        Button("Prev", instruct.Prev, panel);
        Button("Back", () => { instruct.Close(); instruct.SelectBack(); }, panel);
        // The starting selection, so an empty first line clicks Play.
        evt.SetSelectedGameObject(play);
    }

    static void Game()
    {
        buttons.Clear();
        shown.Clear();
        CamBehaviour cam = new GameObject("Main Camera").AddComponent<CamBehaviour>();
        curse = new GameObject("Curse").AddComponent<CurseBehaviour>();
        curse.cam = cam;
        curse.status = new GameObject("Status");
        curse.beatMarker = Prefab("Beat Marker");
        curse.beatMarker.AddComponent<BeatBehaviour>();
        // One beat per second of game time; the holder is consumed on the beat that takes the size
        // past 5, or at the third fail.
        curse.beatTime = 1;
        curse.maxSize = 5;
        curse.maxFails = 3;
        // Screen prints this Animator's last played state after the curse size.
        line = new GameObject("Line").AddComponent<Animator>();
        line.gameObject.AddComponent<LineBehaviour>().curse = curse;

        PlayerBehaviour[] players = new PlayerBehaviour[4];
        for (int p = 0; p < 4; p++)
        {
            // Placed at x = -12, -4, 4 and 12. CurseBehaviour.PlayerPass finds players by these
            // names, P1 to P4.
            players[p] = At(new GameObject("P" + (p + 1)), -12 + 8 * p, -6).AddComponent<PlayerBehaviour>();
            players[p].cooldownTime = 0.5f;
        }
        curse.p1 = players[0];
        curse.p2 = players[1];
        curse.p3 = players[2];
        curse.p4 = players[3];

        // The hand slots in a row below the curse; each card comes to rest 1.6 above its slot,
        // on its button.
        hm = new GameObject("HandManager").AddComponent<HandManager>();
        hm.curse = curse;
        hm.deck = new GameObject("Deck").AddComponent<DeckBehaviour>();
        hm.slots = new Transform[16];
        for (int s = 0; s < 16; s++)
        {
            // Slot s sits at x = -15 + 2s, from -15 for slot 0 to 15 for slot 15. Because the
            // spacing is 2, a card in the unit-square contact test overlaps only its own slot's
            // button.
            hm.slots[s] = At(new GameObject("Slot " + s), -15 + 2 * s, -4).transform;
            GameObject button = At(new GameObject("Button " + s), -15 + 2 * s, -2.4f);
            button.tag = "ButtonTag";
            slotButtons[s] = button.AddComponent<Collider2D>();
            // Program.Read enables a button for one frame only, and disabled colliders take no
            // part in contacts, so a card touches its button only on a press frame.
            slotButtons[s].enabled = false;
        }

        hm.cardPrefab = Prefab("Card");
        hm.cardPrefab.AddComponent<SpriteRenderer>().sprite = Art("Back");
        hm.cardPrefab.AddComponent<Collider2D>().enabled = false;
        hm.cardPrefab.AddComponent<Animator>().enabled = false;
        CardBehaviour card = hm.cardPrefab.AddComponent<CardBehaviour>();
        // A second Animator on the same object. When a card is cloned, this reference is mapped to
        // the clone's second Animator by position in the component list.
        card.aniChild = hm.cardPrefab.AddComponent<Animator>();
        card.beatRange = 0.4f;
        foreach (var (field, name) in new[] { ("beatCard", "Beat"), ("beat2Card", "Beat2"), ("beat3Card", "Beat3"),
            ("redraw", "RedrawCards"), ("minus", "ReduceCurse"), ("plus", "IncreaseCurse"), ("handSwap", "HandSwap"),
            ("reshuffle", "Reshuffle"), ("tP1", "TargetP1"), ("tP2", "TargetP2"), ("tP3", "TargetP3"), ("tP4", "TargetP4") })
        {
            // Each field named on the left gets a blank sprite named on the right; these are the
            // names Screen prints for the cards.
            typeof(CardBehaviour).GetField(field).SetValue(card, Art(name));
        }
        // One inactive prefab serves all three effect fields.
        card.dropEffect = card.haEffect = card.coolEffect = Prefab("Effect");
        card.BeatFX = Prefab("BeatFX");
        card.BeatFX.AddComponent<SpriteRenderer>();
        card.BeatFX.AddComponent<BeatFX>();

        // The game's own selection; Scenes.evt now points here, so Read and Screen follow it.
        evt = new GameObject("EventSystem").AddComponent<EventSystem>();
        WinLose winLose = new GameObject("WinLose").AddComponent<WinLose>();
        gm = new GameObject("GameManager").AddComponent<GameManager>();
        MenuSelector menu = new GameObject("MenuSelector").AddComponent<MenuSelector>();
        winLose.curse = curse;
        winLose.evt = evt;
        winLose.p1 = players[0];
        winLose.p2 = players[1];
        winLose.p3 = players[2];
        winLose.p4 = players[3];
        // Each banner is handed to both WinLose and GameManager and registered in shown, hidden
        // until a win.
        winLose.p1win = gm.p1winScreen = Banner("P1 Wins");
        winLose.p2win = gm.p2winScreen = Banner("P2 Wins");
        winLose.p3win = gm.p3winScreen = Banner("P3 Wins");
        winLose.p4win = gm.p4winScreen = Banner("P4 Wins");
        // Clicked by name or by selection, and hidden until WinLose shows them.
        winLose.Restart = Button("Restart", gm.RestartGame);
        winLose.Quit = Button("Quit", gm.QuitGame);
        winLose.Credit = Button("Credit", () => menu.LoadLevel("Menu"));
        winLose.Restart.SetActive(false);
        winLose.Quit.SetActive(false);
        winLose.Credit.SetActive(false);
    }

    static GameObject At(GameObject obj, float x, float y)
    {
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// A plain GameObject with no UI component. Read matches names case-insensitively and takes the
    /// first visible match in dictionary order.
    /// </summary>
    static GameObject Button(string name, Action click, GameObject panel = null)
    {
        GameObject button = new GameObject(name);
        buttons[button] = (click, panel);
        return button;
    }

    static GameObject Banner(string name)
    {
        GameObject banner = new GameObject(name);
        banner.SetActive(false);
        shown.Add(banner);
        return banner;
    }

    // Prefabs are kept inactive, so they never run.
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    static Sprite Art(string name)
    {
        // Not attached to any GameObject; only the name is ever read.
        return new Sprite { name = name };
    }
}
