/*
 * A level entry whose State lives only in PlayerPrefs under "LevelState_" plus NumLevel,
 * defaulting to StateLevel.PassLevel.
 */
using UnityEngine;

namespace Ui
{
    public class LevelState
    {
        public int NumLevel;

        public int State
        {
            get { return PlayerPrefs.GetInt("LevelState_" + NumLevel, (int) StateLevel.PassLevel); }
            set { PlayerPrefs.SetInt("LevelState_" + NumLevel, value); }
        }
    }
}
