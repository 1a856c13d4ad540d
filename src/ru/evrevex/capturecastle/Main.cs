using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// The start: the object of the scene that creates the controller, registers every logic, runs
    /// the active one each frame and joins the logics to the screens. Each global event goes to the
    /// screen it creates or to the screen shown; each answer of a screen goes back to the active
    /// logic, as End, or as Btn for a click.
    /// </summary>
    public class Main : MonoBehaviour
    {
        // Префабы экранов
        public GameObject mainMenu;
        public GameObject levelSelector;
        public GameObject help;
        public GameObject leaderboard;
        public GameObject achievements;
        public GameObject credits;
        public GameObject levelLoader;

        private CaptureCastleController controller;
        private GameObject screen;
        private Dictionary<string, GameObject> screens;

        // События, которые LevelLoader принимает своими методами
        private static readonly Dictionary<string, string> loaderMethods = new Dictionary<string, string>
        {
            { "on_load_level", "LoadLevel" },
            { "on_score_update", "UpdateScore" },
            { "on_pause", "Pause" },
            { "on_message", "ShowMessage" },
            { "on_message_win", "ShowMessageWin" },
            { "on_check_end_level", "CheckEndLevel" },
            { "on_show_achie_msg", "ShowAchiev" },
        };

        // Результаты LevelLoader и их имена для логик
        private static readonly Dictionary<string, string> loaderResults = new Dictionary<string, string>
        {
            { "EventLevelLoaderCreated", "end_levelloader_created" },
            { "EventLevelCreated", "end_level_created" },
            { "EventBuildingCaptured", "end_building_captured" },
            { "EventEndLevel", "end_level" },
            { "EventAchieEarned", "end_achie_earned" },
            { "EventBuildingUpgraded", "end_building_upgraded" },
        };

        public CaptureCastleController Controller
        {
            get { return controller; }
        }

        void Start()
        {
            screens = new Dictionary<string, GameObject>
            {
                { "on_create_main_menu", mainMenu },
                { "on_create_level_selector", levelSelector },
                { "on_create_help", help },
                { "on_create_leaderboard", leaderboard },
                { "on_create_achievements", achievements },
                { "on_create_credits", credits },
                { "on_create_level_loader", levelLoader },
            };

            AdsOffComponent.IsAdEnabled = true;
            controller = new CaptureCastleController();
            controller.Add("start", new Start());
            controller.Add("sync", new Sync());
            controller.Add("init", new Init());
            controller.Add("mainmenu", new MainMenu());
            controller.Add("levelselect", new LevelSelect());
            controller.Add("game", new Game());
            controller.Add("help", new Help());
            controller.Add("leaderboard", new Leaderboard());
            controller.Add("achievements", new InfoScreen("on_create_achievements"));
            controller.Add("credits", new InfoScreen("on_create_credits"));
            controller.OnGlobalEvent += HandleOnGlobalEvent;
            controller.SetActiveLogic("init", new object[0]);
        }

        void Update()
        {
            controller.UnityActive.OnUpdate();
        }

        private void HandleOnGlobalEvent(object sender, LogicEventArgs args)
        {
            Debug.Log(DemoDebug.ToStringEvent(args));

            GameObject prefab;
            if (screens.TryGetValue(args.EventName, out prefab))
            {
                ShowScreen(prefab);
            }
            if (!screen)
                return;

            string method;
            if (loaderMethods.TryGetValue(args.EventName, out method))
            {
                screen.BroadcastMessage(method, args.Args);
                return;
            }
            foreach (var component in screen.GetComponentsInChildren<GameComponentBase>())
            {
                component.Do(args);
            }
        }

        // Новый экран из префаба заменяет прежний
        private void ShowScreen(GameObject prefab)
        {
            if (screen)
            {
                DestroyImmediate(screen);
            }
            screen = Instantiate(prefab) as GameObject;
            screen.name = prefab.name;
            foreach (var component in screen.GetComponentsInChildren<GameComponentBase>(true))
            {
                component.OnResult += HandleOnResult;
            }
        }

        private void HandleOnResult(object sender, LogicEventArgs args)
        {
            string name;
            if (!loaderResults.TryGetValue(args.EventName, out name))
            {
                name = args.EventName;
            }
            if (name.StartsWith("btn_"))
            {
                controller.UnityActive.Btn(name);
            }
            else
            {
                controller.UnityActive.End(name, args.Args);
            }
        }
    }
}
