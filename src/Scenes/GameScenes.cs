using System.Linq;
using UnityEngine.SceneManagement;

namespace Scenes
{
    /// <summary>
    /// The build settings: the lobby is scene 0, and each Location of the level data is a level scene.
    /// </summary>
    public static class GameScenes
    {
        public static void Register()
        {
            SceneManager.Register(0, LobbyScene.Build);
            foreach (var location in GameData.Levels.GetAll().Select(l => l.Location).Distinct())
            {
                SceneManager.Register(location, LevelScene.Build);
            }
        }
    }
}
