/*
 * Runs the game as a text-driven session. Invariant culture and the Scenes builder are set up
 * before anything loads. Each input line becomes words for Run, which handles the built-in
 * commands and sends any other word to Call, which reaches a method by reflection. Errors are
 * printed rather than thrown, so one bad line does not end the session.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads Intro, then runs the commands read from standard input, one a line,
/// with a frame after each, and saves PlayerPrefs on quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float.Parse and printed numbers use "." on any locale, so "wait
        // 0.5" and the alphas shown read the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // This must come before the first frame: Host.Load asks SceneBuilder for Intro, and with
        // no builder it reports the scene as not in the build.
        Host.SceneBuilder = Scenes.Builder;
        SceneManager.LoadScene("Intro");
        // LoadScene only records the name; this frame builds Intro at its end and runs Start on
        // its scripts.
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // For example, a line of X M "two words" 3 yields X, M, two words, 3; the quotes are
            // dropped, and "" gives an empty word.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Methods run through MethodInfo.Invoke wrap their exception in
                // TargetInvocationException; printing the inner one shows the script's own error.
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
            Host.Frame();
        }
        PlayerPrefs.Save();
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "key":
            case "cancel":
                Host.Press(words[0] == "cancel");
                break;
            case "wait":
                // Seconds become frames: 0.1 / 0.02 = 5, so the loop runs 4 frames and the frame
                // Main runs after each command makes 5; below 0.03 seconds it adds none.
                for (int i = (int)Math.Round(float.Parse(words[1]) / Time.fixedDeltaTime); i > 1; i--)
                {
                    Host.Frame();
                }
                break;
            case "show":
                Show();
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                break;
            default:
                Call(words);
                break;
        }
    }

    // A public method on a component of the scene's object of that name, or else on a class of the
    // game or of the stand-in: static, or through its static Instance.
    private static void Call(string[] words)
    {
        // A missing method name becomes "", which matches no method, so a bare object name is
        // reported as unknown.
        string methodName = words.Length > 1 ? words[1] : "";
        GameObject gameObject = GameObject.Find(words[0]);
        object target = null;
        MethodInfo method = null;
        if (gameObject != null)
        {
            // The first component, in the order added, that has a public method of this name is
            // the one called.
            target = gameObject.GetComponents<Component>().FirstOrDefault(c => Method(c.GetType(), methodName) != null);
            method = target == null ? null : Method(target.GetType(), methodName);
        }
        else
        {
            // Searches every type in the assemblies of GameProgress and Host by simple name, and
            // the first match wins.
            Type type = new[] { typeof(GameProgress), typeof(Host) }.SelectMany(t => t.Assembly.GetTypes()).FirstOrDefault(t => t.Name == words[0]);
            method = type == null ? null : Method(type, methodName);
            if (method != null && !method.IsStatic)
            {
                // An instance method needs a static Instance property; a type without one throws
                // NullReferenceException here, which Main prints.
                target = type.GetProperty("Instance").GetValue(null);
            }
        }
        if (method == null)
        {
            Console.WriteLine("Unknown object or method: " + string.Join(" ", words.Take(2)));
            return;
        }
        // Words after the method name fill the parameters in order through Convert.ChangeType: "X
        // M 2 1.5" passes "2" and "1.5" converted to the first two parameter types, and extra
        // words are ignored.
        object[] args = method.GetParameters().Select((p, i) => i + 2 < words.Length
            ? Convert.ChangeType(words[i + 2], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, args);
        // A null result from a non-void method prints an empty line.
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result);
        }
    }

    // The scene's name, then what each object shows.
    private static void Show()
    {
        Console.WriteLine("Scene: " + Host.SceneName);
        foreach (GameObject o in Host.Objects)
        {
            // Only the direct parent is shown, so a grandchild appears as parent/name.
            string path = o.transform.parent == null ? o.name : o.transform.parent.gameObject.name + "/" + o.name;
            foreach (Component c in o.GetComponents<Component>())
            {
                // Other components, and an Animation or AudioSource that is not playing, give null
                // and print nothing.
                string shown = c switch
                {
                    Text t => "Text \"" + t.text + "\", alpha " + t.alpha,
                    Image i => "Image alpha " + i.alpha + ", sprite " + (i.sprite == null ? "none" : i.sprite.rect.width + "x" + i.sprite.rect.height),
                    Button b => "Button interactable " + b.interactable + ", enabled " + b.enabled,
                    Animation a when a.isPlaying => "Animation playing",
                    AudioSource a when a.isPlaying => "Sound playing, volume " + a.volume,
                    Camera camera => "Camera field of view " + camera.fieldOfView,
                    SpriteRenderer r => "Texture offsets " + string.Join(", ", r.material.offsets.Select(p => p.Key + " (" + p.Value.x + ", " + p.Value.y + ")")),
                    _ => null,
                };
                if (shown != null)
                {
                    Console.WriteLine("  " + path + ": " + shown);
                }
            }
        }
    }

    private static MethodInfo Method(Type type, string name)
    {
        // GetMethods lists public static and instance methods, inherited ones included, but skips
        // those declared on object; with overloads, the first one listed is used.
        return type.GetMethods().FirstOrDefault(m => m.Name == name && m.DeclaringType != typeof(object));
    }
}
