using System.Linq;
using ru.evrevex.logic;
using UnityEngine;

namespace ru.evrevex.capturecastle
{
    /// <summary>
    /// The controller of the game's logics, with the player's progress kept in PlayerPrefs.
    /// </summary>
    public class CaptureCastleController : LogicControllerAdvancedBase
    {
        public const int LEVELS = 24;

        /// <summary>
        /// Levels unlocked: 1 at first, at most 24.
        /// </summary>
        public int LevelIdx
        {
            get { return PlayerPrefs.GetInt("LevelIdx", 1); }
            set
            {
                PlayerPrefs.SetInt("LevelIdx", System.Math.Min(value, LEVELS));
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Stars (0..3) of the twelve levels of bundle 0 or 1.
        /// </summary>
        public int[] DiffLevelGet(int bundle)
        {
            return Enumerable.Range(0, 12).Select(i => PlayerPrefs.GetInt("stars" + (bundle * 12 + i), 0)).ToArray();
        }

        public void DiffLevelSet(int bundle, int[] stars)
        {
            for (int i = 0; i < stars.Length; i++)
                PlayerPrefs.SetInt("stars" + (bundle * 12 + i), stars[i]);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Best score of a level.
        /// </summary>
        public int GetScore(int levelIdx)
        {
            return PlayerPrefs.GetInt("score" + levelIdx, 0);
        }

        public void SetScore(int levelIdx, int score)
        {
            PlayerPrefs.SetInt("score" + levelIdx, score);
            PlayerPrefs.Save();
        }

        public int SumScore
        {
            get { return Enumerable.Range(0, LEVELS).Sum(i => GetScore(i)); }
        }

        public string UserName
        {
            get { return ScoreBoardData.userName; }
        }
    }
}
