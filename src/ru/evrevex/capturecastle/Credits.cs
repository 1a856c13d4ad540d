using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// The Credits screen; BackBtn and Escape return to the menu.
    /// </summary>
    public class Credits : CaptureCastleUnityLogicAdvanced
    {
        public Credits()
        {
        }

        public override void OnEnter(params object[] args)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_create_credits");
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
