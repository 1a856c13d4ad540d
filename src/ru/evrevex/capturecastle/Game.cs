/*
 * Runs one level of the castle-capture game. OnEnter reads the level index, difficulty and bundle,
 * then asks the view to build a level loader. End receives the view's replies and tracks building
 * counts and score as captures arrive. OnUpdate drives the one-second delay before EndLevel, the
 * hourglass countdown and the Escape pause. When a side runs out of buildings, the view is asked
 * to confirm the end, and its reply arms endLevel. EndLevel then stores stars, achievements,
 * unlock progress and best score, while leaving for the level list goes through ShowInterstitial.
 */
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.resources;
using ru.evrevex.utils;
using UnityEngine;


namespace ru.evrevex.capturecastle
{
    public class Game : CaptureCastleUnityLogicAdvanced
    {
        /// <summary>
        /// Seeded from "end_level_created" and then moved up and down by BuildingCaptured; a zero
        /// for either side is what starts the end-of-level check.
        /// </summary>
        private int playerBuildings;        // количество одаленных зданий у играющего
        private int enemyBuildings;        // количество одаленных зданий у врага
        private int playerTroops;           // количество юнитов у играющего
        private int enemyTroops;           // количество юнитов у врага
        private int level;                  // текущий уровень
        /// <summary>
        /// The difficulty being played, used as the score multiplier and as the ceiling for this
        /// level's stored star value.
        /// </summary>
        private int difficult;              // уровень сложности
        private bool isPause;                // пауза в игре
        private bool isLevelEnded;           // уровень завершён
        /// <summary>
        /// True only while the hourglass achievement is in play: set on level index 11 while that
        /// achievement is unearned, cleared when hglsTimer runs out, and checked on a win.
        /// </summary>
        private bool isHgls;                 // включен таймер песоных часов
        /// <summary>
        /// The neutral count reported by the most recent capture; EndLevel grants the NbdsPrpty
        /// achievement when it is above zero.
        /// </summary>
        private int neutralBuildings;       // количество нейтральных зданий
        private int levelScore;             // очки за текущий уровень
        /// <summary>
        /// Zero-based level index across all bundles.
        /// </summary>
        private int levelIdx;
        /// <summary>
        /// Index of this bundle's first level, 12 * bundle, so levelIdx - lidxMod indexes the
        /// bundle's difficulty array; e.g. bundle 1 and levelIdx 15 give slot 3.
        /// </summary>
        private int lidxMod;
        private bool interstitialPressed;   // нажата кнопка для показа межстраничной рекламы
        private bool interstitialShowing;    // отображается межстранчиная реклама
        /// <summary>
        /// Set by "end_level" and consumed by OnUpdate once endLevelTimer expires; isPlayerWin
        /// carries the outcome alongside it.
        /// </summary>
        private bool endLevel;    //       закончился уровень
        private bool isPlayerWin;
        /// <summary>
        /// Counts down only while unpaused and isHgls is set, so the hourglass achievement needs a
        /// win within 180 unpaused seconds.
        /// </summary>
        private float hglsTimer = 180f;      // таймер песочных часов
        /// <summary>
        /// The delay between the end being confirmed and EndLevel running; it stops while paused.
        /// </summary>
        private float endLevelTimer = 1f;    // таймер перехода
        /// <summary>
        /// This bundle's per-level star values from Controller.DiffLevelGet; EndLevel raises one
        /// entry and writes the array back.
        /// </summary>
        private int[] difficultyLevel;        // сложности по уровням

        /// <summary>
        /// Passed back to "levelselect" so the list reopens on this bundle's page.
        /// </summary>
        int bundle;                                  // текущий набор уровней

        /// <summary>
        /// Set by the ad failure callback and cleared by each new interstitial request; while it is
        /// set, ShowInterstitial goes straight to the level list.
        /// </summary>
        bool failedReceiveInterstitial;
        /// <summary>
        /// Set when the SDK reports a loaded interstitial; ShowInterstitial requires it together
        /// with isInterstitalReady.
        /// </summary>
        bool rdyInterstitial;

        public Game()
        {
        }

        /// <summary>
        /// Expects args as [levelIdx, difficulty, bundle]; btn_Restart re-enters here on this same
        /// instance, so these assignments are exactly what a restart resets.
        /// </summary>
        public override void OnEnter(params object[] args)
        {
            levelScore = 0;
            endLevelTimer = 1f;
            isPause = false;
            isHgls = false;
            hglsTimer = 180f;
            isLevelEnded = false;
            levelIdx = (int)args[0];
            difficult = (int)args[1];
            interstitialPressed = false;
            interstitialShowing = false;
            bundle = (int)args[2];
            lidxMod = 12 * bundle;
            // Loaded once per entry; EndLevel later modifies this array in place through a local
            // alias before saving it.
            difficultyLevel = Controller.DiffLevelGet( bundle );
            // The level itself is requested only after the view answers with
            // "end_levelloader_created".
            ParentAdvanced.DoGlobalEvent( this , "on_create_level_loader" );
        }

        public override void Btn(params object[] args)
        {
            switch ((string)args[0])
            {
                // Toggles pause unless the level has ended; each toggle opens or closes the pause
                // message and asks AdMediator for an interstitial.
                case "btn_PauseBtn":
                    if (isLevelEnded) break;
                    isPause = !isPause;
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    ParentAdvanced.DoGlobalEvent(this, "on_pause", new object[] { isPause });
                    ParentAdvanced.DoGlobalEvent(this, "on_message", new object[] { isPause, "Game paused", string.Empty, 0, 0 });
                    AdMediator.showInterstitial();
                    break;
                // Re-enters "game" with the same arguments; SetActiveLogic runs OnExit and then
                // OnEnter on this instance.
                case "btn_Restart":
                    ParentAdvanced.SetActiveLogic("game", new object[] { levelIdx, difficult, bundle });
                    break;
                case "btn_Resume":
                    isPause = false;
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", new string[] { "PauseBtn" });
                    ParentAdvanced.DoGlobalEvent(this, "on_pause", new object[] { isPause });
                    ParentAdvanced.DoGlobalEvent(this, "on_message", new object[] { isPause, string.Empty, string.Empty, 0, 0 });
                    break;
                // Both variants go through the ad step before returning to the level list.
                case "btn_Back2ListW":
                case "btn_Back2List":
                    ShowInterstitial();
                    break;
                case "btn_Back2MenuW":
                case "btn_Back2Menu":
                    ParentAdvanced.SetActiveLogic("init", new object[0]);
                    break;
                case "btn_Next":
                    // The next level's difficulty is capped by its stored star value, read from
                    // bundle (levelIdx + 1) / 12 at slot (levelIdx + 1) % 12, and a stored 0
                    // becomes 1; e.g. levelIdx 11 reads DiffLevelGet(1)[0].
                    int diff = System.Math.Min(difficult, Controller.DiffLevelGet((levelIdx + 1) / 12)[(levelIdx + 1) % 12]);
                    if (diff == 0) diff = 1;
                    // Next does nothing from index 23 on; the bundle sent is 0 when leaving
                    // indexes 0–10 and 1 from 11 on, which matches the next level's bundle
                    // (leaving 11 enters 12, the first level of bundle 1).
                    if (levelIdx < 23)
                        ParentAdvanced.SetActiveLogic("game", new object[] { levelIdx + 1, diff, (levelIdx < 11)?0:1 });
                    break;
            }
        }

        /// <summary>
        /// Starts loading an interstitial when ads are enabled and rebinds the three AdMob
        /// callbacks; removing each handler before adding it keeps one subscription per handler
        /// however many times this runs.
        /// </summary>
        void CallInterstitialAndroid()
        {
            if (!AdsOffComponent.IsAdEnabled) return;
            if (!interstitialPressed) interstitialPressed = true;
            // Cleared before the request so that a failure from an earlier level does not block
            // this one.
            failedReceiveInterstitial = false;
            AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
            AdMobAndroidManager.interstitialReceivedAdEvent -= HandleinterstitialReceivedAdEvent;
            AdMobAndroidManager.interstitialDismissingScreenEvent -= HandleinterstitialDismissingScreenEvent;
            AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= HandleinterstitialFailedToReceiveAdEvent;
            AdMobAndroidManager.interstitialReceivedAdEvent += HandleinterstitialReceivedAdEvent;
            AdMobAndroidManager.interstitialDismissingScreenEvent += HandleinterstitialDismissingScreenEvent;
            AdMobAndroidManager.interstitialFailedToReceiveAdEvent += HandleinterstitialFailedToReceiveAdEvent;
        }

        void HandleinterstitialFailedToReceiveAdEvent(string obj)
        {
            failedReceiveInterstitial = true;
        }

        /// <summary>
        /// For a displayed ad, the switch to the level list waits for this callback.
        /// </summary>
        void HandleinterstitialDismissingScreenEvent()
        {
            interstitialShowing = false;
            ParentAdvanced.SetActiveLogic("levelselect", new object[] { bundle });
        }

        void HandleinterstitialReceivedAdEvent()
        {
            rdyInterstitial = true;
        }

        /// <summary>
        /// Goes to "levelselect" at once if loading failed or no ad is ready; otherwise it disables
        /// the buttons, displays the ad and leaves the switch to the dismiss callback.
        /// </summary>
        protected void ShowInterstitial()
        {
            if (failedReceiveInterstitial)
            {
                ParentAdvanced.SetActiveLogic("levelselect", new object[] { bundle });
                return;
            }
            if (!interstitialPressed) interstitialPressed = true;
            ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
            // rdyInterstitial comes from the received callback and isInterstitalReady from the SDK
            // itself; if any check is false, the player goes straight on.
            if (AdMobAndroid.isInterstitalReady() && !failedReceiveInterstitial && AdsOffComponent.IsAdEnabled && rdyInterstitial)
            {
                AdMobAndroid.displayInterstital();
                interstitialShowing = true;
            }
            else
            {
                interstitialShowing = false;
                ParentAdvanced.SetActiveLogic("levelselect", new object[] { bundle });
            }
        }

        /// <summary>
        /// args[0] names the view's reply; args[1], when it is an object[], holds its results in
        /// callee_ret.
        /// </summary>
        public override void End(params object[] args)
        {
            object[] callee_ret = args[1] as object[];

            switch ((string)args[0])
            {
                // The loader exists, so the level is requested, the score display is reset, and
                // the interstitial for leaving this level is requested now.
                case "end_levelloader_created":
                    ParentAdvanced.DoGlobalEvent(this, "on_load_level", new object[] { levelIdx, difficult });
                    ParentAdvanced.DoGlobalEvent(this, "on_score_update", new object[] { levelScore });
                    CallInterstitialAndroid();
                    break;
                // Each upgrade is worth 10 points times difficulty.
                case "end_building_upgraded":
                    UpdateLevelScores(10);
                    break;
                case "end_level_created":

                    // callee_ret is [level, player buildings, enemy buildings]; the two counts
                    // seed the totals that BuildingCaptured later adjusts.
                    level = (int)callee_ret[0];
                    playerBuildings = (int)callee_ret[1];
                    enemyBuildings = (int)callee_ret[2];
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", new string[] { "PauseBtn" });
                    // The hourglass run arms only on level index 11 and only while that
                    // achievement is unearned.
                    if (!Achvmnts.Hrglss.Earned && levelIdx == 11)
                    {
                        isHgls = true;
                    }
 
                    break;
                case "end_building_captured":

                    // callee_ret is [new owner, old owner, is academy, neutral count]. Only one
                    // side is checked per capture, the player's first, and the view answers the
                    // check with "end_level".
                    BuildingCaptured((string)callee_ret[0], (string)callee_ret[1], (bool)callee_ret[2], (int)callee_ret[3]);                    
                    if (playerBuildings == 0)
                        ParentAdvanced.DoGlobalEvent(this, "on_check_end_level", Owner.Player);
                    else if (enemyBuildings == 0)
                        ParentAdvanced.DoGlobalEvent(this, "on_check_end_level", Owner.Enemy);
                    break;
                case "end_level":
                    // Re-reads the counts rather than relying on the side that was checked; if
                    // neither is zero any more, nothing is armed.
                    if ( playerBuildings == 0 ) 
                    {
                        endLevel = true;
                        isPlayerWin = false;
                    }
                    else if ( enemyBuildings == 0 ) 
                    {
                        endLevel = true;
                        isPlayerWin = true;
                    }
                    break;
                case "end_achie_earned":
                    // Achievement names come back from the view to be granted through the global
                    // event.
                    EarnAchie((string)callee_ret[0]);
                    break;
                case "end_show_achie_earned":
                    // An earned achievement returns as an Achiev whose name and description are
                    // shown.
                    Achiev achie = (Achiev)callee_ret[0];
                    ParentAdvanced.DoGlobalEvent(this, "on_show_achie_msg", new object[] { achie.Name, achie.Description } );
                    break;
                case "end_interstitial_not_loaded":
                case "end_interstitial_showed":

                    // Either reply ends the ad step and returns to this bundle's level list.
                    interstitialShowing = false;
                    ParentAdvanced.SetActiveLogic("levelselect", new object[] { bundle });
                    break;

            }
        }

        void EarnAchie(string achie)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_achvmnt_earn", new object[] { achie });
        }

        public override void OnUpdate(params object[] args)
        {
            // The end waits for endLevelTimer, which stops while paused; endLevel is cleared after
            // EndLevel so that it runs only once.
            if (endLevel && !isPause)
            {
                endLevelTimer -= Time.deltaTime;
                if (endLevelTimer <= 0)
                {
                    isLevelEnded = true;
                    EndLevel(isPlayerWin);
                    endLevel = false;
                }
            }

            if (!isPause && isHgls)
            {
                hglsTimer -= Time.deltaTime;

                // Once the hourglass timer reaches zero, isHgls drops and a later win no longer
                // grants the achievement.
                if (hglsTimer <= 0)
                {
                    isHgls = false;
                }
            }

            // Escape only opens the pause and never resumes; it is ignored after the level ends or
            // while an ad is on screen.
            if (Input.GetKeyDown(KeyCode.Escape) && !isLevelEnded && !interstitialShowing)
            {
                Debug.Log(endLevel);
                isPause = true;
                ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                ParentAdvanced.DoGlobalEvent(this, "on_pause", new object[] { isPause });
                ParentAdvanced.DoGlobalEvent(this, "on_message", new object[] { isPause, "Game paused", string.Empty, 0, 0 });
            }
        }
        /// <summary>
        /// Freezes play and shows the result screen. On a win (res true) it may raise this level's
        /// star value, grants achievements, advances the unlocked count, saves a better score and
        /// picks the final or the level-complete message. On a loss it shows the defeat message
        /// without scoring.
        /// </summary>
        private void EndLevel(bool res)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_pause", new object[] { true });
            ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "PauseBtn" });
            ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
            if (res)
            {
                // curLevels is the same array as difficultyLevel, so the increment below also
                // changes the field.
                int[] curLevels = difficultyLevel;
                Debug.Log(U.ToString(curLevels));
                // The net effect of the three branches is that the entry rises by one only while
                // the bundle total is below 36 and the entry is below the difficulty just played.
                // E.g. an entry of 1 after a win at difficulty 2 becomes 2, and a win at 1 leaves
                // it unchanged.
                if (curLevels.Sum() < 12 && curLevels[levelIdx-lidxMod] < difficult)
                    curLevels[levelIdx-lidxMod]++;
                else if (curLevels.Sum() >= 12 && curLevels.Sum() < 24 && curLevels[levelIdx - lidxMod] < difficult)
                    curLevels[levelIdx - lidxMod]++;
                else if (curLevels.Sum() >= 24  && curLevels.Sum() < 36 && curLevels[levelIdx - lidxMod] < difficult)
                    curLevels[levelIdx - lidxMod]++;
                Controller.DiffLevelSet( bundle , curLevels );

                // Totals of 12, 24 and 36 grant the three star achievements, each checked against
                // the total after this win.
                int listSum = curLevels.Sum();
                if (!Achvmnts.LnlyStar.Earned && listSum == 12) 
                {
                    EarnAchie( Achvmnts.LnlyStar.Name );
                }
                if (!Achvmnts.SweetCpl.Earned && listSum == 24)
                {
                    EarnAchie( Achvmnts.SweetCpl.Name );
                }
                if (!Achvmnts.TeamAllStrs.Earned && listSum == 36) 
                {
                    EarnAchie( Achvmnts.TeamAllStrs.Name );
                }
                // Still being set means the 180-second timer had not run out.
                if (isHgls) 
                {
                    EarnAchie( Achvmnts.Hrglss.Name );
                }
                if (!Achvmnts.NbdsPrpty.Earned && neutralBuildings > 0) 
                {
                    EarnAchie( Achvmnts.NbdsPrpty.Name );
                }

                // Controller.LevelIdx is the number of unlocked levels, since LevelSelect enables
                // Level1 through LevelN. It grows only when the level just won was the newest one,
                // up to CaptureCastleController.LEVELS; e.g. 5 unlocked and index 4 won gives 6.
                if (Controller.LevelIdx == levelIdx+1 && Controller.LevelIdx < CaptureCastleController.LEVELS)
                    Controller.LevelIdx++;
                // Only a better score for this level is stored and announced with the new total.
                if (Controller.GetScore(levelIdx) < levelScore)
                {
                    Controller.SetScore(levelIdx, levelScore);
                    ParentAdvanced.DoGlobalEvent( this , "on_save_score", new object[]{ Controller.SumScore } );
                }
                Debug.Log("level " + levelScore );
                Debug.Log("total " + Controller.SumScore );

                // A bundle total of exactly 12, 24 or 36 shows the final win screen with a rank
                // and disables Next and Restart; other wins disable Back2Menu and Restart instead.
                if (listSum == 12 || listSum == 24 || listSum == 36)
                {
                    string rank = GetRank(Controller.SumScore);
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "PauseBtn", "Resume", "Next", "Restart" });
                    ParentAdvanced.DoGlobalEvent(this, "on_message_win", new object[] { true, "Congratulations!", "win", Controller.SumScore, rank });
                }
                else
                {
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "PauseBtn", "Resume", "Back2Menu", "Restart" });
                    ParentAdvanced.DoGlobalEvent(this, "on_message", new object[] { true, "Level Complete!", "win", Controller.SumScore, levelScore });
                }
            }
            else
            {
                // A loss disables Next and Back2Menu and reports a level score of 0.
                ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "PauseBtn", "Resume", "Back2Menu", "Next" });
                ParentAdvanced.DoGlobalEvent(this, "on_message", new object[] { true, "YOU LOST!", "lose", Controller.SumScore, 0 });
            }
        }

        void TroopsKilled(string owner, int amount)
        {
        }


        /// <summary>
        /// Maps the total score to a title by half-open ranges: below 4100 is Squire and 7800 or
        /// more is King; e.g. 5000 falls in 4600–5099 and gives Viscount.
        /// </summary>
        private string GetRank( int sumScore )
        {
            string rank = "Squire!";
            if (sumScore >= 4100 && sumScore < 4600) rank = "Baron!";
            else if (sumScore >= 4600 && sumScore < 5100) rank = "Viscount!";
            else if (sumScore >= 5100 && sumScore < 5700) rank = "Count!";
            else if (sumScore >= 5700 && sumScore < 6100) rank = "Marquis!";
            else if (sumScore >= 6100 && sumScore < 6600) rank = "Duke!";
            else if (sumScore >= 6600 && sumScore < 7800) rank = "Prince!";
            else if (sumScore >= 7800) rank = "King!";
            return rank;
        }
        /// <summary>
        /// The new owner gains one building and the old owner loses one, and an owner other than
        /// Player or Enemy changes no count. For the player, a non-academy building scores +100
        /// times difficulty on gain and -110 times difficulty on loss; academies score nothing.
        /// </summary>
        private void BuildingCaptured(string newowner, string oldowner, bool isAcademy, int neutral)
        {
            // Overwritten on every capture, so EndLevel sees the count from the last one.
            neutralBuildings = neutral;
            switch (newowner)
            {
                case "Player":
                    playerBuildings++;
                    if (!isAcademy)
                        UpdateLevelScores(100);
                    break;

                case "Enemy":
                    enemyBuildings++;
                    break;

            }

            switch (oldowner)
            {
                case "Player":
                    playerBuildings--;
                    if (!isAcademy)
                        UpdateLevelScores(-110);
                    break;

                case "Enemy":
                    enemyBuildings--;
                    break;
            }
        }
        /// <summary>
        /// Scales the change by difficulty, then clamps the level score to 0..800*difficulty before
        /// updating the display. E.g. at difficulty 2 a capture adds 200 and the cap is 1600; a
        /// loss at 100 points drops the score to 0 rather than -120.
        /// </summary>
        private void UpdateLevelScores(int score)
        {
            levelScore += score * difficult;
            if (levelScore > 800 * difficult) levelScore = 800 * difficult;
            if (levelScore < 0) levelScore = 0;
            ParentAdvanced.DoGlobalEvent(this, "on_score_update", new object[] { levelScore });
        }
    }
}
