// A player's input as typed commands, one a line, and what the player would see, printed. The README lists them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Reads commands from one reader and writes their echo, answers and errors to one writer;
    /// Execute can run a single line, Run loops over the whole input.
    /// </summary>
    public class Commands
    {
        private readonly TextReader _in;
        private readonly TextWriter _out;

        public Commands(TextReader input, TextWriter output)
        {
            _in = input;
            _out = output;
        }

        /// <summary>
        /// Stops at the end of the input, when the application has asked to quit, or on the quit
        /// command, and returns 0 in each case. Blank lines and lines starting with # are skipped
        /// without echo; every other line is echoed after '&gt; '.
        /// </summary>
        public int Run()
        {
            string line;
            while (!Application.QuitRequested && (line = _in.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                _out.WriteLine("> " + line);
                try
                {
                    // Execute returns false only for quit.
                    if (!Execute(line)) return 0;
                }
                catch (Exception e)
                {
                    // As Unity logs what a button's handler throws and plays on.
                    _out.WriteLine("! " + e.Message);
                }
            }

            return 0;
        }

        public bool Execute(string line)
        {
            // Splits at the first run of spaces into the command word and the rest, which is
            // trimmed and may still hold spaces; with no rest the argument is empty.
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    // Seconds become frames by dividing by the frame time and rounding, never
                    // below one: if FrameTime were 0.02, wait 0.5 would run 25 frames. No argument
                    // means one second, and the invariant culture makes the decimal mark a dot.
                    Program.RunFrames(Math.Max(1, (int)Math.Round(float.Parse(arg == "" ? "1" : arg, CultureInfo.InvariantCulture) / Program.FrameTime)));
                    break;
                case "frames":
                    Program.RunFrames(int.Parse(arg));
                    break;
                case "press":
                    // The button is looked up before delivery, so a missing or ambiguous name
                    // fails without running a frame.
                    var button = Find<Button>(arg);
                    // The check and the press run in the next frame's EventSystem Update; whatever
                    // they throw comes back out of Deliver and is printed by Run.
                    EventSystem.Deliver(() =>
                    {
                        // A click reaches a button only through its image, as Unity's raycaster sees it.
                        if (button.GetComponent<Image>() is Image image && !image.raycastTarget)
                            throw new InvalidOperationException($"'{arg}' does not take clicks now.");
                        if (!button.Press()) throw new InvalidOperationException($"'{arg}' is not interactable now.");
                    });
                    break;
                case "click":
                    // Clicks at the collider's transform position, sent through the camera.
                    Click(Find<Collider>(arg).transform.position);
                    break;
                case "type":
                    // The first word names the field and the rest, spaces included, becomes its
                    // text; with no text the field is emptied.
                    var typeArgs = arg.Split(' ', 2);
                    var field = Find<TMP_InputField>(typeArgs[0]);
                    EventSystem.Deliver(() => field.text = typeArgs.Length > 1 ? typeArgs[1] : "");
                    break;
                case "slide":
                    var slideArgs = arg.Split(' ');
                    var slider = Find<Slider>(slideArgs[0]);
                    // The value is parsed with the invariant culture, so it takes a dot as decimal
                    // mark.
                    EventSystem.Deliver(() => slider.value = float.Parse(slideArgs[1], CultureInfo.InvariantCulture));
                    break;
                case "toggle":
                    var toggleArgs = arg.Split(' ');
                    var toggle = Find<Toggle>(toggleArgs[0]);
                    // With a second word the toggle is on only for 'on' and any other word turns
                    // it off; without one it flips.
                    EventSystem.Deliver(() => toggle.isOn = toggleArgs.Length > 1 ? toggleArgs[1] == "on" : !toggle.isOn);
                    break;
                case "key":
                    // Key names are parsed ignoring case, then two frames run.
                    Input.PressKey(Enum.Parse<KeyCode>(arg, true));
                    Program.RunFrames(2);
                    break;
                case "focus":
                    // Any argument but 'off', an empty one included, gives the application focus.
                    PlayerLoop.SetApplicationFocus(arg != "off");
                    Program.RunFrames(1);
                    break;
                case "objects":
                    // Lists every active object's path, or only those paths containing the
                    // argument.
                    foreach (var go in Active<Transform>().Where(t => arg == "" || Path(t).Contains(arg)))
                        _out.WriteLine("  " + Path(go));
                    break;
                case "texts":
                    foreach (var text in Active<TMP_Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                        _out.WriteLine($"  {Path(text.transform)}: {text.text}");
                    break;
                case "windows":
                    foreach (var window in Active<GameUiElement>().Where(w => w is GameWindow))
                        _out.WriteLine("  " + Path(window.transform));
                    break;
                case "buttons":
                    // Only buttons both interactable and enabled are listed, yet a listed button
                    // can still refuse a press when its image takes no raycasts.
                    foreach (var b in Active<Button>().Where(b => b.interactable && b.enabled && (arg == "" || Path(b.transform).Contains(arg))))
                        _out.WriteLine("  " + Path(b.transform));
                    break;
                case "quit":
                    return false;
                default:
                    throw new ArgumentException($"Unknown command '{parts[0]}'. Commands: wait SECONDS, frames N, press BUTTON, click OBJECT, " +
                                                "type FIELD TEXT, slide SLIDER VALUE, toggle TOGGLE [on|off], key KEY, focus on|off, " +
                                                "objects [PART], texts, windows, buttons [PART], quit.");
            }

            return true;
        }

        // A click on a world object goes through the camera: the pointer moves to its screen point and the left
        // button goes down and up, so the game's pointer systems cast the ray themselves.
        private static void Click(Vector3 worldPoint)
        {
            // Each step gets its own frame: the pointer moves first, so the button goes down and
            // up on the same screen point, and two more frames follow the release.
            var camera = Camera.main ?? throw new InvalidOperationException("There is no main camera in this scene.");
            Input.SetMousePosition(camera.WorldToScreenPoint(worldPoint));
            Program.RunFrames(1);
            Input.SetMouseButton(0, true);
            Program.RunFrames(1);
            Input.SetMouseButton(0, false);
            Program.RunFrames(2);
        }

        // Finds the active object whose name or path ends with the given name or path; NAME#N takes the N-th of
        // several that share a name.
        private static T Find<T>(string name) where T : Component
        {
            // Only a # after the first character counts: 'Hide#2' takes the second match, 'Hide#0'
            // is a plain lookup of Hide, and '#2' is looked up as that literal name.
            var hash = name.LastIndexOf('#');
            var index = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0;
            if (hash > 0) name = name.Substring(0, hash);
            var found = Active<T>().Where(c => c.name == name || Path(c.transform) == name || Path(c.transform).EndsWith("/" + name)).ToList();
            if (found.Count == 0) throw new ArgumentException($"No active {typeof(T).Name} '{name}'.");
            // The index counts from 1 in the order Active yields the objects.
            if (index > 0) return found.Count >= index ? found[index - 1] : throw new ArgumentException($"'{name}' names only {found.Count} objects.");
            // Without an index, more than one match is an error that lists every matching path.
            if (found.Count > 1) throw new ArgumentException($"'{name}' names {found.Count} objects (take one with {name}#N): " + string.Join(", ", found.Select(f => Path(f.transform))));
            return found[0];
        }

        /// <summary>
        /// Only components whose GameObject is active in the hierarchy count, so anything under a
        /// hidden parent is never found.
        /// </summary>
        private static IEnumerable<T> Active<T>() where T : Component =>
            Object.AllLive.OfType<T>().Where(c => c.gameObject.activeInHierarchy);

        /// <summary>
        /// Builds the path from the root down by recursion, for example Canvas/Details/Hide.
        /// </summary>
        private static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
