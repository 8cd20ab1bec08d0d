// The stand-in for the Unity player: it builds the scene (Scene.cs), runs the frame loop in real time
// and takes one command a line from standard input (look, click, press, move, release, wait);
// the end of input ends it, as Application.Quit() does. The tests call the same functions.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    public const float FrameTime = 0.02f;
    static GameObject pressed;
    static bool moved;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        float timeScale = 1f;
        int at = Array.IndexOf(args, "--timescale");
        if (at >= 0 && at + 1 < args.Length) timeScale = float.Parse(args[at + 1], CultureInfo.InvariantCulture);
        Time.timeScale = timeScale;

        BlockingCollection<string> commands = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Scene.Build();
        Stopwatch clock = Stopwatch.StartNew();
        double gameTime = 0, waitUntil = 0;
        while (!Application.isQuitting)
        {
            string command;
            if (gameTime >= waitUntil && commands.TryTake(out command))
            {
                waitUntil = gameTime + Execute(command);
                continue;
            }
            if (gameTime >= waitUntil && commands.IsCompleted) break;
            Engine.Frame(FrameTime);
            gameTime += FrameTime;
            double ahead = gameTime / Time.timeScale - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        Console.Out.Flush();
        Environment.Exit(0);
        return 0;
    }

    /// <summary>Runs one command; returns the game time to let pass before the next.</summary>
    public static double Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "look": Console.Write(Look()); return 0;
                case "click": Click(arg); return 0;
                case "press": Press(arg); return 0;
                case "release": Release(); return 0;
                case "move":
                    string[] xy = arg.Split(' ');
                    Move(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    return 0;
                case "wait": return double.Parse(arg, CultureInfo.InvariantCulture);
            }
            Console.WriteLine("unknown command: " + words[0] + " (look, click NAME, press NAME, move X Y, release, wait SECONDS)");
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e.Message);
        }
        return 0;
    }

    /// <summary>Runs frames, unpaced, for that much game time (for the tests).</summary>
    public static void Run(double seconds)
    {
        for (double t = 0; t < seconds - 1e-6; t += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>An object's path from its root, as look prints it.</summary>
    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>The first active object whose name, or the end of whose path, is name.</summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null))
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                if (t.name == name || PathOf(t.gameObject).EndsWith("/" + name)) return t.gameObject;
            }
        }
        throw new ArgumentException("no active object " + name);
    }

    /// <summary>What the screen shows: active texts, images with their sprites, HP bars, what can be clicked or pressed.</summary>
    public static string Look()
    {
        StringBuilder screen = new StringBuilder();
        StringBuilder clicks = new StringBuilder("click:");
        StringBuilder presses = new StringBuilder("press:");
        foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null))
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                GameObject go = t.gameObject;
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.text.Length > 0) screen.AppendLine("text  " + PathOf(go) + ": " + text.text.Replace("\n", "\n      "));
                Image image = go.GetComponent<Image>();
                if (image != null && image.enabled && image.sprite != null && image.sprite.name != "none") screen.AppendLine("image " + PathOf(go) + ": " + image.sprite.name);
                HPUIActive hp = go.GetComponent<HPUIActive>();
                if (hp != null) screen.AppendLine("hp    " + PathOf(go) + ": " + hp.before.sizeDelta.x + " (before the hit: " + hp.after.sizeDelta.x + ")");
                if (go.GetComponent<Button>() != null || go.GetComponent<IPointerClickHandler>() != null) clicks.Append(" " + go.name + " " + (Vector2)t.position);
                else if (go.GetComponent<IPointerDownHandler>() != null) presses.Append(" " + PathOf(go));
            }
        }
        return screen.AppendLine(clicks.ToString()).AppendLine(presses.ToString()).ToString();
    }

    /// <summary>A whole click: pointer enter, down, up, click.</summary>
    public static void Click(string name)
    {
        Press(name);
        Release();
    }

    /// <summary>Net play searches the /24 of the host name's first IPv4 address (NetManager.GetIpv4Address):
    /// here it may only be loopback, as in a network namespace with only lo (README).</summary>
    static void LoopbackOnly()
    {
        IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
        if (ip == null || !ip.ToString().StartsWith("127.")) throw new ArgumentException("net play refused: the host name resolves to " + ip + ", not 127.x.x.x (see README: LAN play)");
    }

    public static void Press(string name)
    {
        pressed = Find(name);
        moved = false;
        Input.mousePosition = pressed.transform.position;
        PointerEventData e = Pointer();
        foreach (IPointerEnterHandler h in pressed.GetComponents<IPointerEnterHandler>()) Send(() => h.OnPointerEnter(e));
        foreach (IPointerDownHandler h in pressed.GetComponents<IPointerDownHandler>()) Send(() => h.OnPointerDown(e));
    }

    public static void Move(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        moved = true;
    }

    /// <summary>Releases the mouse to the pressed object; unmoved, that is a click.</summary>
    public static void Release()
    {
        if (pressed == null) throw new ArgumentException("nothing is pressed");
        GameObject target = pressed;
        pressed = null;
        PointerEventData e = Pointer();
        foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) Send(() => h.OnPointerUp(e));
        if (moved || !target.activeInHierarchy) return;
        if (target.name == "CreateRoom" || target.name == "JoinRoom") LoopbackOnly();
        foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) Send(() => h.OnPointerClick(e));
        Button button = target.GetComponent<Button>();
        if (button != null) button.onClick.Invoke();
    }

    /// <summary>An exception in a handler is logged, and the game goes on, as in Unity.</summary>
    static void Send(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    static PointerEventData Pointer()
    {
        return new PointerEventData(null) { position = Input.mousePosition };
    }
}
