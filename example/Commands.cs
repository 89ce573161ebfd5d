/*
 * Reads one typed command at a time, turns it into input state or direct calls on the scene, then
 * advances the player loop. Run splits the line and then does one of three things: it sets
 * Input.held, Input.mousePosition or Input.scrollWheel; it acts through Click, Find and Dump; or
 * it prints the help. It always runs the command's own frame afterwards. Held keys and the mouse
 * button last through that frame and are cleared before one more release frame, and the scroll
 * amount is reset at the end, so no input carries over into the next command.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's input, one typed command a line, each followed by a frame. Keys and the mouse
/// button are held for the command's frame and released in one more.
/// </summary>
public static class Commands
{
    public const string Help = "Commands: frames N | key K... | drag X1 Y1 X2 Y2 | scroll D | click PATH | hover PATH on|off | dump [PATH] | quit";

    /// <summary>Runs the command and its frame; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty or blank line gives null here and falls to the default case, which prints the
        // help but still runs the shared frame below.
        switch (words.FirstOrDefault())
        {
            case "quit":
                return false;
            case "frames":
                // Runs N-1 frames because the shared frame after the switch makes the Nth; "frames
                // 3" runs two here and one below.
                for (int i = 1; i < int.Parse(words[1]); i++)
                    PlayerLoop.RunFrame();
                break;
            case "key":
                foreach (string key in words.Skip(1))
                    Input.held.Add(Enum.Parse<KeyCode>(key));
                break;
            case "drag":
                // The press starts at the first point: one frame runs with the button held there,
                // then the cursor moves to the second point for the command's frame, and the
                // release frame follows below.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.held.Add(KeyCode.Mouse0);
                PlayerLoop.RunFrame();
                Input.mousePosition = new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0);
                break;
            case "scroll":
                // Seen only by the command's frame; it is set back to 0 after the frames below.
                Input.scrollWheel = float.Parse(words[1]);
                break;
            case "click":
                Click(words[1]);
                break;
            case "hover":
                // Acts as pointer enter and exit: any word but "on" counts as exit, and a missing
                // object or PointerHover does nothing.
                Find(words[1])?.GetComponent<PointerHover>()?.onHover.Invoke(words[2] == "on");
                break;
            case "dump":
                // Without paths, dumps the two scene roots that Scene.Build creates.
                foreach (string path in words.Length > 1 ? words.Skip(1) : new[] { "ResizeableCanvas", "MainCamera" })
                {
                    GameObject obj = Find(path);
                    if (obj != null)
                        Dump(obj, 0);
                }
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        PlayerLoop.RunFrame();
        // The release frame runs only when something was held, so a held key or button is seen
        // down for exactly one frame.
        if (Input.held.Count > 0)
        {
            Input.held.Clear();
            PlayerLoop.RunFrame();
        }
        Input.scrollWheel = 0;
        return true;
    }

    /// <summary>As in Unity, an inactive or non-interactable button or toggle does nothing.</summary>
    static void Click(string path)
    {
        GameObject obj = Find(path);
        Selectable selectable = obj?.GetComponent<Selectable>();
        // A path that Find can't resolve lands here too, after its "Not found" message.
        if (selectable == null || !selectable.interactable || !obj.activeInHierarchy)
        {
            Console.WriteLine("Not clickable: " + path);
            return;
        }
        try
        {
            // A Selectable that is neither a Button nor a Toggle passes the check above, but
            // nothing happens.
            if (selectable is Button button)
                button.onClick.Invoke();
            else if (selectable is Toggle toggle)
                toggle.isOn = !toggle.isOn;
        }
        catch (Exception e)
        {
            // A handler's exception is logged rather than thrown, so one failing click doesn't end
            // the command loop.
            Debug.LogError(e);
        }
    }

    /// <summary>A scene root by name, then children by name, active or not.</summary>
    public static GameObject Find(string path)
    {
        // For "ResizeableCanvas/OtherPlayers/Player0/Reveal", the first name is looked up as a
        // root and each later name as a child of the previous object.
        string[] names = path.Split('/');
        GameObject obj = GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
        {
            if (obj == null)
                break;
            // Walks the transform's children, so an inactive child is found too; among duplicate
            // names the first child wins.
            obj = Enumerable.Range(0, obj.transform.childCount).Select(i => obj.transform.GetChild(i).gameObject).FirstOrDefault(x => x.name == name);
        }
        // A miss at any step prints the whole path, not the missing part.
        if (obj == null)
            Console.WriteLine("Not found: " + path);
        return obj;
    }

    /// <summary>The stand-in for the screen: the objects under obj, their state, texts and toggles.</summary>
    static void Dump(GameObject obj, int depth)
    {
        // Indents two spaces per level of depth.
        var line = new StringBuilder(new string(' ', 2 * depth) + obj.name);
        if (!obj.activeSelf)
            line.Append(" [off]");
        if (obj.GetComponent<Text>() is Text text && text.text != "")
            line.Append(" \"" + text.text.TrimEnd('\n').Replace("\n", "\\n") + "\"");
        if (obj.GetComponent<Image>() is Image image)
            line.Append(" image " + image.sprite?.name + (image.enabled ? "" : " hidden"));
        if (obj.GetComponent<Toggle>() is Toggle toggle)
            line.Append(toggle.isOn ? " [x]" : " [ ]");
        if (obj.GetComponent<Button>() != null)
            line.Append(" <button>");
        if (obj.GetComponent<Selectable>() is Selectable selectable && !selectable.interactable)
            line.Append(" locked");
        if (obj.GetComponent<Camera>() is Camera camera)
            line.Append(" position " + obj.transform.position + " size " + camera.orthographicSize);
        Console.WriteLine(line);
        // An inactive object is printed with [off], but its children are skipped.
        if (obj.activeSelf)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
                Dump(obj.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
