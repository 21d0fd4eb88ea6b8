using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scenes, runs the frames in real time, reads the players' keys
/// from standard input and shows the screen as text.
/// </summary>
public static class Program
{
    // The slot keys: P1's four, then P2's, P3's and P4's.
    public const string Keys = "1234qwerasdfzxcv";

    static List<Collider2D> pressed = new List<Collider2D>();

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scenes.Register();
        SceneManager.LoadScene("Menu");
        System.Console.Write(Screen());
        float beat = 0;
        while (!quit && !lines.IsCompleted)
        {
            // The screen is shown after the frame that follows each line read, and on each beat.
            if (lines.TryTake(out string line))
            {
                Read(line);
            }
            Step(1 / 60f);
            float last = beat;
            beat = Scenes.curse != null ? Scenes.curse.timer : 0;
            if (line != null || beat != last)
            {
                System.Console.Write(Screen());
            }
            Thread.Sleep(16);
        }
    }

    /// <summary>
    /// An empty line clicks the selected button, a visible button's name clicks that button;
    /// otherwise each slot key in the line presses its slot's button for the next frame.
    /// </summary>
    public static void Read(string line)
    {
        GameObject button = line == "" ? Scenes.evt.currentSelectedGameObject
            : Scenes.buttons.Keys.FirstOrDefault(b => Visible(b) && b.name.ToLower() == line.Trim().ToLower());
        if (button != null && Visible(button))
        {
            Scenes.buttons[button].click();
            return;
        }
        foreach (char key in line)
        {
            // Slot buttons are only there in the game.
            int slot = Keys.IndexOf(key);
            if (slot >= 0 && Scenes.slotButtons[slot] != null)
            {
                Scenes.slotButtons[slot].enabled = true;
                pressed.Add(Scenes.slotButtons[slot]);
                Input.keys.Add(key.ToString());
            }
        }
    }

    // One frame; a pressed button is let go after it.
    public static void Step(float dt)
    {
        Engine.Frame(dt);
        pressed.ForEach(b => b.enabled = false);
        pressed.Clear();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("\n");
        if (Scenes.hm != null)
        {
            CurseBehaviour curse = Scenes.curse;
            for (int p = 0; p < 4; p++)
            {
                PlayerBehaviour player = curse.Identifier(4 * p);
                screen.Append(player.name + ":");
                for (int s = 4 * p; s < 4 * p + 4; s++)
                {
                    CardBehaviour card = Scenes.hm.hand[s];
                    screen.Append(" [" + Keys[s] + "] " + (card == null ? "-" : card.GetComponent<SpriteRenderer>().sprite.name));
                }
                screen.AppendLine((player.isCursed ? "  CURSED" : "") + (player.isAlive ? "" : "  OUT") + (player.cooldown ? "  cooldown" : ""));
            }
            screen.AppendLine("Curse size " + curse.sizeCount + ", " + Scenes.line.state);
        }
        foreach (GameObject shown in Scenes.shown.Where(g => g.activeSelf))
        {
            Image page = shown.GetComponent<Image>();
            screen.AppendLine("== " + shown.name + (page != null ? ": " + page.sprite.name : "") + " ==");
        }
        foreach (GameObject button in Scenes.buttons.Keys.Where(Visible))
        {
            screen.Append(button == Scenes.evt.currentSelectedGameObject ? " >[" + button.name + "]" : "  [" + button.name + "]");
        }
        return screen.AppendLine().ToString();
    }

    static bool Visible(GameObject button)
    {
        GameObject panel = Scenes.buttons[button].panel;
        return button.activeSelf && (panel == null || panel.activeSelf);
    }
}
