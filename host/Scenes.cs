// The host's scenes: Unity's scene files are not here, so each scene that the code loads is built as
// GameObjects with the game's components. Only the values a job needs are set; the engine stand-in fills
// the other inspector references with blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        /// <summary>Build order: SettingSceneScrip loads index 1.</summary>
        public static readonly string[] Order = { "SettingScene", "splash", "LoginScene", "MainScene", "GameScene" };

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "SettingScene", SettingScene },
            { "splash", Splash },
            { "LoginScene", () => { } },
            { "MainScene", MainScene },
            { "GameScene", GameScene.Build },
            { "TestSpawn", () => new GameObject("TestSpawn").AddComponent<TestSpawn>() },
        };

        public static void Build(string name)
        {
            if (builders.TryGetValue(name, out Action build)) build();
            else Console.WriteLine("[Host] no scene named " + name + ": it is empty");
        }

        static void SettingScene()
        {
            var setting = new GameObject("SettingScene");
            setting.AddComponent<SettingSceneScrip>();
            setting.AddComponent<SetResolution>();
        }

        static void Splash()
        {
            var fade = new GameObject("FadeColor").AddComponent<Image>();
            fade.color = Color.black;
            new GameObject("Splash").AddComponent<SplashControl>().fadeColorObject = fade;
        }

        static void MainScene()
        {
            new GameObject("MainSetRes").AddComponent<MainSetResScrip>();
        }
    }
}
