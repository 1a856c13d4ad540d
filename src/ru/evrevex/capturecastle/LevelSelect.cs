/*
 * Drives the level list, with two pages that each map to a bundle. Entry resets to page 1 and asks
 * the view for the selector; the view's reply unlocks buttons and, when a bundle above 0 was
 * passed, turns one page forward. Picking a level either starts "game" at difficulty 1 or, once
 * the page's bundle has enough stars, asks the view for a difficulty and starts the game from the
 * "end_diff_selected" reply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    public class LevelSelect : CaptureCastleUnityLogicAdvanced
    {
        int pages = 2;
        int currentPage = 1;
        /// <summary>
        /// The level picked by the last level button, zero-based, kept until the difficulty reply
        /// arrives.
        /// </summary>
        int level;

        /// <summary>
        /// Stays -1 unless OnEnter got exactly one argument; only a value above 0 moves the list
        /// off page 1.
        /// </summary>
        int bundle = -1;

        public LevelSelect()
        {
        }

        /// <summary>
        /// При входе в логику
        /// </summary>
        /// <param name="args"></param>
        public override void OnEnter(params object[] args)
        {
            Debug.LogError(Controller.LevelIdx);
            pages = 2;
            currentPage = 1;
            bundle = -1;
            if (args.Length == 1) bundle = (int)args[0];
            ParentAdvanced.DoGlobalEvent(this, "on_create_level_selector");
        }

        /// <summary>
        /// при нажатии на кнпоку
        /// </summary>
        /// <param name="args"></param>
        public override void Btn(params object[] args)
        {
            Debug.Log(args[0]);
            switch ((string)args[0])
            {
                case "btn_BackBtn":
                    if (currentPage == 1)
                    {
                        ParentAdvanced.SetActiveLogic("init", new object[0]);
                    }
                    else
                    {
                        currentPage--;
                        ParentAdvanced.DoGlobalEvent(this, "on_page_back", new object[] { currentPage });
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", new string[] { "FwdBtn" });
                    }
                    break;
                case "btn_FwdBtn":
                    currentPage++;
                    ParentAdvanced.DoGlobalEvent(this, "on_page_forwrd", new object[] { currentPage });
                    if (currentPage == pages)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "FwdBtn" });
                    }
                    break;
                default: // levels

                    // Button names carry the 1-based level number, so "Level14" gives level 13.
                    // The page decides the bundle, and that bundle's star total decides whether a
                    // difficulty is asked for.
                    level = int.Parse(Regex.Match((string)args[0], @"\d+").Value) - 1;
                    int pointsSum = Controller.DiffLevelGet(currentPage - 1).Sum();
                    // A total of 12–23 asks the view for a difficulty with 2, and 24 or more asks
                    // with 3; below 12 the level starts at once at difficulty 1.
                    if (pointsSum >=12 && pointsSum < 24)
                    {

                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
                        ParentAdvanced.DoGlobalEvent(this, "on_diff_select", new object[] { 2 });

                    }
                    else if (pointsSum >=24 )
                    {

                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
                        ParentAdvanced.DoGlobalEvent(this, "on_diff_select", new object[] { 3 });

                    }
                    else 
                    {

                        ParentAdvanced.SetActiveLogic("game", new object[] { level, 1, currentPage-1 });
                    }
                    break;
            }
        }

        public override void End(params object[] args)
        {
            object[] callee_ret = args[1] as object[];

            switch ((string)args[0])
            {
                case "end_levelselector_init":
                    InitSelector();
                    // Replays a Forward press so that the page, its events and the FwdBtn state
                    // match the bundle the player came from.
                    if (bundle > 0) Btn(new object[] { "btn_FwdBtn" });
                    break;
                case "end_diff_selected":
                    // Uses the level stored when the button was pressed and the chosen difficulty
                    // from callee_ret[0].
                    ParentAdvanced.SetActiveLogic("game", new object[] { level, (int)callee_ret[0], currentPage-1 });
                    break;
            }
        }

        /// <summary>
        /// Enables buttons Level1 through LevelN for the N unlocked levels. It also passes the view
        /// N plus every bundle's star values, flattened page by page; e.g. two bundles of 12 give
        /// 24 values, with bundle 1 starting at index 12.
        /// </summary>
        private void InitSelector()
        {
            ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
            string[] btnsList = new string[Controller.LevelIdx];
            for (int i = 0; i < Controller.LevelIdx; i++)
                btnsList[i] = "Level" + (i + 1);

            List<int> difficultyLvls = new List<int>( pages*12 );
            for ( int i = 0 ; i < pages ; i++ )
            {
                int[] curlist = Controller.DiffLevelGet( i );
                for (int j = 0; j < curlist.Length ; j++)
                {
                    difficultyLvls.Add( curlist[j] );
                }
            }

            ParentAdvanced.DoGlobalEvent( this , "on_levels_unlock" , new object[]{ Controller.LevelIdx , difficultyLvls.ToArray() } );
            ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", btnsList );

            ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", new string[] { "BackBtn" });

            // An empty user name makes the view show its name prompt.
            if (Controller.UserName.Length == 0)
            {
                ParentAdvanced.DoGlobalEvent( this , "on_show_name_not_set" );
            }
        }

        public override void OnUpdate(params object[] args)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ParentAdvanced.SetActiveLogic("init", new object[0]);
            }
        }
    }
}
