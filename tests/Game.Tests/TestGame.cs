using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts each test on a fresh game: the engine and the Parse store are reset, the game's static
    /// fields get back the values they had when the tests began, and the game's files go to a new
    /// temporary folder.
    /// </summary>
    public static class TestGame
    {
        static readonly List<(FieldInfo field, object value)> initialStatics = Snapshot();

        static List<(FieldInfo, object)> Snapshot()
        {
            var fields = new List<(FieldInfo, object)>();
            foreach (var type in typeof(GamePlayer).Assembly.GetTypes().Where(t => t.Namespace == null && !t.IsGenericTypeDefinition))
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        fields.Add((field, field.GetValue(null)));
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// A fresh game with a new data folder, or the given one of an earlier run; loads the scene when
        /// one is given. Returns the folder.
        /// </summary>
        public static string Start(string scene = "Init", float seconds = 1f, string folder = null)
        {
            EngineLoop.Reset();
            Parse.ParseStore.Reset();
            Soomla.Store.StoreEvents.OnMarketPurchase = delegate { };
            Soomla.Store.StoreEvents.OnMarketPurchaseCancelled = delegate { };
            foreach (var (field, value) in initialStatics)
            {
                field.SetValue(null, value);
            }
            folder ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
            Global.PersistentDataPath = folder;
            if (scene != null)
            {
                EngineLoop.Start(scene);
                EngineLoop.RunSeconds(seconds);
            }
            return folder;
        }

        /// <summary>
        /// Clicks an active object by name, failing the test if nothing of that name takes clicks.
        /// </summary>
        public static void Click(string name, float seconds = 0.2f)
        {
            Assert.True(UIHost.Click(name), "no such button: " + name);
            EngineLoop.RunSeconds(seconds);
        }

        public static string Current
        {
            get { return SceneManager.CurrentScene.SceneName; }
        }
    }
}
