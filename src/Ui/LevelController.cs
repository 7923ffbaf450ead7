/*
 * A singleton keeping one LevelState per database level, numbered from 1, whose State reads and
 * writes PlayerPrefs directly. Init builds the list, SetCurrentLevelDone records the star result
 * for Global.CurrentLevel and opens the next level, and GetOpenedLevel finds the first opened but
 * uncompleted level. Stored states are 0, 20 and 30 for one, two and three stars,
 * PassedButUncompleted for opened levels and StateLevel.PassLevel as the default for a level with
 * no saved key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ui
{
    public class LevelController : SingletonAsComponent<LevelController>
    {
        public static LevelController Instance
        {
            get { return (LevelController) _instance; }
            set { _instance = value; }
        }

        private LevelsDatabase _levelsDatabase;

        private List<LevelState> _levelsStates = new List<LevelState>();

        public List<LevelState> LevelsStates
        {
            get => _levelsStates;
            set => _levelsStates = value;
        }

        public void Init(LevelsDatabase levelsDatabase)
        {
            _levelsDatabase = levelsDatabase;
            _levelsStates.Clear();
            var levelCount = _levelsDatabase.GetAll().Count;
            for (int i = 0; i < levelCount; i++)
            {
                var levelState = new LevelState();
                levelState.NumLevel = i + 1;
                // Levels 1 and 11 start opened when nothing is saved for them.
                if (i == 0 || i == 10)
                {
                    if (!PlayerPrefs.HasKey("LevelState_" + levelState.NumLevel))
                    {
                        levelState.State = (int) StateLevel.PassedButUncompleted;
                    }
                    else
                    {
                        levelState.State = PlayerPrefs.GetInt("LevelState_" + levelState.NumLevel, (int) StateLevel.PassLevel);
                    }
                }
                else
                {
                    // The State setter writes PlayerPrefs, so this writes back the value just read
                    // and every level has a key after Init.
                    levelState.State = PlayerPrefs.GetInt("LevelState_" + levelState.NumLevel, (int) StateLevel.PassLevel);
                }

                _levelsStates.Add(levelState);
            }
        }

        public void SetCurrentLevelDone(int stars = 1)
        {
            var numCurrentLevel = Global.CurrentLevel;
            // Global.CurrentLevel must match a listed level for the state updates below.
            var currentLevel = _levelsStates.FirstOrDefault(s => s.NumLevel == numCurrentLevel);
            // A replay with fewer stars keeps the best result.
            if (stars == 2)
            {
                // A level already at 30 and replayed for two stars stays at 30.
                if (currentLevel.State != 30)
                    currentLevel.State = 20;
            }
            else if (stars == 3)
            {
                currentLevel.State = 30;
            }
            else if (currentLevel.State != 20 && currentLevel.State != 30)
            {
                currentLevel.State = 0;
            }

            var numNextLevel = numCurrentLevel + 1;
            // With 20 levels, finishing level 20 gives 21, which exceeds the count, so nothing is
            // opened.
            if (numNextLevel <= _levelsStates.Count)
            {
                var nextLevel = _levelsStates.FirstOrDefault(s => s.NumLevel == numNextLevel);
                // Only a level still at the default state is opened, so a completed one keeps its
                // stars.
                if (nextLevel.State == (int) StateLevel.PassLevel)
                {
                    nextLevel.State = (int) StateLevel.PassedButUncompleted;
                }
            }
        }

        public int GetOpenedLevel()
        {
            // The list is ordered by NumLevel, so this gives the lowest-numbered opened level.
            return LevelsStates.FirstOrDefault(n => n.State == (int) StateLevel.PassedButUncompleted).NumLevel;
        }
    }
}
