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
        readonly Context context = new Context();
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
