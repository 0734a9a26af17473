/*
 * Drives the game from text commands. Start registers and loads the game scene, then steps once.
 * Execute splits each line on spaces and turns it into a timed run, a touch, a reflective method
 * call, an opened popup, a pause or a printout of the screen. Most commands end with Engine.Step,
 * so their effect is processed before the next line is read; wait runs Engine.Run for the parsed
 * number of seconds instead.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the device and the player do to the game: the frame loop, touches, button presses, menus,
/// the app paused by the system, and a look at the screen.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // Registration comes first so that loading "SceneGame" by name can reach SceneGame.Build.
        SceneManager.Register("SceneGame", SceneGame.Build);
        SceneManager.LoadScene("SceneGame");
        Engine.Step();
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    public static bool Execute(string p_line)
    {
        // Runs of spaces give no empty words, so a blank or all-space line yields an empty array
        // and is passed over without ending the loop.
        string[] words = p_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "wait 1.5" mean 1.5 seconds on any machine; a
                // missing number throws an IndexOutOfRangeException, which Execute does not catch.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "touch":
                // Any word other than down, such as up, releases the touch.
                Input.SetTouch(words[1] == "down");
                Engine.Step();
                break;
            case "click":
                // Words after the method name are joined back with single spaces, so "click Label
                // SetText hello world" passes "hello world"; with only three words the argument is
                // null and a parameterless method is sought.
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                Engine.Step();
                break;
            case "open":
                Popup.Display(SceneGame.Prefab(words[1]));
                Engine.Step();
                break;
            case "pause":
            case "resume":
                // Both words share one call, with true only for pause.
                Engine.Pause(words[0] == "pause");
                Engine.Step();
                break;
            case "screen":
                Screen();
                break;
            case "quit":
                return false;
            default:
                // Unknown commands are reported but still return true, so input goes on.
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Calls the method on the first object on the screen of that name (or with a component of that
    /// type) that has it, as a button or event trigger would.
    /// </summary>
    static void Click(string p_object, string p_method, string p_argument)
    {
        // Components on an object whose name matches, with any "(Clone)" suffix removed, are tried
        // before components matched only by type name; OrderBy is stable, so scene order holds
        // within each group.
        foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>().OrderBy(c => c.gameObject.name.Replace("(Clone)", "") == p_object ? 0 : 1))
        {
            if (component.gameObject.name.Replace("(Clone)", "") != p_object && component.GetType().Name != p_object)
            {
                continue;
            }
            // Static methods count too; the first method with the right name and parameter count
            // is taken.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == p_method && m.GetParameters().Length == (p_argument == null ? 0 : 1));
            if (method != null)
            {
                // The text is converted to the parameter's type, for example "150" to an int;
                // ChangeType throws for types that are not IConvertible.
                object[] args = p_argument == null ? null : new object[] { Convert.ChangeType(p_argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                // DoNotWrapExceptions lets an exception from the called method surface as itself
                // rather than as a TargetInvocationException.
                method.Invoke(method.IsStatic ? null : component, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
        Console.WriteLine("nothing to click: " + p_object + " " + p_method);
    }

    static void Screen()
    {
        Console.WriteLine("-- screen");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        }
        // Destroyed popups compare equal to null under Unity's overloaded operator, so they are
        // dropped before their names are read.
        Popup.Opened.RemoveAll(p => p == null);
        Console.WriteLine("  popups: " + string.Join(", ", Popup.Opened.Select(p => p.gameObject.name)));
        UserData user = Obdevel.Game.User;
        Mission mission = user.MissionCurrent;
        // Game over is reported ahead of paused, and paused ahead of playing; the word is empty
        // before a game starts.
        Console.WriteLine("  score " + GameController.Score + (GameController.IsGameOver ? " (game over)" : GameController.IsPaused ? " (paused)" : GameController.Started ? " (playing)" : "")
            + ", best " + user.m_bestScore + ", coins " + user.m_currency + ", games " + user.m_gameCounter);
        Console.WriteLine("  skins " + string.Join(",", user.m_skins) + ", selected " + (user.m_randomSelection ? "random" : user.m_skinSelected.ToString()) + ", new " + user.m_newSkin);
        if (mission != null)
        {
            Console.WriteLine("  mission " + mission.Description + " " + mission.m_progression + "/" + mission.Data.m_goalValue + (mission.Success ? " done" : ""));
        }
    }
}
