/*
 * Handles the main menu and its shop overlay. shopWnd splits the buttons into two groups:
 * navigation works only while the shop is closed, and the ad-removal purchase and restore work
 * only while it is open. Buttons stay disabled from entry until the view sends "end_rdy". Purchase
 * results come back through End and re-enable the buttons, and a restore closes the shop through
 * the same path as btn_MainMenu.
 */
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    public class MainMenu : CaptureCastleUnityLogicAdvanced
    {
        /// <summary>
        /// True while the shop overlay is open; ShopBtn toggles it, and MainMenu, Escape or a
        /// restore close it.
        /// </summary>
        bool shopWnd;

        public MainMenu()
        {
        }

        /// <summary>
        /// При входе в логику
        /// </summary>
        /// <param name="args"></param>
        public override void OnEnter(params object[] args)
        {
            // Always starts with the shop closed and every button off until "end_rdy".
            shopWnd = false;
            ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
        }

        /// <summary>
        /// при нажатии на кнпоку
        /// </summary>
        /// <param name="args"></param>
        public override void Btn(params object[] args)
        {
            switch ((string)args[0])
            {
                case "btn_StartBtn":
                    
                    // Navigation is ignored while the shop is open.
                    if (shopWnd) return;
                    ParentAdvanced.SetActiveLogic( "levelselect", new object[0]);
                    break;
                case "btn_TopScoresBtn":

                    if (shopWnd) return;
                    ParentAdvanced.SetActiveLogic( "leaderboard", new object[0] );
                    break;
                case "btn_AchieBtn":
                    if (shopWnd) return;
                    ParentAdvanced.SetActiveLogic("achievements", new object[0]);
                    break;
                case "btn_HelpBtn":
                    if (shopWnd) return;
                    ParentAdvanced.SetActiveLogic("help", new object[0]);
                    break;
                case "btn_CreditBtn":
                    if (shopWnd) return;
                    ParentAdvanced.SetActiveLogic("credits", new object[0]);
                    break;
                case "btn_AdsOffBtn":
                    // Requires the shop open and ads still enabled; all buttons go off until the
                    // purchase result for item 0 arrives in End.
                    if (!shopWnd) return;
                    if (!AdsOffComponent.IsAdEnabled) return;
                    ParentAdvanced.DoGlobalEvent( this, "on_btn_disable" );
                    ParentAdvanced.DoGlobalEvent( this, "on_buy_items", new object[] { 0 } );
                    break;
                case "btn_ShopBtn":
                    
                    
                    // Opening leaves only the shop's four buttons enabled; closing re-enables
                    // everything except the shop-only ones. The fade sent is 0.5 in both
                    // directions.
                    shopWnd = !shopWnd;
                    ParentAdvanced.DoGlobalEvent(this, "on_show_shop", new object[] { shopWnd });

                    if (shopWnd)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable");
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_enable_only", new string[] { "AdsOffBtn", "RestoreBtn", "MainMenu", "ShopBtn" });
                    }
                    else
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "AdsOffBtn", "RestoreBtn", "MainMenu" });
                    }
                    ParentAdvanced.DoGlobalEvent(this, "on_fade", new object[] { 0.5f });
                    break;
                case "btn_RestoreBtn":
                    if (!shopWnd) return;
                    ParentAdvanced.DoGlobalEvent(this, "on_restore_items");
                    break;
                case "btn_MainMenu":

                    // Restores the menu's button state, closes the shop if it is open, and fades
                    // with 1; Escape and a restore reuse this path.
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "AdsOffBtn", "RestoreBtn", "MainMenu" });
                    if (shopWnd)
                    {
                        shopWnd = !shopWnd;
                        ParentAdvanced.DoGlobalEvent(this, "on_show_shop", new object[] { shopWnd });
                    }
                    ParentAdvanced.DoGlobalEvent(this, "on_fade", new object[] { 1f });
                    break;
            }
        }

        public override void OnUpdate(params object[] args)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape quits the application from the menu but only closes the shop when the
                // shop is open.
                if (!shopWnd)
                    Application.Quit();
                else
                    Btn(new object[] { "btn_MainMenu" });
            }
        }

        public override void End(params object[] args)
        {
            switch ((string)args[0])
            {
                case "end_rdy":
                    // Enables the buttons once the view is ready; AdsOffBtn stays off when ads are
                    // already disabled.
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    if (!AdsOffComponent.IsAdEnabled)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "AdsOffBtn" });
                    }
                    break;
                case "end_purchased_items":
                    Debug.LogError("PURCHASED");
                    // After a purchase the banner is hidden and AdsOffBtn stays off; a cancel or
                    // failure just gives the buttons back.
                    AdMobAndroid.hideBanner(true);
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "AdsOffBtn" });
                    break;
                case "end_cancelled_items":
                    Debug.LogError("PURCHASED CANCELLED!");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    break;
                case "end_failed_items":
                    Debug.LogError("PURCHASE FAILED!");
                    ParentAdvanced.DoGlobalEvent(this, "on_btn_enable");
                    break;
                case "end_restored_items":
                    Debug.LogError("TRANSACTIONS RESTORED.");
                    Btn(new object[] { "btn_MainMenu" });
                    break;
            }
        }
    }
}
