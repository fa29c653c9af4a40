// The start: brings the app up on the host's phone and turns typed lines into what the user does. It prints what
// the app logs. Type "help" for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// This is only the text printed by help; each command here is matched by a case in Run, so a
    /// new command needs both.
    /// </summary>
    private const string Help = @"Commands (one a line):
  tap <x> <y> | tap @<object>                a finger taps a point, or an object (UI or part)
  down|move <x> <y> | down|move @<object>    a finger goes down or moves;  up  lifts it
  swipe <x1> <y1> <x2> <y2>                  a finger drags from one point to another
  pinch <from gap> <to gap>                  two fingers pinch about the middle
  uidrag <object> <dx> <dy>                  a drag on a UI object, through the event system
  key Escape                                 a key goes down
  button <handler> [args]                    a scene button: EnterScene, ComfirmDownload, UIQuitApp, SetCamTexture CameraPreview, CameraPlay, ...
  qr <text>                                  a QR code of the text is held up to the camera
  lua <chunk>                                Lua run as a screen runs it, e.g. lua ProcessManager.Instance:OnClickChaiJie()
  wait <seconds> | frames <n>                time passes
  pause | resume                             the app goes to the background and back
  screen                                     what the phone shows: the UI's graphics and texts, then the model's parts
  quit                                       ends the session";

    /// <summary>
    /// The log handler is hooked before Host.Start so start-up messages print too, and Host.Wait(2)
    /// lets two seconds pass before the first prompt. The loop ends when the app asks to quit, when
    /// input ends, or on quit.
    /// </summary>
    public static void Main(string[] args)
    {
        Engine.Logged += Console.WriteLine;
        Host.Start();
        Host.Wait(2);
        string scene = null;
        while (!Application.quitRequested)
        {
            // The scene is checked before each prompt, so a scene change made by a command is
            // announced, with the screen size, before the next prompt.
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine("[scene " + scene + ", screen " + Screen.width + "x" + Screen.height + "]");
            }
            // No prompt is written when input is piped, so a scripted session prints only the
            // app's output.
            if (!Console.IsInputRedirected) Console.Write("> ");
            var line = Console.ReadLine();
            // ReadLine gives null at the end of input, which ends the session just as quit does.
            if (line == null || line.Trim() == "quit") break;
            try
            {
                // Any exception from one command, such as a number that will not parse or a
                // missing word, is printed after ! and the session goes on.
                Run(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        // Tells a quit the app asked for apart from the end of input or the quit command.
        if (Application.quitRequested) Console.WriteLine("[the app quit]");
    }

    private static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // This is the text after the command word, with its inner spaces kept, for qr and lua.
        // Main's Trim puts the command word at index 0, so lua  a  b gives a  b.
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "tap":
                var at = Point(words, 1);
                Host.Touch(TouchPhase.Began, at);
                Host.Touch(TouchPhase.Ended, at);
                break;
            case "down": Host.Touch(TouchPhase.Began, Point(words, 1)); break;
            case "move": Host.Touch(TouchPhase.Moved, Point(words, 1)); break;
            // The finger lifts at Input.mousePosition, which is the first touch, or where the last
            // touch was.
            case "up": Host.Touch(TouchPhase.Ended, Input.mousePosition); break;
            // The end point is read from word 3, so the start must be given as two numbers.
            case "swipe": Host.Swipe(Point(words, 1), Point(words, 3)); break;
            case "pinch": Host.Pinch(Number(words[1]), Number(words[2])); break;
            case "uidrag": Host.UiDrag(GameObject.Find(words[1]), Host.Steps(new Vector2(Number(words[2]), Number(words[3])))); break;
            // Enum.Parse throws for a name that KeyCode lacks; one Engine.Frame runs after the
            // press.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Frame(); break;
            case "button": Host.Button(words[1], words.Skip(2).ToArray()); break;
            case "qr": Host.ShowQr(rest); break;
            case "lua": Host.Lua(rest); break;
            case "wait": Host.Wait(Number(words[1])); break;
            case "frames": Host.Frames(int.Parse(words[1])); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "screen": PrintScreen(); break;
            case "help": Console.WriteLine(Help); break;
            default: Console.WriteLine("? " + words[0] + " (type help)"); break;
        }
    }

    /// <summary>What the phone shows: the active graphics under the canvas, then the active parts of the model.</summary>
    private static void PrintScreen()
    {
        // With no active Canvas, Find gives null and Main prints the exception. Parts are every
        // Collider found, each with its screen point.
        PrintUi(GameObject.Find("Canvas").transform, "");
        foreach (Collider part in Object.FindObjectsOfType(typeof(Collider)))
            Console.WriteLine("part " + part.gameObject.name + " " + Host.ScreenPoint(part.gameObject));
    }

    /// <summary>Each active graphic under the parent: its path, its screen point and its text when it has one.</summary>
    private static void PrintUi(Transform parent, string path)
    {
        // An inactive child is skipped along with its subtree. A child with no Graphic prints
        // nothing but is still searched, so nested graphics show with paths such as
        // DownloadingPanel/BytesShow.
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf) continue;
            var text = child.GetComponent<Text>();
            if (child.GetComponent<Graphic>() != null)
                Console.WriteLine("ui " + path + child.name + " " + Host.ScreenPoint(child.gameObject) + (text == null ? "" : " \"" + text.text + "\""));
            PrintUi(child, path + child.name + "/");
        }
    }

    private static Vector2 Point(string[] words, int at)
    {
        // An @name word counts as one word and gives that object's screen point; otherwise two
        // numbers are read at at and at + 1.
        if (words[at].StartsWith("@")) return Host.ScreenPoint(words[at].Substring(1));
        return new Vector2(Number(words[at]), Number(words[at + 1]));
    }

    private static float Number(string word)
    {
        // The invariant culture parses 1.5 the same way on every machine, while 1,5 throws.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
