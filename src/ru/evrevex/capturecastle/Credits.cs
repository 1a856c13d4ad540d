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
    }
}
