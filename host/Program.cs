// The start program: does the engine's part for the scripts. It loads scene 0, then runs one typed
// command a line (see README) until `quit` or the end of input, and writes the save.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The save path comes from the PLAYERPREFS environment variable and falls back to
        // playerprefs.txt in the working directory. Start loads it before building the scene, so
        // scripts' Awake already sees the stored values.
        Start(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
        string line;
        // The loop ends when a script has called Application.Quit, when input runs out, or when a
        // trimmed line reads quit. In every case the save is then written once.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Execute(line);
        PlayerPrefs.Save();
    }

    public static void Start(string save)
    {
        PlayerPrefs.Load(save);
        Engine.quit = false;
        Engine.BuildScene = Scenes.Build;
        Engine.LoadScene(0);
        // Thirty frames of 0.02 s give the first scene 0.6 s to run Start and its early updates
        // before any command is read.
        for (int i = 0; i < 30; i++) Engine.Frame();
    }

    public static void Execute(string line)
    {
        Console.WriteLine("> " + line);
        // Empty entries are dropped, so runs of spaces collapse. A blank line has no first word,
        // so FirstOrDefault gives null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "call":
                // Type.Method splits at the dot. Only the next word is passed on as the argument
                // (null if there is none), so an argument cannot contain spaces.
                Call(words[1].Split('.'), words.Skip(2).FirstOrDefault());
                break;
            case "click":
                // Find sees only objects that are active in the hierarchy, so a button under a
                // hidden panel prints "no" and its name.
                GameObject button = GameObject.Find(words[1]);
                if (button == null) Console.WriteLine("no " + words[1]);
                else button.GetComponent<Button>().onClick.Invoke();
                Step();
                break;
            case "hold":
                // The keys come before the seconds on the command line, so "hold WA 1" holds W and
                // A for one second.
                Run(words[2], words[1]);
                break;
            case "wait":
                // A wait is a hold with no keys pressed.
                Run(words[1], "");
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("commands: call Type.Method [arg], click Name, hold KEYS SECONDS, wait SECONDS, show, quit");
                break;
        }
    }

    // As a button wired to that method in the scene calls it.
    static void Call(string[] target, string arg)
    {
        // The type is looked up by its full name in the game's own assembly. FindObjectOfType then
        // takes the first active component of that type, and GetMethod finds only public methods.
        Type type = typeof(Program).Assembly.GetType(target[0]);
        UnityEngine.Object component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        MethodInfo method = type?.GetMethod(target[1]);
        if (component == null || method == null)
        {
            Console.WriteLine("no " + string.Join(".", target));
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // Every parameter receives the same single argument, converted with the invariant culture.
        // A method taking an int that is given 3 gets the number 3; a parameterless method gets an
        // empty array.
        object[] args = parameters.Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets an exception from the script surface as itself rather than
        // inside a TargetInvocationException.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        Step();
    }

    static void Run(string seconds, string keys)
    {
        // Each character is one key, matched to KeyCode regardless of case, so "wa" holds W and A.
        foreach (char key in keys) Engine.held.Add(Enum.Parse<KeyCode>(key.ToString(), true));
        // Seconds become frames of 0.02 s, rounded, so 1 gives 50 steps and 0.5 gives 25. The loop
        // stops early if a script quits.
        for (int i = (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / 0.02); i > 0 && !Engine.quit; i--)
            Step();
        // Clearing here keeps any key from staying pressed into the next command.
        Engine.held.Clear();
    }

    // A frame; after a scene load, 0.6 s more, so that the new scene has started and shows itself.
    static void Step()
    {
        if (Engine.Frame())
            for (int i = 0; i < 30; i++) Engine.Frame();
    }

    static void Show()
    {
        // The Canvas root is left out. The rest splits into UI objects under the Canvas, printed
        // with their Text, and top-level world objects, printed with position and yaw; children of
        // world objects are not listed.
        var shown = Engine.Active().Where(o => o.name != "Canvas").ToList();
        foreach (GameObject go in shown.Where(OnCanvas))
        {
            Text text = go.GetComponent<Text>();
            Console.WriteLine(text != null ? go.name + ": " + text.text : go.name);
        }
        foreach (GameObject go in shown.Where(o => o.transform.parent == null && !OnCanvas(o)))
        {
            Vector3 p = go.transform.position;
            // Only the y Euler angle, the heading, is shown, and all values print with one
            // decimal, as in "car0 0.0 0.0 12.5 90.0".
            Console.WriteLine($"{go.name} {p.x:F1} {p.y:F1} {p.z:F1} {go.transform.rotation.eulerAngles.y:F1}");
        }
    }

    static bool OnCanvas(GameObject go)
    {
        // The loop climbs to the topmost parent. An object counts as on the canvas when that root
        // is named Canvas, which includes the Canvas itself.
        Transform root = go.transform;
        while (root.parent != null) root = root.parent;
        return root.gameObject.name == "Canvas";
    }
}
