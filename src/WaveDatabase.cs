using System;
using System.Collections.Generic;
using System.Linq;
using Enemy;
using UnityEngine;

/// <summary>
/// One wave. Its Id is what Level.Waves lists.
/// </summary>
[System.Serializable]
public class Wave
{
    //Название волны(удобства для человека)
    public string NameWave;
    //Унникальное ID волны(система для работы с таблицами)
    public string Id;
    //Содержимое волны
    public List<WaveContent> ContentWaves;
    //Интервал между вбросами монстров
    public float IntervalEnemy;
    //ID Точки спавна для монстров
    public string NameSpownPointMonsters;
    //Минимальный размер монстра в %
    public float MinScale;
    //Максимальный размер монстра в %
    public float MaxScale;
}

/// <summary>
/// An enemy type and how many of it the wave spawns.
/// </summary>
[System.Serializable]
public class WaveContent
{
    public TypeEnemy PrefabEnemy;
    public int EnemyAmount;
}

[CreateAssetMenu(menuName = "MustDie/WaveDatabase", fileName = "WaveDatabase")]
public class WaveDatabase : ScriptableObject
{
    public string Spreadsheet = "";

    [SerializeField] private List<Wave> _waves = new List<Wave>();

    public List<Wave> GetAll()
    {
        return _waves;
    }

    public Wave Get(string name)
    {
        return _waves.FirstOrDefault(x => x.NameWave == name);
    }

    public Wave FindById(string uid)
    {
        return _waves.SingleOrDefault(x => x.Id == uid);
    }

    public void Add(Wave key)
    {
        if (FindById(key.Id) == null)
        {
            _waves.Add(key);
        }
        else
        {
            throw new ArgumentException("Wave with Id \"" + key.Id + "\" is exists");
        }
    }
}
