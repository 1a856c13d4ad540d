/*
 * Shows the top-scores screen. Entry builds it and hides the ad banner, the view's reply triggers
 * a request for the scores, and Back or Escape returns to "init", with the banner restored on
 * leaving.
 */
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    public class Leaderboard : CaptureCastleUnityLogicAdvanced
    {
        int upds = 10;

        int cntr;
        bool done;                  // init called

        public Leaderboard()
        {
        }

        /// <summary>
        /// При входе в логику
        /// </summary>
        /// <param name="args"></param>
        public override void OnEnter(params object[] args)
        {
            ParentAdvanced.DoGlobalEvent( this , "on_create_leaderboard" );

            // The banner is touched only while ads are enabled, the same check used in OnExit.
            if ( AdsOffComponent.IsAdEnabled )
            {
                AdMobAndroid.hideBanner( true );
            }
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
                    ParentAdvanced.SetActiveLogic("init", new object[0]);
                    break;
            }
        }

        public override void End(params object[] args)
        {
            switch ((string)args[0])
            {
                // Scores are requested only after the view confirms the screen exists.
                case "end_created_leaderboard":
                    ParentAdvanced.DoGlobalEvent(this, "on_get_tops");
                    break;
            }
        }

        public override void OnUpdate(params object[] args)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ParentAdvanced.SetActiveLogic("init", new object[0]);
            }
        }

        /// <summary>
        /// Runs when SetActiveLogic switches away, so the banner hidden on entry comes back on
        /// every exit path.
        /// </summary>
        public override void OnExit(params object[] args)
        {
            if (AdsOffComponent.IsAdEnabled)
            {
                AdMobAndroid.hideBanner(false);
            }
        }
    }
}
