/*
 * Declares a logic that adds nothing to CaptureCastleUnityLogicAdvanced.
 */
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    public class Sync : CaptureCastleUnityLogicAdvanced
    {
        public Sync()
        {
        }
    }
}
