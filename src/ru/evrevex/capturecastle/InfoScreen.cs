using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// A screen to read, such as Achievements or Credits, created by its own event;
    /// BackBtn and Escape return to the menu.
    /// </summary>
    public class InfoScreen : CaptureCastleUnityLogicAdvanced
    {
        private readonly string createEvent;

        public InfoScreen(string createEvent)
        {
            this.createEvent = createEvent;
        }

        public override void OnEnter(params object[] args)
        {
            ParentAdvanced.DoGlobalEvent(this, createEvent);
        }

        public override void Btn(params object[] args)
        {
            switch ((string)args[0])
            {
                case "btn_BackBtn":
                    ParentAdvanced.SetActiveLogic("init", new object[0]);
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
    }
}
