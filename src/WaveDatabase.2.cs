using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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
