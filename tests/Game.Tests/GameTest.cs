using System;
using System.IO;
using Examples;
using Framework.Tools;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.Purchasing;
using WordTown.Manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: its own save folder, the scene started as the program starts it, and the
    /// game's log captured. A test fails when the engine caught an exception from the game.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        protected PlayerHost Host;
        private readonly TextWriter oldOut = Console.Out;

        protected GameTest()
        {
            Console.SetOut(Output);
            foreach (var type in new[] { typeof(Singleton<DailyGiftsRecord>), typeof(Singleton<LevelSuccessInterstitial>),
                typeof(Singleton<EventDispatcher<int>>), typeof(Singleton<IAPManger>) })
            {
                type.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
        }

        /// <summary>
        /// Creates the scene's root scripts in this test's save folder and runs a few frames.
        /// </summary>
        protected void Start(params string[] InScripts)
        {
            Host = new PlayerHost(SaveDir, InScripts);
            Run("wait 0.5");
        }

        /// <summary>
        /// Runs player commands, as typed on the program's input.
        /// </summary>
        protected void Run(params string[] InCommands)
        {
            foreach (var command in InCommands)
            {
                Host.Execute(command);
            }
        }

        protected static GameObject Find(string InPath)
        {
            var found = EngineHost.Find(InPath);
            Assert.True(null != found, "no object " + InPath);
            return found;
        }

        protected static T Get<T>(string InPath) where T : Component
        {
            return Find(InPath).GetComponent<T>();
        }

        protected string Log => Output.ToString();

        public virtual void Dispose()
        {
            EngineHost.Reset();
            UnityPurchasing.CloseStoreForTest();
            if (null != DataManager.Instance.LocalSQLite3Operate)
            {
                DataManager.Instance.CloseDb();
            }
            Console.SetOut(oldOut);
            if (Directory.Exists(SaveDir))
            {
                Directory.Delete(SaveDir, true);
            }
            Assert.DoesNotContain("[Exception]", Log);
        }
    }
}
