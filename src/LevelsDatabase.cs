using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One level's settings. Waves holds wave Id strings.
/// </summary>
[System.Serializable]
public class Level
{
    //название уровня
    public string NameLevel;
    //унникальный ID уровня
    public string Id;
    //ID волн для выбранного уровня
    public List<string> Waves;
    //интервал между волнами
    public float IntervalWaves;
    //Количество хедшотов на уровне
    public int HeadshotCount;
    //локация(открытая,закрытая) 
    public int Location;
    //задержка перед боссом
    public float BossDelay;
    //Точка спавна для игрока
    public string NameSpownPointPlayer;
    //точки активации волн для выбранного уровня
    public string NameActivationPoints;
    //Сколько получим звездочек за прохождение
    public int[] GoldStar;
    public string[] Drop;
    public string[] CountDrop;
    public int ChanceDrop;
    //Колличество здоровья до которого нужно задержать игрока в живых 
    public int MinHealthForStar;
    //Точка эвакуации
    public string NameEvacuationPoint;
    //Окно в уровне
    public string NameInLevelWindow;
    
}

[System.Serializable]
public class WaveLevel
{
    public List<WaveContent> ContentWaves;    
}

/// <summary>
/// Asset holding every level. Ids must be unique, but only Add checks this.
/// </summary>
[CreateAssetMenu(menuName = "MustDie/LevelsDatabase", fileName = "LevelsDatabase")]
public class LevelsDatabase : ScriptableObject
{
    [SerializeField] 
    private List<Level> _levels = new List<Level>();
    
    public string Spreadsheet = "";
    
    public List<Level> GetAll()
    {
        // Returns the live list, so edits by callers change the asset's data.
        return _levels;
    }
    public Level Get(string name)
    {
        // SingleOrDefault throws when two levels share the name and returns null when none match.
        return _levels.SingleOrDefault(x => x.NameLevel == name);
    }
    public Level FindById(String uid)
    {
        return _levels.SingleOrDefault(x => x.Id == uid);
    }
    public void Add(Level key)
    {
        // A duplicate Id throws ArgumentException instead of replacing the stored level.
        if (FindById(key.Id) == null)
        {
            _levels.Add(key);
        }
        else
        {
            throw new ArgumentException("Level with Id \"" + key.Id +"\" is exists");
        }
    }  
}
