// The start: does the host's part of the engine. It builds the game's objects (Scene.cs), activates
// them as a scene load would, then runs the frame loop at a fixed step, driven by typed commands read
// from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Both the current thread and threads created later use the invariant culture. Numbers
        // printed by show, such as ToString("0.00"), and any parsing the game does then use a dot
        // as the decimal separator whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Scene.Options options = new Scene.Options();
        // Options are read left to right, and a repeated option simply overwrites the earlier
        // value. The loop index is shared with the two options that take a value, so they can
        // consume their argument.
        for (int i = 0; i < args.Length; ++i)
        {
            switch (args[i])
            {
                case "--quickplay": options.QuickPlay = true; break;
                case "--cheats": options.Cheats = true; break;
                case "--debugging": options.Debugging = true; break;
                // The ++i takes the following argument as this option's value and moves past it,
                // so the loop does not read that value as another option.
                case "--kinect": options.KinectRecording = args[++i]; break;
                case "--analytics": options.AnalyticsFolder = args[++i]; break;
                default:
                    Console.Error.WriteLine("unknown option: " + args[i]);
                    // Exit code 2 stops the run before any object is built; a normal end returns
                    // 0.
                    return 2;
            }
        }

        // Scene.Build returns its root inactive with everything already wired. Activating it here
        // wakes all those objects at once, as a scene load would.
        GameObject root = Scene.Build(options);
        root.SetActive(true);
        // One frame runs before the first command, so the objects' start-up work is done before
        // any command looks at or presses them.
        Engine.Frame();

        string line;
        // Reading stops at end of input or once the game has asked to quit. The quit check comes
        // before ReadLine, so a quit raised during the last command's frames stops the run without
        // reading another line.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without echo, so a command script
            // can carry its own comments.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // Each command is echoed with "> " before its output, so the transcript shows which
            // output belongs to which command.
            Console.WriteLine("> " + line);
            Run(line);
        }
        // "quit" is printed only when the game asked to quit, not when the input simply ran out.
        if (Engine.QuitRequested)
            Console.WriteLine("quit");
        return 0;
    }

    /// <summary>
    /// Runs one command line; a bad command or path is reported and the run goes on.
    /// </summary>
    private static void Run(string line)
    {
        // The split happens only at the first space: the command word goes in parts[0], and the
        // rest keeps its inner spaces, which type relies on for its text.
        string[] parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "wait":
                float seconds;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("error: wait needs seconds");
                    return;
                }
                // The frame count is seconds divided by the frame length, rounded up, with 0.001
                // taken off so a float error just above a whole count does not add a frame. With a
                // frame length of 0.02, "wait 0.5" gives ceil(24.999) = 25 frames and "wait 0.51"
                // gives ceil(25.499) = 26. Zero or negative seconds run no frame, and a quit ends
                // the wait early.
                for (int n = (int)Math.Ceiling(seconds / Engine.FrameLength - 0.001f); n > 0 && !Engine.QuitRequested; --n)
                    Engine.Frame();
                return;
            case "key":
                List<KeyCode> keys = new List<KeyCode>();
                foreach (string name in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    KeyCode key;
                    // Key names are KeyCode enum names, matched ignoring case. A single unknown
                    // name aborts the whole command before any key is held or any frame runs.
                    if (!Enum.TryParse(name, true, out key))
                    {
                        Console.WriteLine("error: no key " + name);
                        return;
                    }
                    keys.Add(key);
                }
                // The keys are held for exactly one frame and then released by the empty HoldKeys
                // call, so each key command is one press. An empty key list still runs a single
                // frame with nothing held.
                Engine.HoldKeys(keys.ToArray());
                Engine.Frame();
                Engine.HoldKeys();
                return;
            case "click":
            {
                GameObject go = Find(rest);
                if (go == null)
                    return;
                // ExecuteHierarchy delivers the click to the first object, from this one up
                // through its parents, that handles pointer clicks. A path to a button's label
                // therefore still presses the button. The frame after it lets the click's effects
                // show.
                ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                Engine.Frame();
                return;
            }
            case "type":
            {
                // The path and the text split at the first space, so the text may contain spaces.
                // With no text the field is cleared.
                string[] pathText = rest.Split(new[] { ' ' }, 2);
                GameObject go = Find(pathText[0]);
                if (go == null)
                    return;
                InputField field = go.GetComponent<InputField>();
                if (field == null)
                {
                    Console.WriteLine("error: no InputField at " + pathText[0]);
                    return;
                }
                field.text = pathText.Length > 1 ? pathText[1] : string.Empty;
                Engine.Frame();
                return;
            }
            case "send":
            {
                string[] pathMethod = rest.Split(new[] { ' ' }, 2);
                // The lookup allows inactive objects, which click and type do not, because a
                // method may be sent to a page that is down.
                GameObject go = Find(pathMethod[0], true);
                if (go == null)
                    return;
                if (pathMethod.Length < 2)
                {
                    Console.WriteLine("error: send needs a method");
                    return;
                }
                // SendMessage reaches every behaviour on an active object. The reflection path for
                // inactive objects finds only public methods with no parameters, and it skips
                // behaviours that lack the method.
                if (go.activeInHierarchy)
                    go.SendMessage(pathMethod[1].Trim());
                else // a scene's wiring calls the method even on an inactive object (a page that is down)
                    foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
                        behaviour.GetType().GetMethod(pathMethod[1].Trim(), Type.EmptyTypes)?.Invoke(behaviour, null);
                Engine.Frame();
                return;
            }
            case "show":
                Show();
                return;
            default:
                // Like every error here, this only prints and returns, so the loop in Main reads
                // the next line.
                Console.WriteLine("error: unknown command " + parts[0]);
                return;
        }
    }

    /// <summary>
    /// GameObject.Find, where a step of the path may take an index among siblings of the same name
    /// ("MissionButton(Clone)[1]"), as show prints it.
    /// </summary>
    private static GameObject Find(string path, bool inactive = false)
    {
        // Plain paths go to GameObject.Find, which sees only active objects. A path holding an
        // index, or an inactive lookup with a slash, is walked by FindIndexed instead; an inactive
        // lookup of a bare root name still uses GameObject.Find. An empty or null path yields null
        // and the error line.
        GameObject go = string.IsNullOrEmpty(path) ? null : path.Contains("[") || (inactive && path.Contains("/")) ? FindIndexed(path, inactive) : GameObject.Find(path);
        if (go == null)
            Console.WriteLine("error: no active object at " + path);
        return go;
    }

    private static GameObject FindIndexed(string path, bool inactive)
    {
        string[] steps = path.Split('/');
        // The first step is matched against root objects that are active themselves, and the first
        // root with that name wins.
        Transform t = Engine.RootObjects.Where(r => r.activeSelf && r.name == steps[0]).Select(r => r.transform).FirstOrDefault();
        for (int i = 1; i < steps.Length && t != null; ++i)
        {
            string name = steps[i];
            int index = 0;
            int open = name.LastIndexOf('[');
            // For "MissionButton(Clone)[1]", open is the index of '[', the digits between the
            // brackets give index 1, and the name becomes "MissionButton(Clone)". open > 0
            // requires a name before the bracket. If the bracket does not hold a number, TryParse
            // leaves index at 0 and the whole step, brackets included, is used as the name.
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index))
                name = name.Substring(0, open);
            // Siblings are counted in child order, inactive ones included, which matches the
            // indices that ShowChildren prints. Activity is checked only for the object reached at
            // the end.
            t = t.Cast<Transform>().Where(c => c.name == name).Skip(index).FirstOrDefault();
        }
        // Unless inactive objects are allowed, the object found must be active in the hierarchy,
        // so an inactive ancestor hides it.
        return t != null && (inactive || t.gameObject.activeInHierarchy) ? t.gameObject : null;
    }

    /// <summary>
    /// Prints what the screen would show: the page stack, then each page that is up with its active
    /// texts, input fields and buttons (and whether a button can be pressed).
    /// </summary>
    private static void Show()
    {
        PageSet pageSet = Core.Instance.PageSet;
        // The stack's pages are joined in stack order with " > ", followed by a paused mark when
        // the core is paused.
        Console.WriteLine("pages: " + string.Join(" > ", pageSet.Stack.Select(p => p.name)) + (Core.Instance.Paused ? "  (paused)" : string.Empty));
        Console.WriteLine("user: " + Core.Instance.UserName + "  shields: " + Core.Instance.Shields + "  fitness level: " + Core.Instance.FitnessLevel);
        // This lists the clip names of all AudioSources that are playing at this frame; the line
        // is left out when nothing plays.
        string sounds = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
        if (sounds.Length > 0)
            Console.WriteLine("sounds: " + sounds);
        ShowKinect();
        // The stack can hold pages that are not active in the hierarchy; only active ones are
        // printed with their contents.
        foreach (Page page in pageSet.Stack)
        {
            if (!page.gameObject.activeInHierarchy)
                continue;
            Console.WriteLine("[" + page.name + "]" + (page.EnableInput ? string.Empty : " (input off)"));
            ShowChildren(page.transform, Path(page.transform));
        }
    }

    /// <summary>
    /// With a sensor playing: whether Kinect input is on, the active body, its primary hand's cursor
    /// (screen point, hand state, close time), the skeleton objects, and the runner ship's x.
    /// </summary>
    private static void ShowKinect()
    {
        CylavelKinect2 kinect = CylavelKinect2.Instance;
        // With no bodies, nothing is printed, so the kinect line appears only while bodies are
        // being reported.
        if (kinect.Bodies.Length == 0)
            return;
        Windows.Kinect.Body body = kinect.ActiveBody;
        CylavelKinect2InputModule.BodyInput input = body == null ? null : CylavelKinect2InputModule.Instance.GetBodyInput(body.TrackingId);
        // The right hand is chosen if it is primary, otherwise the left if that one is, otherwise
        // neither; with no hand, the cursor part of the line is left out.
        CylavelKinect2InputModule.Hand hand = input == null ? null : input.RightHand.IsPrimary ? input.RightHand : input.LeftHand.IsPrimary ? input.LeftHand : null;
        string text = "kinect: " + (kinect.UseKinect ? "on" : "off") + (body == null ? string.Empty : "  body " + body.TrackingId);
        if (hand != null)
            text += "  cursor " + (hand == input.RightHand ? "right" : "left") + " (" + hand.ScreenPosition.x.ToString("0") + "," + hand.ScreenPosition.y.ToString("0") + ") " + hand.HandState + " " + hand.ClosedTime.ToString("0.00") + (input.HoverObject == null ? string.Empty : " over " + Path(input.HoverObject.transform));
        // Root objects named "Body:..." are listed as skeletons, with their child count given as
        // the number of joints.
        foreach (GameObject go in Engine.RootObjects.Where(r => r.name.StartsWith("Body:")))
            text += "  skeleton " + go.name + " (" + go.transform.childCount + " joints)";
        RunnerSet runner = UnityEngine.Object.FindObjectOfType<RunnerSet>();
        // The ship's x is printed only while a runner set is active in the hierarchy.
        if (runner != null && runner.gameObject.activeInHierarchy)
            text += "  ship x " + runner.Ship.transform.position.x.ToString("0.0");
        Console.WriteLine(text);
    }

    private static void ShowChildren(Transform parent, string path)
    {
        foreach (Transform child in parent)
        {
            // Inactive children are skipped together with their whole subtree.
            if (!child.gameObject.activeSelf)
                continue;
            string childPath = path + "/" + child.name;
            // An index is added only when more than one sibling has the same name, and it counts
            // inactive siblings too, as FindIndexed does. With three children named
            // "MissionButton(Clone)", the second prints as "MissionButton(Clone)[1]".
            int same = parent.Cast<Transform>().Count(c => c.name == child.name);
            if (same > 1)
                childPath += "[" + parent.Cast<Transform>().Where(c => c.name == child.name).ToList().IndexOf(child) + "]";
            InputField field = child.GetComponent<InputField>();
            Button button = child.GetComponent<Button>();
            Text text = child.GetComponent<Text>();
            Image image = child.GetComponent<Image>();
            RawImage raw = child.GetComponent<RawImage>();
            Animator animator = child.GetComponent<Animator>();
            FoodToken token = child.GetComponent<FoodToken>();
            // Each child prints as the first kind in this chain that matches, so the order
            // decides. A Btn object carries both an Image and a Button and prints as a button. A
            // filled image prints its fill amount before the plain image case is reached. A leaf
            // holding only its transform, or only an animator, prints as a mark, with its x when
            // that is not zero. A meter prints its indicator's local y divided by its rect height.
            // An alien prints the first listed state that is playing, or nothing if none matches.
            if (token != null)
                Console.WriteLine("  food   " + childPath + " = " + (token.FoodImage.enabled ? token.FoodImage.sprite.name : "none") + (token.CorrectImage.gameObject.activeSelf ? " (correct)" : token.IncorrectImage.gameObject.activeSelf ? " (incorrect)" : string.Empty));
            else if (child.GetComponent<FoodPlateSlot>() != null)
                Console.WriteLine("  slot   " + childPath + (image.color == Color.green ? " (lit)" : string.Empty));
            else if (field != null)
                Console.WriteLine("  input  " + childPath + " = \"" + field.text + "\"");
            else if (button != null)
                Console.WriteLine("  button " + childPath + (button.IsInteractable() ? string.Empty : " (off)"));
            else if (text != null)
                Console.WriteLine("  text   " + childPath + " = \"" + text.text + "\"" + (text.color == Color.green ? " (lit)" : string.Empty));
            else if (image != null && parent.GetComponent<CursorPage>() != null)
                Console.WriteLine("  cursor " + childPath + " = " + image.sprite.name + " at (" + child.localPosition.x.ToString("0") + "," + child.localPosition.y.ToString("0") + ")");
            else if (image != null && child.GetComponent<Popup>() != null)
                Console.WriteLine("  popup  " + childPath + " = " + (image.sprite != null ? image.sprite.name : string.Empty));
            else if (image != null && image.type == Image.Type.Filled)
                Console.WriteLine("  fill   " + childPath + " = " + image.fillAmount.ToString("0.00"));
            else if (image != null && image.enabled && image.sprite != null)
                Console.WriteLine("  image  " + childPath + " = " + image.sprite.name);
            else if (raw != null && raw.enabled && raw.texture != null)
                Console.WriteLine("  image  " + childPath + " = " + raw.texture.name);
            else if (animator != null && child.name == "Callout")
                Console.WriteLine("  callout " + childPath + (animator.GetCurrentAnimatorStateInfo(0).IsName("callout_open") ? " open" : " closed"));
            else if (child.GetComponent<FloatMeter>() != null)
                Console.WriteLine("  meter  " + childPath + " = " + (child.GetComponent<FloatMeter>().Indicator.localPosition.y / ((RectTransform)child).rect.height).ToString("0.00"));
            else if (animator != null && child.GetComponent<Alien>() != null)
                Console.WriteLine("  alien  " + childPath + " = " + new[] { "Eat", "LevelUp", "LevelDown", "Idle0", "Idle1", "Idle2", "Idle3", "Idle4", "Idle5" }.FirstOrDefault(s => animator.GetCurrentAnimatorStateInfo(0).IsName(s)));
            else if (child.name == "CreditsScroll")
                Console.WriteLine("  scroll " + childPath + " = " + child.localPosition.y.ToString("0"));
            else if ((animator != null || child.GetComponents<Component>().Length == 1) && child.childCount == 0)
                Console.WriteLine("  mark   " + childPath + (child.localPosition.x != 0f ? " at x " + child.localPosition.x.ToString("0") : string.Empty));
            // Children of an input field are not walked; every other child, whatever it printed
            // as, has its own children listed.
            if (field == null)
                ShowChildren(child, childPath);
        }
    }

    private static string Path(Transform t)
    {
        // This builds the full path up to the root, such as "Scene/Pages/HudPage". It carries no
        // sibling indices, so it is what show uses as the prefix of every child path.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
