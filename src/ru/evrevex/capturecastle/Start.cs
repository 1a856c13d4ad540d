/*
 * Declares a logic that adds nothing to CaptureCastleUnityLogicAdvanced.
 */
using ru.evrevex.logic;

namespace ru.evrevex.capturecastle
{
    public class Start : CaptureCastleUnityLogicAdvanced
    {
        public Start()
        {
        }
    }
}
