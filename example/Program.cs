// The host's part: runs frames of the scene on lines typed or piped in, until they end or the game quits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scene.Build goes in slot 0, the same index that Load is called with on the next line.
        Engine.scenes[0] = Scene.Build;
        Engine.Load(0);
        string line;
        // Reading stops at end of input (ReadLine returns null) or as soon as a command's frames
        // set Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    // key N K1+K2: hold keys for N frames; mouse N X Y [SCROLL]: move the mouse for N frames;
    // wait N: N frames with nothing held; type TEXT: the name field; sens V: the options slider; show.
    public static void Do(string line)
    {
        // Splits into at most three words, so the last word keeps the rest of the line; "mouse 2
        // 1.5 -3" gives words[2] = "1.5 -3", which is split again below.
        string[] words = line.Split(' ', 3);
        // Looked up on every line but only used by "type" and "sens".
        GameObject player = GameObject.Find("Player");
        switch (words[0])
        {
            case "key":
                Frames(int.Parse(words[1]), words[2].Split('+'), new float[0]);
                break;
            case "mouse":
                Frames(int.Parse(words[1]), new string[0], words[2].Split(' ').Select(float.Parse).ToArray());
                break;
            case "wait":
                Frames(int.Parse(words[1]), new string[0], new float[0]);
                break;
            case "type":
                TimerScript timer = player.GetComponent<TimerScript>();
                // Skips the five characters of "type " so a name with spaces stays whole; a bare
                // "type" sets an empty name.
                timer.nameInput.text = line.Length > 5 ? line.Substring(5) : "";
                timer.SetPlayerName();
                break;
            case "sens":
                player.GetComponent<MouseLook>().AdjustSensitivity(float.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
        }
    }

    static void Frames(int count, string[] keys, float[] axes)
    {
        // Replaces the held set rather than adding to it, so only this command's keys are down.
        Input.held = new HashSet<string>(keys);
        string[] names = { "Mouse X", "Mouse Y", "Mouse ScrollWheel" };
        for (int i = 0; i < names.Length; i++)
        {
            // Missing axes become 0: "mouse 3 4" gives Mouse X 4, Mouse Y 0 and scroll 0 on each
            // of the 3 frames.
            Input.mouse[names[i]] = i < axes.Length ? axes[i] : 0;
        }
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
        }
        // Releases everything afterwards, so the next command starts with no keys or mouse
        // movement.
        Input.held.Clear();
        Input.mouse.Clear();
    }

    static void Show()
    {
        // Only objects active in the hierarchy are printed; the extra fields depend on which
        // components each one has.
        foreach (GameObject gameObject in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Transform transform = gameObject.transform;
            string line = gameObject.name + " at " + transform.position + " turned " + transform.rotation.eulerAngles + " scale " + transform.localScale;
            if (gameObject.GetComponent<Rigidbody>())
            {
                line += " velocity " + gameObject.GetComponent<Rigidbody>().velocity;
            }
            if (gameObject.GetComponent<Text>())
            {
                line += " text \"" + gameObject.GetComponent<Text>().text + "\"";
            }
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                line += " colour " + gameObject.GetComponent<SpriteRenderer>().color;
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("cursor " + (Cursor.visible ? "visible" : "hidden") + ", " + Cursor.lockState);
    }
}
