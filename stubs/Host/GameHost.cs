// The host: starts the game as the Unity player would (scene 0 first), runs frames at 60 a second
// and turns typed commands into input, button clicks and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    public const int FramesPerSecond = 60;

    /// <summary>A clean engine with the given PlayerPrefs file, and scene 0 built.</summary>
    public static GameHost Start(string playerPrefsPath = null, int? seed = null)
    {
        Engine.Reset(playerPrefsPath);
        UnityEngine.Random.InitState(seed ?? Environment.TickCount);
        // Unity's Application.version and internetReachability are read-only, but this host sets
        // both. The version comes from this assembly's version cut to three parts, such as 1.2.3.
        Application.version = typeof(GameHost).Assembly.GetName().Version.ToString(3);
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.SceneBuilder = Scenes.Build;
        Scenes.RegisterPrefabs();
        Engine.LoadSceneNow(0, false);
        return new GameHost();
    }

    public void Frame() => Engine.Frame(1f / FramesPerSecond);

    public void Wait(float seconds)
    {
        // Time advances in fixed steps of 1/60 s rather than wall-clock time as in a Unity player.
        // So wait 0.5 runs 30 frames, or fewer if the game quits first.
        for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0 && !Engine.QuitRequested; i--) Frame();
    }

    static Vector3 Centre => new Vector3(Screen.width / 2, Screen.height / 2, 0);

    public void Tap(Vector3? at = null)
    {
        Input.PressMouse(at ?? Centre);
        Frame();
        Input.ReleaseMouse(at ?? Centre);
        Frame();
    }

    /// <summary>An object by the names from its root, joined by "/"; inactive ones too.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = Engine.Roots.LastOrDefault(r => r.name == parts[0]);
        if (root == null || parts.Length == 1) return root;
        return root.transform.Find(parts[1])?.gameObject;
    }

    static GameObject Need(string path) => Find(path) ?? throw new ArgumentException("no object " + path);

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "wait": Wait(Number(w[1])); break;
                case "tap": Tap(w.Length >= 3 ? new Vector3(Number(w[1]), Number(w[2]), 0) : (Vector3?)null); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); Frame(); break;
                case "click":
                    Button button = Need(w[1]).GetComponent<Button>();
                    // onClick is invoked at once with no raycast, so a button covered by another
                    // panel still fires, as long as it is active and interactable.
                    if (Usable(button, w[1], "clickable")) button.onClick.Invoke();
                    Frame();
                    break;
                case "call": Call(Need(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Frame(); break;
                case "type":
                    InputField field = Need(w[1]).GetComponent<InputField>();
                    if (Usable(field, w[1], "typable"))
                    {
                        field.ActivateInputField();
                        field.text = string.Join(" ", w.Skip(2));
                        Frame();
                        field.DeactivateInputField();
                    }
                    Frame();
                    break;
                case "toggle": Need(w[1]).GetComponent<Toggle>().isOn = true; Frame(); break;
                case "drag": Drag(Need(w[1]).GetComponent<RectTransform>(), Number(w[2])); break;
                case "background":
                    Engine.ApplicationPause(true);
                    // No frames run during the sleep, but real time passes, so code that reads the
                    // clock sees the gap as it would after a Unity app returns from the
                    // background.
                    Thread.Sleep(TimeSpan.FromSeconds(Number(w[1])));
                    Engine.ApplicationPause(false);
                    Frame();
                    break;
                case "online": Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
                case "screen": Screenshot(); break;
                case "quit": return false;
                default: Engine.Print("[host] unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            Engine.Print("[host] " + e.Message);
        }
        return !Engine.QuitRequested;
    }

    /// <summary>Whether a player can use the widget now; says so when not.</summary>
    static bool Usable(Selectable widget, string path, string verb)
    {
        if (widget.isActiveAndEnabled && widget.interactable) return true;
        Engine.Print("[host] " + path + " is not " + verb + " now");
        return false;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A public method of a script, as a listener set in the scene calls it.</summary>
    static void Call(GameObject go, string typeAndMethod, string arg)
    {
        string[] tm = typeAndMethod.Split('.');
        Component script = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == tm[0]) ?? throw new ArgumentException("no " + tm[0] + " on " + go.name);
        MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == tm[1] && x.GetParameters().Length == (arg == null ? 0 : 1)) ?? throw new ArgumentException("no method " + typeAndMethod);
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try { m.Invoke(script, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>Press, move the content by dx over a few frames as a ScrollRect would, release.</summary>
    void Drag(RectTransform content, float dx)
    {
        const int steps = 10;
        Input.PressMouse(Centre);
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.HoldMouse(Centre + new Vector3(dx * i / steps, 0, 0));
            // The content moves by exactly dx/steps each frame, with none of the inertia or
            // elastic pull-back that a Unity ScrollRect adds by default.
            content.anchoredPosition += new Vector2(dx / steps, 0);
            Frame();
        }
        Input.ReleaseMouse(Centre + new Vector3(dx, 0, 0));
        Frame();
    }

    /// <summary>What the screen shows: the UI's active objects, then the world.</summary>
    public void Screenshot()
    {
        Game game = Singleton<Game>.Instance;
        Engine.Print("state: " + (game != null ? game.state.ToString() : "-"));
        foreach (string root in new[] { "Loading", "UI" })
        {
            GameObject go = Find(root);
            if (go != null && go.activeInHierarchy) Describe(go.transform, root);
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 f = player.transform.forward;
            float yaw = Mathf.Repeat((float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 360);
            Engine.Print($"Player {player.transform.position} facing {yaw:F1} on {(player.transform.parent != null ? player.transform.parent.name : "nothing")}");
        }
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        if (camera != null) Engine.Print("Camera " + camera.transform.position);
        foreach (GameObject root in Engine.Roots)
            if (root.activeSelf && root.GetComponent<Item>() != null) Engine.Print(root.name + " " + root.transform.position);
        GameObject items = GameObject.FindGameObjectWithTag("ItemManager");
        if (items == null) return;
        foreach (Transform t in items.transform)
            if (t.gameObject.activeSelf && t.GetComponent<Target>() != null)
                Engine.Print($"Platform {t.position} size {t.localScale.x:F2}{(t.GetComponent<Target>().IsDead ? " dead" : "")}");
        foreach (Transform t in items.transform.Find("Coins"))
            if (t.gameObject.activeSelf) Engine.Print("Coin " + t.position);
    }

    static void Describe(Transform t, string path)
    {
        string line = path;
        Text text = t.GetComponent<Text>();
        if (text != null && text.text != "") line += " \"" + text.text + "\"";
        Image image = t.GetComponent<Image>();
        Sprite sprite = image == null ? null : image.overrideSprite ?? image.sprite;
        if (sprite != null) line += " [" + sprite.name + "]";
        Engine.Print(line);
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Describe(child, path + "/" + child.name);
    }
}
