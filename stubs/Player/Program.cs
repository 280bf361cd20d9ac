// Stand-in for the Unity player: loads scene "Start", then reads one command a line from standard
// input (show, click, drag, hover, leave, wait, quit) and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Layout.Register();
        Engine.LoadScene("Start");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string args = words.Length > 1 ? words[1] : "";
            if (words[0] == "quit") break;
            if (words[0] == "show") { Show(); continue; }
            if (words[0] == "") continue;
            if (words[0] == "wait") Engine.RunSeconds(float.Parse(args, CultureInfo.InvariantCulture));
            else if (!Command(words[0], args)) { Console.WriteLine("? " + line); continue; }
            Engine.RunSeconds(2);
        }
        Console.WriteLine("(player ended)");
    }

    static bool Command(string verb, string args)
    {
        if (verb == "drag")
        {
            // The two objects are split at the space that leaves both sides naming an object.
            for (int i = args.IndexOf(' '); i > 0; i = args.IndexOf(' ', i + 1))
            {
                GameObject card = Resolve(args.Substring(0, i)), target = Resolve(args.Substring(i + 1));
                if (card != null && target != null) { Engine.Drag(card, target); return true; }
            }
            return false;
        }
        GameObject go = Resolve(args);
        if (go == null) return false;
        switch (verb)
        {
            case "click": Engine.Click(go); return true;
            case "hover": Engine.Enter(go); return true;
            case "leave": Engine.Exit(go); return true;
            default: return false;
        }
    }

    /// <summary>An id from show, a name (the first active object of that name), or a path of names.</summary>
    public static GameObject Resolve(string name)
    {
        if (int.TryParse(name, out int id)) return All(Engine.Roots).FirstOrDefault(g => g.GetInstanceID() == id);
        string[] path = name.Split('/');
        IEnumerable<GameObject> found = All(Engine.Roots).Where(g => g.name == path[0]);
        foreach (string part in path.Skip(1))
            found = found.SelectMany(g => g.transform.Cast<Transform>()).Select(t => t.gameObject).Where(g => g.name == part && g.activeInHierarchy);
        return found.FirstOrDefault();
    }

    static IEnumerable<GameObject> All(IEnumerable<GameObject> roots) =>
        roots.Where(g => g.activeInHierarchy).SelectMany(g => new[] { g }.Concat(All(g.transform.Cast<Transform>().Select(t => t.gameObject))));

    public static void Show()
    {
        Console.WriteLine("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots) Show(root, 0);
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + "[" + go.GetInstanceID() + "] " + go.name;
        TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
        if (text != null && text.text != "") line += "  \"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) line += "  sprite=" + image.sprite.name;
        if (image != null && image.fillAmount < 1) line += "  fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }
}
