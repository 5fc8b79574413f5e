/*
 * Drives the game from standard input in place of Unity's player loop. Start resets Engine, sets
 * the ball option, registers the scene builders and asks for the first scene, and Main then passes
 * each line to Command until "quit", the end of input or Application.Quit. Command turns a word
 * into input the scripts can read (a key, a mouse x, a button's listener, a ball contact, a
 * dropdown value) and runs frames after it. "show" prints the active root objects, the panels that
 * are up, the ball's velocity and the sounds played since the last show.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part and no more. Loads the first scene, then reads one command a line
/// and hands it to the game as Unity would deliver the input, frame by frame.
/// </summary>
public static class Host
{
    public static bool quit;

    /// <summary>
    /// Hooks the quitting event, so a script that calls Application.Quit stops both this loop and
    /// any Frames loop still running.
    /// </summary>
    static Host() => Application.quitting += () => quit = true;

    public static void Main(string[] args)
    {
        Start(args.Contains("--ballbehaviour"), args.Contains("--dropdown"));
        string line;
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Command(line));
        }
    }

    public static void Start(bool ballBehaviour, bool dropdown)
    {
        Engine.Reset();
        // The flag is static, so it is cleared here; otherwise a Start after a quit would run no
        // frames.
        quit = false;
        // The pointer starts at the screen's centre, which Camera.ScreenToWorldPoint maps to the
        // camera's own x and y.
        Input.mousePosition = new Vector3(960, 540, 0);
        Scenes.balleTranslate = ballBehaviour;
        Scenes.Register();
        SceneManager.LoadScene(dropdown ? Scenes.DropdownSample : 0);
        // LoadScene only records the number. The first Frame runs on an empty object list, builds
        // the scene at its end and returns true, so Frames runs one more frame in which the new
        // objects get Start and Update.
        Frames(1);
    }

    /// <summary>
    /// Runs a command and returns what it tells. An input is taken in one frame and shown after the
    /// next; wait runs its frames. A scene loaded at the end of the last frame gets its first frame.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "show":
                    return Show();
                case "wait":
                    // Seconds become 0.02 s frames, rounded to even: "wait 1" runs 50 frames,
                    // "wait 0.03" gives 1.5 and runs 2, "wait 0.01" gives 0.5 and runs none. A
                    // missing argument throws, and the catch below reports it.
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f));
                    return "";
                case "key":
                    // The key name must match a KeyCode member exactly, or Enum.Parse throws.
                    // Frame clears the keys at its end, so the key is down for a single frame.
                    Engine.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "mouse":
                    // Only x follows the command; y stays on the screen's middle row.
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 540, 0);
                    break;
                case "click":
                    // Takes the first active object whose Button has a listener whose method has
                    // that name, as in "click buttonPlay".
                    Button button = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
                        .FirstOrDefault(b => b != null && Enumerable.Range(0, b.onClick.GetPersistentEventCount()).Any(i => b.onClick.GetPersistentMethodName(i) == words[1]));
                    if (button == null)
                    {
                        return $"no button calls {words[1]} here\n";
                    }
                    button.onClick.Invoke();
                    break;
                case "hit":
                    // Find throws when the target is missing, and so does the ball lookup. Contact
                    // returns false, with nothing delivered, for a target with no enabled collider
                    // or that is inactive.
                    if (!Engine.Contact(GameObject.FindGameObjectWithTag("ball") ?? throw new ArgumentException("no ball here"), Find(words[1])))
                    {
                        return $"{words[1]} has no enabled collider\n";
                    }
                    break;
                case "pick":
                    Find(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                    break;
                default:
                    return $"unknown command {words[0]}\n";
            }
            // The first frame takes the input before keys are cleared; the second shows what it
            // changed.
            Frames(2);
            return "";
        }
        catch (Exception e)
        {
            // Exceptions thrown by game scripts arrive unwrapped, because Engine calls them with
            // DoNotWrapExceptions. The message is returned as one line, and the frame that was cut
            // short is not finished.
            return $"{line}: {e.Message}\n";
        }
    }

    static void Frames(int count)
    {
        bool loaded = false;
        // loaded holds the previous frame's result, so a scene built at the end of the last
        // counted frame gets one more frame.
        for (int i = 0; (i < count || loaded) && !quit; i++)
        {
            loaded = Engine.Frame();
        }
    }

    /// <summary>
    /// Roots come in creation order. The numbers that show prints match Find only while no object
    /// is created or removed in between.
    /// </summary>
    static GameObject[] Roots() => Engine.objects.Where(o => o.transform.parent == null).ToArray();

    /// <summary>A number from show or a unique name of an active object, then /child names.</summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject[] roots = Roots();
        GameObject[] named = Engine.objects.Where(o => o.name == names[0] && o.activeInHierarchy).ToArray();
        // A number is an index into all roots, inactive ones included. Any other first part must
        // name exactly one active object anywhere in the tree, as in "panelExp/carte1/fond1".
        GameObject found = int.TryParse(names[0], out int n) ? roots.ElementAtOrDefault(n) : named.Length == 1 ? named[0] : null;
        foreach (string child in names.Skip(1))
        {
            // Each segment goes down one level only, and a missing step leaves found null for the
            // rest of the path.
            found = found?.transform.Find(child)?.gameObject;
        }
        // The message reports ambiguity only when the first name matched more than one active
        // object.
        return found ?? throw new ArgumentException(named.Length > 1 ? "more than one object has that name" : "no such object");
    }

    static string Show()
    {
        var screen = new StringBuilder($"scene {Engine.scene}\n");
        GameObject[] roots = Roots();
        for (int i = 0; i < roots.Length; i++)
        {
            GameObject o = roots[i];
            // Inactive roots are left out but keep their index, so the numbers shown are still the
            // ones Find takes.
            if (o.activeInHierarchy)
            {
                screen.Append($"{i} {o.name} {o.transform.position} scale {o.transform.localScale}");
                // When an object has a SpriteRenderer, its colour is shown in place of any Image's
                // colour.
                Color? color = o.GetComponent<SpriteRenderer>()?.color ?? o.GetComponent<Image>()?.color;
                string text = o.GetComponentInChildren<TextMeshProUGUI>()?.text;
                // Newlines are escaped so that each object stays on one output line.
                screen.Append(color == null ? "" : $" {color}").Append(string.IsNullOrEmpty(text) ? "" : $" \"{text.Replace("\n", "\\n")}\"").Append('\n');
            }
        }
        screen.Append("panels up: ").AppendJoin(", ", roots.Where(o => o.activeInHierarchy && o.name.StartsWith("panel")).Select(o => o.name)).Append('\n');
        Rigidbody2D ball = GameObject.FindGameObjectWithTag("ball")?.GetComponent<Rigidbody2D>();
        screen.Append(ball == null ? "" : $"ball velocity {ball.velocity}\n");
        screen.Append("sounds played: ").AppendJoin(", ", Engine.sounds).Append('\n');
        // Cleared after each show, so the next show lists only the sounds played since this one.
        Engine.sounds.Clear();
        return screen.ToString();
    }
}
