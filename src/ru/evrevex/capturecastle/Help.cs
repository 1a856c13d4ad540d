/*
 * Pages through the help screens. It asks the view to build them, tracks the current page as Back
 * and Forward are pressed, and returns to "init" from the first page or on Escape. The view may
 * replace the default page count of 3 through "end_pages".
 */
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    public class Help : CaptureCastleUnityLogicAdvanced
    {
        int pages = 3;
        int currentPage = 1;

        public Help()
        {
        }


        /// <summary>
        /// Resets to page 1 of 3 on every entry; the view can change the count later.
        /// </summary>
        public override void OnEnter(params object[] args)
        {
            ParentAdvanced.DoGlobalEvent( this , "on_create_help" );
            pages = 3;
            currentPage = 1;
        }


        public override void Btn(params object[] args) 
        {
            switch ((string)args[0])
            {
                case "btn_BackBtn":
                    // Back on page 1 leaves help; otherwise stepping back always makes Forward
                    // usable again.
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
                    // No upper bound is checked here; landing on the last page disables FwdBtn.
                    currentPage++;
                    ParentAdvanced.DoGlobalEvent(this, "on_page_forwrd", new object[] { currentPage });
                    if (currentPage == pages)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_btn_disable_only", new string[] { "FwdBtn" });
                    }
                    break;
            }
        }



        public override void End(params object[] args)
        {
            object[] callee_ret = args[1] as object[];

            switch ((string)args[0])
            {
                case "end_pages":
                    // Replacing the count also returns to page 1.
                    pages = (int)callee_ret[0];
                    currentPage = 1;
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
