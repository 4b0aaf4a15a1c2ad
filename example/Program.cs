// The host: does Unity's part for the scripts. It builds the game scene, then reads commands, one a
// line, and shows the labels and the popup after each:
//   set <Type>.<field> <json>            sets a static field of the game, as the server's answers do
//   <Component>.<Method> [json array]    calls a public method of a scene component
//   wait <seconds>                       runs that many seconds of frames
// The scene starts (Start runs) at the first command that is not set.
using Assets.scripts.Games;
using Assets.scripts.Timer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Color is a record struct, so lookups match by value: a label coloured with
        /// GameScene.Orange finds "orange".
        /// </summary>
        static readonly Dictionary<Color, string> ColourNames = new Dictionary<Color, string>
        {
            [GameScene.Red] = "red",
            [GameScene.Green] = "green",
            [GameScene.Orange] = "orange"
        };

        public static void Main()
        {
            GameScene scene = new GameScene();
            // Only these components can be called by name. An unknown name throws
            // KeyNotFoundException, which Main reports as an error.
            Dictionary<string, object> components = new Dictionary<string, object>
            {
                ["GameEventHandler"] = scene.GameEventHandler,
                ["HealthBar"] = scene.HealthBar,
                ["PrintHandler"] = scene.PrintHandler
            };
            // Every public event of the hub is an Action, so one logging handler fits each of
            // them; the handler prints the event's name whenever the hub raises it.
            foreach (EventInfo phase in typeof(GameEventHandler).GetEvents())
                phase.AddEventHandler(scene.GameEventHandler, (Action)(() => Console.WriteLine("[event] " + phase.Name)));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "")
                    continue;
                try
                {
                    Run(line.Trim(), components);
                }
                catch (Exception e)
                {
                    // Reflection wraps an exception thrown inside the called method in a
                    // TargetInvocationException, so its inner exception carries the real message.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                // The labels are shown after every command, including failed ones.
                Show(scene);
            }
        }

        static void Run(string command, Dictionary<string, object> components)
        {
            // Splitting into at most two parts keeps the JSON argument whole even when it contains
            // spaces.
            string[] words = command.Split(' ', 2);
            if (words[0] == "set")
            {
                string[] target = words[1].Split(' ', 2);
                int dot = target[0].LastIndexOf('.');
                // The type name is everything before the last dot, so namespaces stay in it:
                // "Static.Static_SettingsVariable.LastBetBeforeDrawTime" gives that type and the
                // field LastBetBeforeDrawTime. The type must be in the game's assembly, or GetType
                // throws.
                FieldInfo field = typeof(GameEventHandler).Assembly.GetType(target[0].Substring(0, dot), true).GetField(target[0].Substring(dot + 1));
                // The static field gets the JSON converted to the field's own type, so "10"
                // becomes an int.
                field.SetValue(null, JsonConvert.DeserializeObject(target[1], field.FieldType));
                return;
            }
            // Set commands run before this point, so the server's values are in place when Start
            // first runs. Later calls start only components that have not started yet.
            FrameLoop.Start();
            if (words[0] == "wait")
            {
                // The invariant culture makes "0.5" parse the same way in every locale.
                FrameLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            }
            string[] call = words[0].Split('.');
            object component = components[call[0]];
            MethodInfo method = component.GetType().GetMethod(call[1]);
            JArray args = words.Length > 1 ? JArray.Parse(words[1]) : new JArray();
            // Each parameter takes the array element at its position, converted by Json.NET to the
            // parameter's type. Extra elements are ignored and a missing one throws. For example,
            // "PrintHandler.SavePrinterAddress ["00:11:22:33:44:55", "HOP-E200"]" passes both
            // strings.
            object result = method.Invoke(component, method.GetParameters().Select((parameter, i) => args[i].ToObject(parameter.ParameterType)).ToArray());
            if (method.ReturnType != typeof(void))
                Console.WriteLine(JsonConvert.SerializeObject(result));
        }

        static void Show(GameScene scene)
        {
            HealthBar bar = scene.HealthBar;
            Console.WriteLine("  draw " + bar.txtDrawTime.text + " | clock " + bar.txtCurrentTime.text +
                " | left " + bar.txtTimeLeft.text + " (" + (bar.txtTimeLeft.enabled ? "shown" : "hidden") + ", " + ColourNames.GetValueOrDefault(bar.txtTimeLeft.color, "no colour") + ")" +
                " | game " + bar.txtGameId.text + " | retailer " + bar.txtRetailerName.text +
                " | balance " + bar.txtRetailerBalance.text + " | " + bar.txtVersionInfo.text);
            if (scene.Popup.txtMessage.enabled)
                Console.WriteLine("  popup (" + ColourNames[scene.Popup.txtMessage.color] + "): " + scene.Popup.txtMessage.text);
        }
    }
}
