using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// The Achievements screen; BackBtn and Escape return to the menu.
    /// </summary>
    public class Achievements : CaptureCastleUnityLogicAdvanced
    {
        public Achievements()
        {
        }
    }
}
