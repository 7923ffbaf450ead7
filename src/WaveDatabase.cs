using System.Collections.Generic;
using Enemy;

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
