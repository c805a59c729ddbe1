// The start: the engine host's part. It registers the scenes, loads the first one and plays the
// game from commands typed on standard input, one a line: the touches, keys, contacts and animation
// events that the engine and the phone would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Path of the PlayerPrefs file. Start loads it before the first scene and End saves it back,
    /// so a later run that uses the same file starts from the values this run stored.
    /// </summary>
    public static string prefsFile = "PlayerPrefs.txt";

    static void Main(string[] args)
    {
        // The first argument names the first scene, with "boot" as the default. Commands are read
        // until the engine sets its quit flag or input ends, and End runs in both cases.
        Start(args.Length > 0 ? args[0] : "boot");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Execute(line);
        End();
    }

    public static void Start(string scene)
    {
        // Reset comes first, and Register must come before LoadScene, which looks the scene up by
        // the name it was added under. Prefs are loaded before the scene, so anything the scene
        // reads sees the stored values. One frame runs before the first command.
        Engine.Reset();
        Scenes.Register();
        PlayerPrefs.Load(prefsFile);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void End()
    {
        // Quitting comes before the save, so values written to PlayerPrefs while quitting are
        // still saved.
        Engine.ApplicationQuit();
        PlayerPrefs.Save(prefsFile);
    }

    public static void Execute(string line)
    {
        // Runs of spaces give no empty words. A blank line falls to the "" case and does nothing,
        // and a name that contains a space can't be given.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument (index out of range) or a bad number (format error) is printed as an
        // exception, and the input loop goes on to the next line.
        try
        {
            switch (word.Length == 0 ? "" : word[0])
            {
                case "": break;
                // Invariant culture, so "0.5" parses as half a second in any locale.
                case "wait": Engine.Run(float.Parse(word[1], CultureInfo.InvariantCulture)); break;
                case "click": Click(word[1]); break;
                case "key": Engine.Press(word[1]); break;
                case "keyup": Engine.Release(word[1]); break;
                // The enter message is sent before the stay message, and each one goes to both
                // objects.
                case "touch": Touch(word[1], word[2], "OnTriggerEnter2D", "OnTriggerStay2D"); break;
                case "leave": Touch(word[1], word[2], "OnTriggerExit2D"); break;
                // The optional third word becomes the event's intParameter and defaults to 0. When
                // Find prints "no active object", the null-conditional skips the send.
                case "event": Find(word[1])?.SendMessage(word[2], new AnimationEvent { intParameter = word.Length > 3 ? int.Parse(word[3]) : 0 }); break;
                case "show": Show(word.Length > 1 ? word[1] : null); break;
                default: Console.WriteLine("commands: wait S, click NAME, key K, keyup K, touch A B, leave A B, event OBJ METHOD [N], show [NAME]"); break;
            }
        }
        catch (Exception e) { Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message); }
    }

    /// <summary>
    /// Walks depth-first, parent before children, building paths such as "Canvas/Menu/Play". An
    /// inactive object ends the walk for its whole subtree.
    /// </summary>
    static IEnumerable<(GameObject go, string path)> Walk(GameObject go, string path)
    {
        if (!go.activeInHierarchy) yield break;
        yield return (go, path);
        foreach (Transform child in go.transform)
            foreach (var found in Walk(child.gameObject, path + "/" + child.name)) yield return found;
    }

    /// <summary>The first active object with that name, or whose path ends with "/" and that name.</summary>
    public static GameObject Find(string name)
    {
        // Roots are searched in order, each one depth-first. "Play" and "Menu/Play" both match
        // "Canvas/Menu/Play", but "Play" doesn't match "Canvas/Menu/Replay" because the match
        // needs the slash. With no match, FirstOrDefault gives the default tuple, whose go is
        // null.
        var found = Engine.Roots.SelectMany(r => Walk(r, r.name)).FirstOrDefault(x => x.path == name || x.path.EndsWith("/" + name)).go;
        if (found == null) Console.WriteLine("no active object " + name);
        return found;
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        Button button = go.GetComponent<Button>();
        // A button that is missing, disabled or not interactable is reported instead of clicked.
        if (button && button.enabled && button.interactable) button.onClick.Invoke();
        else Console.WriteLine(name + " can't be clicked");
    }

    static void Touch(string a, string b, params string[] messages)
    {
        // Each Find prints on its own failure. If either object lacks an enabled 2D collider,
        // nothing is sent.
        GameObject first = Find(a), second = Find(b);
        Collider2D one = Collider(first), other = Collider(second);
        if (!one || !other) return;
        foreach (var message in messages)
        {
            // Each side gets the other side's collider, as both objects would in their own trigger
            // callbacks; the first object receives each message first.
            first.SendMessage(message, other);
            second.SendMessage(message, one);
        }
    }

    static Collider2D Collider(GameObject go)
    {
        // Only the object's own colliders count, and disabled ones are skipped, so an object whose
        // only collider is off can't be touched.
        return go ? go.GetComponents(typeof(Collider2D)).Cast<Collider2D>().FirstOrDefault(c => c.enabled) : null;
    }

    static void Show(string name)
    {
        // With no name, every root is printed. A name Find doesn't know gives null, which the
        // Where drops.
        GameObject[] tops = name == null ? Engine.Roots : new[] { Find(name) };
        foreach (var top in tops.Where(t => t && t.activeInHierarchy))
            Print(top, "");
    }

    static void Print(GameObject go, string indent)
    {
        // World position, with z dropped. The items after it are added only when they differ from
        // their defaults.
        var line = new List<string> { indent + go.name, ((Vector2)go.transform.position).ToString() };
        if (go.transform.localEulerAngles != Vector3.zero) line.Add("rotation " + go.transform.localEulerAngles);
        if (go.GetComponent<Text>() is Text text) line.Add("text \"" + text.text + "\"");
        // Fill is printed only when it isn't 1, with two decimals in invariant culture, for
        // example " fill 0.25"; alpha is printed only when it isn't 1.
        if (go.GetComponent<Image>() is Image image)
            line.Add("image " + (image.sprite ? image.sprite.name + " " : "") + Describe(image.color) + (image.fillAmount != 1f ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + (image.alpha != 1f ? " alpha " + image.alpha : ""));
        if (go.GetComponent<Button>() is Button button) line.Add(button.interactable ? "button" : "button (not interactable)");
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) line.Add("sprite " + (sprite.sprite ? sprite.sprite.name + " " : "") + Describe(sprite.color) + (sprite.flipX ? " flipX" : ""));
        if (go.GetComponent<Animator>() is Animator anim)
            line.Add("animator" + (anim.enabled ? "" : " (off)") + (anim.state != "" ? " state " + anim.state : "") + string.Concat(anim.parameters.Select(p => " " + p.Key + "=" + p.Value)));
        if (go.GetComponent<Rigidbody>() is Rigidbody body) line.Add("spin " + body.angularVelocity);
        if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body2D) line.Add("velocity " + body2D.velocity);
        if (go.GetComponent<Renderer>() is Renderer renderer && renderer.material)
            line.Add("material " + renderer.material.name + string.Concat(renderer.material.floats.Select(p => " " + p.Key + "=" + p.Value.ToString("0.00", CultureInfo.InvariantCulture))));
        Console.WriteLine(string.Join(" ", line));
        // activeSelf is enough here because the parent is already active, and an inactive child is
        // skipped together with its subtree.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Print(child.gameObject, indent + "  ");
    }

    static string Describe(Color c)
    {
        // Only white and grey get names; any other colour prints as its ToString.
        return c == Color.white ? "white" : c == Color.grey ? "grey" : c.ToString();
    }
}
