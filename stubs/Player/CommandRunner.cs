// The player's command runner: reads one command a line and drives the app through the engine
// stand-in as a user would. Tests use it exactly as the player does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class CommandRunner
    {
        const float FrameTime = 1f / 30f;
        readonly TextReader input;
        readonly TextWriter output;

        public CommandRunner(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        /// <summary>Starts the app on MainScene, then carries out each command until the input ends or the app quits.</summary>
        public void Run()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.urlOpened = url => output.WriteLine("open " + url);
            Debug.logged = message =>
            {
                output.WriteLine("exception: " + message.Split('\n')[0]);
                Console.Error.WriteLine(message);
            };
            Engine.Start("MainScene", typeof(InterfaceClass.SettingParas).Assembly);
            RunFrames(1f);
            string line;
            while (!Engine.quitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                float seconds = 1f;
                try
                {
                    seconds = Execute(line);
                }
                catch (Exception e)
                {
                    output.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
                    Console.Error.WriteLine(e);
                }
                RunFrames(seconds);
            }
            if (Engine.quitRequested) output.WriteLine("quit");
        }

        void RunFrames(float seconds)
        {
            for (float t = 0; t < seconds && !Engine.quitRequested; t += FrameTime) Engine.RunFrame(FrameTime);
        }

        /// <summary>Carries out one command; returns the engine time to run after it.</summary>
        float Execute(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string command = parts[0];
            switch (command)
            {
                case "show":
                    Show();
                    return 1f;
                case "wait":
                    float seconds;
                    if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        return Error("usage: wait SECONDS");
                    return seconds;
                case "key":
                    if (parts.Length < 2 || parts[1] != "Escape") return Error("usage: key Escape");
                    Engine.PressKey(KeyCode.Escape);
                    return 1f;
                case "click":
                case "type":
                case "pick":
                case "toggle":
                    break;
                default:
                    return Error("unknown command: " + command);
            }
            if (parts.Length < 2) return Error("usage: " + command + " PATH" + (command == "click" ? "" : " VALUE"));
            GameObject target = Resolve(parts[1]);
            if (target == null) return Error("no object at " + parts[1]);
            if (!target.activeInHierarchy) return Error(parts[1] + " is not shown");
            string value = parts.Length > 2 ? parts[2] : null;
            switch (command)
            {
                case "click":
                    Button button = Find<Button>(target);
                    if (button == null) return Error("no button at " + parts[1]);
                    button.Press();
                    break;
                case "type":
                    InputField field = Find<InputField>(target);
                    if (field == null) return Error("no input field at " + parts[1]);
                    field.Type(value ?? string.Empty);
                    break;
                case "pick":
                    Dropdown dropdown = Find<Dropdown>(target);
                    int index;
                    if (dropdown == null) return Error("no dropdown at " + parts[1]);
                    if (value == null || !int.TryParse(value, out index) || index < 0 || index >= dropdown.options.Count)
                        return Error("no option " + value + " at " + parts[1]);
                    dropdown.value = index;
                    break;
                case "toggle":
                    Toggle toggle = Find<Toggle>(target);
                    if (toggle == null) return Error("no toggle at " + parts[1]);
                    if (value != "on" && value != "off") return Error("usage: toggle PATH on|off");
                    toggle.isOn = value == "on";
                    break;
            }
            return 1f;
        }

        float Error(string message)
        {
            output.WriteLine("error: " + message);
            return 0f;
        }

        /// <summary>The component on the object itself, else on an active child.</summary>
        static T Find<T>(GameObject go) where T : Component
        {
            return go.GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>Names from the root down, separated by '/'; a number is a child's index.</summary>
        static GameObject Resolve(string path)
        {
            string[] steps = path.Split('/');
            GameObject current = Engine.sceneRoots.FirstOrDefault(r => r.name == steps[0]);
            for (int i = 1; current != null && i < steps.Length; i++)
            {
                Transform t = current.transform;
                int index;
                if (int.TryParse(steps[i], out index))
                    current = index >= 0 && index < t.childCount ? t.GetChild(index).gameObject : null;
                else
                    current = Enumerable.Range(0, t.childCount).Select(t.GetChild).Select(c => c.gameObject)
                        .OrderBy(c => c.activeInHierarchy ? 0 : 1).FirstOrDefault(c => c.name == steps[i]);
            }
            return current;
        }

        /// <summary>Each active object under Canvas with a Text, InputField, Dropdown or Toggle: its path and what it shows.</summary>
        void Show()
        {
            foreach (GameObject root in Engine.sceneRoots.Where(r => r.name == "Canvas" && r.activeInHierarchy))
                Show(root, root.name);
        }

        void Show(GameObject go, string path)
        {
            string shown = Shown(go);
            if (shown != null) output.WriteLine(path + ": " + shown.Replace("\n", "\\n"));
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject child = t.GetChild(i).gameObject;
                if (!child.activeInHierarchy) continue;
                int sameName = Enumerable.Range(0, t.childCount).Count(j => t.GetChild(j).gameObject.name == child.name);
                Show(child, path + "/" + (sameName > 1 || child.name.Length == 0 ? i.ToString() : child.name));
            }
        }

        static string Shown(GameObject go)
        {
            Transform parent = go.transform.parent;
            InputField field = Own<InputField>(go);
            if (field != null) return "[" + field.text + "]";
            Dropdown dropdown = Own<Dropdown>(go);
            if (dropdown != null)
            {
                StringBuilder options = new StringBuilder();
                for (int i = 0; i < dropdown.options.Count; i++) options.Append(i == 0 ? "" : " | ").Append(i).Append(' ').Append(dropdown.options[i].text);
                return "<" + dropdown.captionText.text + "> (" + options + ")";
            }
            Toggle toggle = Own<Toggle>(go);
            if (toggle != null) return toggle.isOn ? "(on)" : "(off)";
            Text text = Own<Text>(go);
            bool partOfControl = parent != null && (Own<InputField>(parent.gameObject) != null || Own<Dropdown>(parent.gameObject) != null);
            if (text == null || partOfControl) return null;
            return text.color.r > 0.9f && text.color.g < 0.1f && text.color.b < 0.1f ? "(red) " + text.text : text.text;
        }

        /// <summary>The object's own component, without making one up.</summary>
        static T Own<T>(GameObject go) where T : Component
        {
            return go.GetComponentsInChildren<T>().FirstOrDefault(c => c.gameObject == go);
        }
    }
}
