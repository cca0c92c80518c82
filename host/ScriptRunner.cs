// Runs the start's input script: wait, tap, key, call, screen, pause, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class ScriptRunner
{
    /// <summary>
    /// A script that ends without its own quit command still quits the engine; after a quit command
    /// RunLines returns false, so Quit is not called a second time.
    /// </summary>
    public void Run(TextReader script)
    {
        if (RunLines(script))
        {
            Engine.Quit();
        }
    }

    // Runs the script's lines; false once it has quit.
    public bool RunLines(TextReader script)
    {
        string line;
        while ((line = script.ReadLine()) != null)
        {
            line = line.Trim();
            // A blank line, or one starting with #, is skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // A trimmed line is never empty here, so words always has at least one entry.
            // Splitting is on spaces only, and runs of spaces collapse, so "tap  10 20" gives tap,
            // 10, 20.
            if (!Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                return false;
            }
        }
        return true;
    }

    private bool Execute(string[] words)
    {
        // The wait, key, call and pause commands read their argument from words[1].
        switch (words[0])
        {
            case "wait":
                Engine.RunSeconds(ParseFloat(words[1]));
                break;
            case "tap":
                // With no coordinates the tap lands at the screen centre: on an 800x600 screen
                // that is (400, 300, 0).
                Vector3 position = words.Length >= 3
                    ? new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0)
                    : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                Input.SetMouse(true, position);
                // The press and the release each get their own step, so one frame sees the button
                // down and the next sees it up.
                Engine.Step();
                Input.SetMouse(false, position);
                Engine.Step();
                break;
            case "key":
                // The key name is matched ignoring case, so "space" gives KeyCode.Space.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Step();
                break;
            case "call":
                // Everything after the target is joined back into one argument, so "call Menu.Show
                // a b" passes "a b".
                Call(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                Engine.Step();
                break;
            case "screen":
                PrintScreen();
                break;
            case "pause":
                // Any word other than "on" unpauses.
                Engine.Pause(words[1] == "on");
                Engine.Step();
                break;
            case "quit":
                Engine.Quit();
                return false;
            default:
                // An unknown command is reported, and the script goes on.
                Console.WriteLine("[script] unknown command " + words[0]);
                break;
        }
        return true;
    }

    private static float ParseFloat(string text)
    {
        // The invariant culture makes "0.5" parse as one half whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Call(string target, string argument)
    {
        // The split is at the last dot, so "A.B.Show" gives the type "A.B" and the method "Show".
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        // The type is looked up in Program's assembly by full or short name, and the first match
        // wins.
        Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName || t.Name == typeName);
        // This takes the first active component that is an instance of the type, subclasses
        // included.
        UnityEngine.Object component = type == null ? null : Engine.FindActive<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
        if (component == null)
        {
            Console.WriteLine("[script] no active " + typeName);
            return;
        }
        // The parameter count is chosen by whether an argument was given: 0 without one, 1 with
        // one.
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1))
            .FirstOrDefault();
        if (method == null)
        {
            Console.WriteLine("[script] no method " + target);
            return;
        }
        // The conversion runs outside the try, so a conversion error is not caught below.
        object[] parameters = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
        try
        {
            object result = method.Invoke(component, parameters);
            // A method that returns an IEnumerator is started as a coroutine, so it runs over the
            // following steps.
            if (result is System.Collections.IEnumerator routine)
            {
                ((MonoBehaviour)component).StartCoroutine(routine);
            }
        }
        catch (TargetInvocationException e)
        {
            // Only exceptions thrown inside the invoked method are printed, and the script goes
            // on.
            Console.WriteLine("Exception: " + e.InnerException);
        }
    }

    private static object Convert(string text, Type type)
    {
        if (type.IsEnum)
        {
            // An enum value is matched by name ignoring case; any other type goes through
            // ChangeType, so "2.5" becomes a float 2.5.
            return Enum.Parse(type, text, true);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // What a faded-out CanvasGroup (alpha 0) holds is not seen.
    private static bool Visible(Transform transform)
    {
        // The walk covers the transform and every ancestor, so a group at alpha 0 anywhere above
        // it hides it.
        for (; transform != null; transform = transform.parent)
        {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0)
            {
                return false;
            }
        }
        return true;
    }

    private static void PrintScreen()
    {
        Console.WriteLine("[screen]");
        foreach (UnityEngine.UI.Text text in Engine.FindActive<UnityEngine.UI.Text>())
        {
            if (!string.IsNullOrEmpty(text.text) && Visible(text.transform))
            {
                Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
            }
        }
    }
}
