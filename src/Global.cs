/*
 * Gives static access to values saved in PlayerPrefs: camera sensitivity, camera mode, current
 * level, gold and two consumable counts. Each getter reads its key with a default for a fresh
 * install, and each setter writes straight back. Any script can therefore read or change these
 * values without holding state.
 */
using UnityEngine;

public class Global
{
    public static float CameraSens
    {
        get => PlayerPrefs.GetFloat("CurrentSensValue", 2f);
        set => PlayerPrefs.SetFloat("CurrentSensValue", value);
    }

    public static string IsFpsCamera
    {
        // Camera mode is stored as text, with "True" as the default.
        get => PlayerPrefs.GetString("IsFpsCamera" , "True");
        set => PlayerPrefs.SetString("IsFpsCamera", value);
    }
    
    public static int CurrentLevel
    {
        get => PlayerPrefs.GetInt("CurrentLevel", 1);
        set => PlayerPrefs.SetInt("CurrentLevel", value);
    }
    
    public static int GoldAmount
    {
        get
        {
            // A new player starts with 100 gold, while aid kits and power start at 0.
            return PlayerPrefs.GetInt("GoldAmount", 100);
        }
        set
        {
            PlayerPrefs.SetInt("GoldAmount", value);
        }
    } 
    
    public static int AidKitAmount
    {
        get
        {
            return PlayerPrefs.GetInt("AidKitAmount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("AidKitAmount", value);
        }
    }
    
    public static int PowerAmount
    {
        get
        {
            return PlayerPrefs.GetInt("PowerAmount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PowerAmount", value);
        }
    }
    
}
