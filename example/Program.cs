// The start: the console host standing in for Unity's player. It registers the builders of the game's three
// scenes (Scenes.cs), loads the main menu (or the scene named as the first argument), runs frames in real time
// and reads one command a line from standard input until the input ends.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // How a `wait` command lets the game run; Main makes it real time, tests may leave it as is.
    public static Action<float> Wait = Engine.Run;

    /// <summary>
    /// The object the last hover command moved onto, or null; it is kept so that the next hover can
    /// run this object's exit handler before the new object's enter handler.
    /// </summary>
    static GameObject hovered;
    /// <summary>
    /// Started when the class is first used; both the frame pacing and the wait command measure
    /// seconds on this one clock, so they share a time base.
    /// </summary>
    static Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// The clock time, in seconds, at which the next frame is due; RealTimeFrame moves it on by one
    /// time step per frame.
    /// </summary>
    static double nextFrame;
    /// <summary>
    /// frameLines collects what scripts log during the running frame, while lastFrameLines holds
    /// the previous frame's lines, which the log filter compares against; the two sets are swapped
    /// after each frame rather than reallocated.
    /// </summary>
    static HashSet<string> lastFrameLines = new HashSet<string>(), frameLines = new HashSet<string>();
    /// <summary>
    /// Held by the log handler and by the set swap in RealTimeFrame, so that a line is never added
    /// to a set while it is being swapped out.
    /// </summary>
    static readonly object logLock = new object();
    /// <summary>
    /// quit is set once a logged line reads Application.Quit, and it stops both the wait loop and
    /// the command loop; inFrame is true only while Engine.Frame runs, and lines logged outside a
    /// frame skip the duplicate filter.
    /// </summary>
    static bool quit, inFrame;
    /// <summary>
    /// The count of PhotonOtherSide.Sent at the last logged line; a different count means something
    /// went to other players since then.
    /// </summary>
    static int sentSeen;

    public static void Main(string[] args)
    {
        // A script's line written in the previous frame as well is not written again (like the Unity console's
        // Collapse), so that scripts printing every frame do not flood the output; the commands' own lines and what
        // goes to other players are always written. Application.Quit ends the program.
        Engine.Log = line =>
        {
            lock (logLock)
            {
                // Counts are compared, not contents: if Sent went from 3 to 4 since the previous
                // line, this line is written even when it repeats one from the previous frame.
                bool toOthers = PhotonOtherSide.Sent.Count != sentSeen;
                sentSeen = PhotonOtherSide.Sent.Count;
                // Example: a script that logs "tick" in frames 1 and 2 prints it in frame 1 only;
                // if it stays silent in frame 3 and logs it again in frame 4, the line prints
                // again, since lastFrameLines then holds only frame 3's lines.
                if (!inFrame || toOthers || !lastFrameLines.Contains(line))
                {
                    Console.WriteLine(line);
                }
                // Lines logged between frames, which are the commands' own output, are not
                // recorded, so they never hide a script's identical line in the next frame.
                if (inFrame)
                {
                    frameLines.Add(line);
                }
                // With |= the flag stays set once it is seen; only this exact line text sets it.
                quit |= line == "Application.Quit";
            }
        };
        Wait = seconds =>
        {
            // The end time is fixed on the clock before the loop, so the wait lasts that many real
            // seconds however long each frame takes; a zero or negative wait runs no frame.
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end && !quit)
            {
                RealTimeFrame();
            }
        };
        // The builders are registered first, so that LoadScene can find one under its scene name.
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : Scenes.Menu);
        RealTimeFrame();    // the scene is built and awoken
        RealTimeFrame();    // its scripts have started

        // Console.ReadLine blocks, so a background thread reads the input and hands the lines over
        // through this collection, and the main thread keeps running frames while no input comes.
        BlockingCollection<string> input = new BlockingCollection<string>();
        // As a background thread it does not keep the process alive once Main ends.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                input.Add(line);
            }
            // After CompleteAdding, IsCompleted turns true once the remaining lines have been
            // taken, and that ends the command loop below.
            input.CompleteAdding();
        }) { IsBackground = true }.Start();

        // One command between two frames, so that each command sees what the one before did.
        while (!input.IsCompleted && !quit)
        {
            string line;
            // TryTake does not wait: when no line is ready a frame still runs, so the game goes on
            // in real time between commands.
            if (input.TryTake(out line))
            {
                Execute(line);
            }
            RealTimeFrame();
        }
        // Two more frames after the loop let what the last command set off run and log, as the two
        // frames after loading let the scene start.
        RealTimeFrame();
        RealTimeFrame();
        // Environment.Exit ends the process at once with status 0, whatever the reader thread is
        // doing.
        Environment.Exit(0);
    }

    // One frame, then sleeping until its time step has passed.
    static void RealTimeFrame()
    {
        // While inFrame is true, logged lines pass through the duplicate filter and are collected
        // for the next frame's comparison.
        inFrame = true;
        Engine.Frame();
        lock (logLock)
        {
            inFrame = false;
            // The swap makes this frame's lines the comparison set and clears the older set, which
            // then collects the next frame's lines.
            HashSet<string> t = lastFrameLines;
            lastFrameLines = frameLines;
            frameLines = t;
            frameLines.Clear();
        }
        // Frames keep a fixed schedule of one time step each, but a schedule that has fallen more
        // than 0.1 s behind is pulled up to 0.1 s behind the clock. Example, with a step of 0.02:
        // nextFrame 5.00 and the clock at 5.50 give max(5.02, 5.40) = 5.40, and frames then run
        // without sleeping until the schedule passes the clock.
        nextFrame = Math.Max(nextFrame + Engine.TimeStep, clock.Elapsed.TotalSeconds - 0.1);
        // The milliseconds left until the frame is due, truncated toward zero; the value is
        // negative when the schedule is behind, and then no sleep happens.
        int sleep = (int)((nextFrame - clock.Elapsed.TotalSeconds) * 1000);
        if (sleep > 0)
        {
            Thread.Sleep(sleep);
        }
    }

    // Applies one command line; what it has to say goes to Engine.Log.
    public static void Execute(string line)
    {
        // The line is trimmed first, so lines of only spaces are skipped and a leading space does
        // not hide a # comment.
        line = line.Trim();
        if (line == "" || line.StartsWith("#"))
        {
            return;
        }
        // The command is the text up to the first space, and the trimmed rest, which may be empty,
        // is its argument: "slide Volume Slider 0.5" gives "slide" and "Volume Slider 0.5".
        string command = line.Split(' ')[0];
        string rest = line.Substring(command.Length).Trim();
        try
        {
            switch (command)
            {
                case "click":
                    {
                        // Need logs an unknown name itself, so a null result just ends the
                        // command.
                        GameObject go = Need(rest);
                        if (go != null)
                        {
                            // The inactive and no-collider cases are only logged; Engine.Click
                            // runs in every case where the object exists.
                            if (!go.activeInHierarchy)
                            {
                                Engine.Log(rest + " is not active");
                            }
                            else if (!go.GetComponents<Collider>().Any(c => c.enabled))
                            {
                                Engine.Log(rest + " has no enabled collider");
                            }
                            Engine.Click(go);
                        }
                        break;
                    }
                case "hover":
                    {
                        // An empty argument or "none" moves the pointer off everything, with go
                        // null; any other name has to resolve, otherwise the command stops after
                        // Need's message.
                        GameObject go = rest == "" || rest == "none" ? null : Need(rest);
                        if (go == null && rest != "" && rest != "none")
                        {
                            break;
                        }
                        // Engine.Hover is told first, then the previous object's exit handler
                        // runs, then the new object's enter handler. Handlers run only for active
                        // objects, and hovering the same object twice runs exit and then enter.
                        Engine.Hover(go);
                        Action handler;
                        if (hovered != null && hovered.activeInHierarchy && Scenes.HoverExit.TryGetValue(hovered, out handler))
                        {
                            handler();
                        }
                        hovered = go;
                        if (go != null && go.activeInHierarchy && Scenes.HoverEnter.TryGetValue(go, out handler))
                        {
                            handler();
                        }
                        break;
                    }
                case "press":
                    {
                        // Widget logs a missing object or component and Reachable logs a widget
                        // that cannot take the pointer; only a reachable button has its onClick
                        // listeners invoked.
                        Button b = Widget<Button>(rest);
                        if (b != null && Reachable(b, b.interactable))
                        {
                            b.onClick.Invoke();
                        }
                        break;
                    }
                case "toggle":
                    {
                        Toggle t = Widget<Toggle>(rest);
                        if (t != null && Reachable(t, t.interactable))
                        {
                            // The command flips the current state; there is no way to name the
                            // state wanted.
                            t.isOn = !t.isOn;
                        }
                        break;
                    }
                case "slide":
                    {
                        // The value is the last word, so widget names may hold spaces: "slide
                        // Options Music Slider 0.25" names "Options Music Slider" with 0.25. The
                        // invariant culture makes '.' the decimal point on every machine.
                        int space = rest.LastIndexOf(' ');
                        float value;
                        if (space < 0 || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            Engine.Log("usage: slide NAME VALUE");
                            break;
                        }
                        Slider s = Widget<Slider>(rest.Substring(0, space));
                        if (s != null && Reachable(s, s.interactable))
                        {
                            s.value = value;
                        }
                        break;
                    }
                case "type":
                    {
                        if (rest.StartsWith("gui "))
                        {
                            // What follows "gui " goes to Engine.TypeGui and not to an InputField.
                            Engine.TypeGui(rest.Substring(4));
                            break;
                        }
                        // the longest name of an object with an InputField that starts the rest; the remainder is the text
                        GameObject field = Engine.Objects.Where(o => o.GetComponent<InputField>() != null
                            && (rest == o.name || rest.StartsWith(o.name + " "))).OrderByDescending(o => o.name.Length).FirstOrDefault();
                        // Example: with fields "Name" and "Name Input Field", "type Name Input
                        // Field Ann" matches both, and the longer name wins. No field matches when
                        // no name equals the argument or starts it followed by a space.
                        if (field == null)
                        {
                            Engine.Log("unknown input field: " + rest);
                            break;
                        }
                        InputField input = field.GetComponent<InputField>();
                        if (Reachable(input, input.interactable))
                        {
                            // The text is whatever follows the field's name, trimmed, so "type
                            // Name Input Field" alone empties the field.
                            input.text = rest.Substring(field.name.Length).Trim();
                        }
                        break;
                    }
                case "key":
                    {
                        // KeyCode's names are matched whatever their case, and the matched name is
                        // parsed back into the enum value.
                        string key = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(k => string.Equals(k, rest, StringComparison.OrdinalIgnoreCase));
                        if (key == null)
                        {
                            Engine.Log("unknown key: " + rest);
                            break;
                        }
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key));
                        break;
                    }
                case "gui":
                    Engine.ClickGui(rest);
                    break;
                case "wait":
                    {
                        float seconds;
                        // The invariant culture makes "0.5" mean half a second whatever the
                        // machine's locale.
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            Engine.Log("usage: wait SECONDS");
                            break;
                        }
                        // Under Main, Wait runs frames for that long, so the game keeps acting
                        // during the wait.
                        Wait(seconds);
                        break;
                    }
                case "show":
                    Show();
                    break;
                case "remote":
                    Remote(rest);
                    break;
                default:
                    Engine.Log("unknown command: " + command);
                    break;
            }
        }
        catch (Exception e)
        {
            // as Unity logs what a handler throws and goes on
            Engine.LogException(e);
        }
    }

    static GameObject Need(string name)
    {
        // Every caller can just test for null, since an unknown name has already been reported
        // here.
        GameObject go = Engine.Find(name);
        if (go == null)
        {
            Engine.Log("unknown object: " + name);
        }
        return go;
    }

    static T Widget<T>(string name) where T : Component
    {
        GameObject go = Need(name);
        if (go == null)
        {
            return null;
        }
        // The component is looked for only on the named object itself, not on its children.
        T widget = go.GetComponent<T>();
        if (widget == null)
        {
            Engine.Log(name + " has no " + typeof(T).Name);
        }
        return widget;
    }

    // A UI widget takes a pointer only when it is shown: active, enabled and interactable, with no disabled
    // Canvas and no CanvasGroup blocking raycasts above it.
    static bool Reachable(Behaviour widget, bool interactable)
    {
        // The widget's own state is checked first; the walk then covers the widget's object and
        // every ancestor, and it stops at the first disabled Canvas or CanvasGroup without
        // blocksRaycasts. The character toggles fail here, for example, while their own canvas is
        // disabled.
        bool ok = widget.gameObject.activeInHierarchy && widget.enabled && interactable;
        for (Transform t = widget.transform; ok && t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            ok = (canvas == null || canvas.enabled) && (group == null || group.blocksRaycasts);
        }
        if (!ok)
        {
            Engine.Log(widget.name + " cannot be used now");
        }
        return ok;
    }

    /// <summary>
    /// True when the object or any ancestor has a disabled Canvas; unlike Reachable it ignores
    /// CanvasGroups and enabled state, and Show uses it to mark active objects that are not drawn.
    /// </summary>
    static bool Hidden(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return true;
            }
        }
        return false;
    }

    static void Show()
    {
        Engine.Log("scene " + Engine.SceneName);
        // The objects are copied to a list first, so the loop walks a snapshot.
        foreach (GameObject go in Engine.Objects.ToList())
        {
            // Objects that are inactive themselves or under an inactive parent are left out;
            // objects under a disabled canvas are listed and marked.
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Vector3 p = go.transform.position;
            // The world position is printed with at most two decimals and a '.' point: 1/3 prints
            // as 0.33, and -75 prints as -75.
            string line = string.Format(CultureInfo.InvariantCulture, "  {0} [{1}] ({2:0.##}, {3:0.##}, {4:0.##})", go.name, go.tag, p.x, p.y, p.z);
            Text text = go.GetComponent<Text>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            InputField field = go.GetComponent<InputField>();
            // A Text shows its content only while it is enabled; toggle, slider and field values
            // are shown regardless.
            if (text != null && text.enabled)
            {
                line += " \"" + text.text + "\"";
            }
            if (toggle != null)
            {
                line += toggle.isOn ? " on" : " off";
            }
            if (slider != null)
            {
                line += string.Format(CultureInfo.InvariantCulture, " = {0:0.##}", slider.value);
            }
            if (field != null)
            {
                line += " \"" + field.text + "\"";
            }
            if (Hidden(go))
            {
                line += " (canvas off)";
            }
            Engine.Log(line);
        }
        foreach (string gui in Engine.GuiLines)
        {
            Engine.Log("  gui: " + gui);
        }
    }

    static void Remote(string rest)
    {
        // Words keeps a quoted word whole, so a name or an argument with spaces fits in one word.
        List<string> words = Words(rest);
        int id = 0;
        // join and fail need no number, and every other subcommand needs a numeric ID as its
        // second word, parsed into id: "remote leave 2" sets id to 2, while "remote leave Bob"
        // prints the usage.
        if (words.Count == 0 || (words[0] != "join" && words[0] != "fail" && (words.Count < 2 || !int.TryParse(words[1], out id))))
        {
            Engine.Log("usage: remote join NAME | remote leave ID | remote rpc ID METHOD ARGS... | remote event ID CODE [VALUE] | remote fail");
            return;
        }
        switch (words[0])
        {
            case "join":
                // The name is all of the argument after "join", trimmed, so "remote join Player
                // Two" joins "Player Two", quotes included as typed.
                PhotonPlayer player = PhotonOtherSide.Join(rest.Substring(4).Trim());
                // Join may return null, and then nothing is logged here.
                if (player != null)
                {
                    Engine.Log(player.name + " joined as " + player.ID);
                }
                break;
            case "leave":
                PhotonOtherSide.Leave(id);
                break;
            case "rpc":
                if (words.Count < 3)
                {
                    // Too few words fall through to default, which logs the whole argument as an
                    // unknown remote command.
                    goto default;
                }
                // The arguments after the method name are typed by Value: "remote rpc 1 SetScore 3
                // 0.5 true" passes the int 3, the float 0.5 and true.
                PhotonOtherSide.Rpc(id, words[2], words.Skip(3).Select(Value).ToArray());
                break;
            case "event":
                byte code;
                if (words.Count < 3 || !byte.TryParse(words[2], out code))
                {
                    goto default;
                }
                int number;
                // An optional fourth word is sent as an int when it parses as one, otherwise as
                // the word without its quotes; with no fourth word the event carries null.
                object content = words.Count < 4 ? null : int.TryParse(words[3], out number) ? (object)number : Unquote(words[3]);
                PhotonOtherSide.RaiseEvent(id, code, content);
                break;
            case "fail":
                PhotonOtherSide.Fail();
                break;
            default:
                Engine.Log("unknown remote command: " + rest);
                break;
        }
    }

    // The words of a line; a word in double quotes may hold spaces and keeps its quotes.
    static List<string> Words(string line)
    {
        // Example: a  b "c d" gives a, b and "c d" with its quotes; runs of spaces give no empty
        // words, and an unclosed quote keeps the rest of the line in one word.
        List<string> words = new List<string>();
        string word = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == ' ' && !quoted)
            {
                if (word != null)
                {
                    words.Add(word);
                }
                word = null;
                continue;
            }
            if (c == '"')
            {
                // The quote itself stays in the word; Unquote and Value strip it later.
                quoted = !quoted;
            }
            word += c;
        }
        if (word != null)
        {
            words.Add(word);
        }
        return words;
    }

    static string Unquote(string word)
    {
        // Only a pair of quotes at both ends is removed, so a lone quote character comes back as
        // it is.
        return word.Length >= 2 && word.StartsWith("\"") && word.EndsWith("\"") ? word.Substring(1, word.Length - 2) : word;
    }

    // An RPC argument: an int, a float or a bool when it parses so, else the string (in double quotes: always
    // the string, e.g. "7" or "Bob: hi").
    static object Value(string word)
    {
        int i;
        float f;
        bool b;
        if (word.StartsWith("\""))
        {
            return Unquote(word);
        }
        // int is tried before float, so 3 becomes an int and only 3.5 a float; bool.TryParse
        // accepts true and false in any case.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            return i;
        }
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        if (bool.TryParse(word, out b))
        {
            return b;
        }
        return word;
    }
}
