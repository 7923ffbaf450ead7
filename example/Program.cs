// Starts the game on the console device: the scenes under their build indices, then the lobby.
using System;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;

GameScenes.Register();
SceneManager.LoadScene(0);
new ConsoleDevice(Console.Out).Run(Console.In);
