/*
 * Entry logic: it asks the view for the main menu on entry and, once the view reports the menu
 * created, hands control to "mainmenu".
 */
using ru.evrevex.logic;

namespace ru.evrevex.capturecastle
{
    public class Init : CaptureCastleUnityLogicAdvanced
    {
        public Init()
        {
        }

        public override void OnEnter(params object[] args)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_create_main_menu");
        }

        /// <summary>
        /// Игровые события
        /// </summary>
        /// <param name="args"></param>
        public override void End(params object[] args)
        {
            switch ((string)args[0])
            {

                // Any other reply is ignored.
                case "end_created_mainmenu":
                    ParentAdvanced.SetActiveLogic("mainmenu", new object[0]);
                    break;
            }
        }


    }
}
