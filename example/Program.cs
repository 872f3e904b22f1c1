// The example host: loads "StarScene", then reads commands from standard input until it ends:
// "wait S", "PATH METHOD [ARG]" (a tap or a button press), "screen", "size W H", "# comment".
using System;
using System.Globalization;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Host.Reset empties the scene builders and prefabs, so it has to come before Register,
        // which adds them.
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene("StarScene");
        // A scene load only happens at the end of a frame, so this frame builds StarScene and runs
        // its Awake and Start before the first command is read.
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // A missing word gives IndexOutOfRangeException and an unparsable number gives
            // FormatException, as in "wait" alone or "size 10 x". Both only print a notice; any
            // other exception ends the program.
            try
            {
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    public static void Command(string line)
    {
        // The line splits into at most three words, and the third keeps its spaces, so "Canvas
        // SetText hello world" gives the argument "hello world".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "screen":
                foreach (GameObject root in Host.Roots()) Print(root, "");
                return;
            case "size":
                Screen.width = int.Parse(words[1]);
                // For size the third word may hold the rest of the line, so only its first part is
                // read as the height.
                Screen.height = int.Parse(words[2].Split(' ')[0]);
                return;
        }
        string[] path = words[0].Split('/');
        GameObject target = GameObject.Find(path[0]);
        // Each later path part is a child name under the previous object. A missing child makes
        // target null and ends the walk.
        for (int i = 1; i < path.Length && target != null; i++)
            target = target.transform.FindChild(path[i])?.gameObject;
        if (target == null || words.Length < 2)
        {
            Console.WriteLine("no object " + words[0] + ", or no method");
            return;
        }
        string arg = words.Length > 2 ? words[2] : null;
        // Any argument other than "true", including none, hides the object.
        if (words[1] == "SetActive") target.SetActive(arg == "true");
        else if (arg == null) target.SendMessage(words[1]);
        else if (int.TryParse(arg, out int number)) target.SendMessage(words[1], number);
        else target.SendMessage(words[1], arg);
        Host.Frame();
    }

    /// <summary>Each active object under its parent, with its tag, position, turn, and what it shows.</summary>
    static void Print(GameObject obj, string indent)
    {
        if (!obj.activeSelf) return;
        string line = indent + obj.name + (obj.tag == "Untagged" ? "" : " [" + obj.tag + "]") + " at " + (Vector2)obj.transform.position;
        float turn = obj.transform.rotation.eulerAngles.z;
        if (Math.Abs(turn) > 0.01f) line += " turned " + Math.Round(turn) + "°";
        Text text = obj.GetComponent<Text>();
        if (text != null && text.text != null) line += " text \"" + text.text + "\"";
        Sprite sprite = obj.GetComponent<Image>()?.sprite ?? obj.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) line += " sprite " + sprite.name;
        SkeletonAnimation animation = obj.GetComponent<SkeletonAnimation>();
        // Only track 0 of the Spine state is shown.
        if (animation != null && animation.state.GetCurrent(0) != null) line += " plays " + animation.state.GetCurrent(0);
        Console.WriteLine(line);
        for (int i = 0; i < obj.transform.childCount; i++) Print(obj.transform.GetChild(i).gameObject, indent + "  ");
    }
}
