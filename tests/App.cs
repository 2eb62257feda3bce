using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// One run of the player on its own copy of the app (a fresh load context, so no static state
    /// is shared between tests) and its own data folder.
    /// </summary>
    public sealed class App
    {
        static readonly string[] own = { "Player", "InterfaceClass", "Algorithm", "UnityEngine", "DOTween", "Umeng", "Billing" };
        /// <summary>Buys the paid features through the main scene's settings menu.</summary>
        public static readonly string[] Buy = { "click Canvas/LogoContainer/MoreBtn", "click Canvas/SettingsContainer/ScrollRect/Content/2" };
        /// <summary>Saves the calculator screen as a favourite and returns to the main scene.</summary>
        public static readonly string[] Save = { "click Canvas/LogoContainer/FileBtn", "click Canvas/FileContainer/Content/SaveBtn", "click Canvas/LogoContainer/ReturnBtn" };
        /// <summary>Opens the newest favourite from the main scene.</summary>
        public static readonly string[] OpenNewest = { "click Canvas/LogoContainer/OpenBtn", "click Canvas/ProductsContainer/ScrollRect/Content/0" };
        readonly Context context = new Context();

        /// <summary>The Nth row of the main scene's menu or table.</summary>
        public static string Menu(int n) { return "click Canvas/ItemParent/ScrollRect/Content/" + n; }

        /// <summary>The Nth item of a calculator screen.</summary>
        public static string Item(int n) { return "Canvas/MainContainer/ScrollRect/Content/" + n; }

        public static string Type(int item, string text) { return "type " + Item(item) + "/Input " + text; }

        /// <summary>The Nth row of the settings panel.</summary>
        public static string Setting(int n) { return "Canvas/SettingsContainer/ScrollRect/Content/" + n; }
        public readonly string dataPath;

        public App(string dataPath = null)
        {
            this.dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "steel-tests", Guid.NewGuid().ToString("N"), "data");
        }

        /// <summary>The billing stand-in answers paid from now on: only a test's own call does this.</summary>
        public App Paid()
        {
            context.LoadFromAssemblyName(new AssemblyName("Billing")).GetType("Billing.Store").GetMethod("AnswerPaidForTest").Invoke(null, null);
            return this;
        }

        /// <summary>Commands and arrays of commands, one list.</summary>
        public static string[] Steps(params object[] parts)
        {
            return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
        }

        /// <summary>Starts the player, gives it the commands one a line and returns what it printed.</summary>
        public string Run(params string[] commands)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            Type runner = context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Player.CommandRunner");
            StringWriter output = new StringWriter();
            object instance = Activator.CreateInstance(runner, new StringReader(string.Join("\n", commands)), output);
            runner.GetMethod("Run").Invoke(instance, null);
            return output.ToString();
        }

        /// <summary>The saved favourites in the data folder.</summary>
        public string[] SavedFiles()
        {
            return Directory.Exists(dataPath) ? Directory.GetFiles(dataPath) : new string[0];
        }

        sealed class Context : AssemblyLoadContext
        {
            public Context() : base(isCollectible: true) { }

            protected override Assembly Load(AssemblyName name)
            {
                return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }
    }
}
