/*
 * Holds game-wide values. GameMode and the per-player bus array live only in memory, while the bus
 * choice, play counts, purchase flag and unlock count are kept in PlayerPrefs. Each property
 * getter reads PlayerPrefs on every access and returns 0 when the key is absent. Each setter
 * writes the value both to PlayerPrefs and to a private static field. Lock flags use their own
 * inverted encoding through SetBool and GetBool.
 */
using UnityEngine;

public class GlobalVarS : MonoBehaviour
{
    // 0 = singleS , 1 = multiS
    public static int GameMode = 0;

    static int busKe;
    static int busKeTemp;
    static int totPlaySingle;
    static int totPlayMulti;
    static int isFullIAP;
    static int totUnlocked;


    /// <summary>
    /// Bus prefab number for each multiplayer slot, indexed like the player list; MultiS allocates
    /// it when a match starts.
    /// </summary>
    public static int[] busesPemain;




    public static int BusKe
    {
        get
        {
            if (PlayerPrefs.HasKey("busKe"))
            {
                return PlayerPrefs.GetInt("busKe");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            busKe = value;
            PlayerPrefs.SetInt("busKe", value);
        }
    }

    public static int BusKeTemp
    {
        get
        {
            if (PlayerPrefs.HasKey("busKeTemp"))
            {
                return PlayerPrefs.GetInt("busKeTemp");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            busKeTemp = value;
            PlayerPrefs.SetInt("busKeTemp", value);
        }
    }

    public static int TotPlaySingle
    {
        get
        {
            if (PlayerPrefs.HasKey("totPlaySingle"))
            {
                return PlayerPrefs.GetInt("totPlaySingle");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            totPlaySingle = value;
            PlayerPrefs.SetInt("totPlaySingle", value);
        }
    }


    public static int TotPlayMulti
    {
        get
        {
            if (PlayerPrefs.HasKey("totPlayMulti"))
            {
                return PlayerPrefs.GetInt("totPlayMulti");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            totPlayMulti = value;
            PlayerPrefs.SetInt("totPlayMulti", value);
        }
    }

    public static int IsFullIAP
    {
        get
        {
            if (PlayerPrefs.HasKey("isFullIAP"))
            {
                return PlayerPrefs.GetInt("isFullIAP");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            isFullIAP = value;
            PlayerPrefs.SetInt("isFullIAP", value);
        }
    }

    public static int TotUnlocked
    {
        get
        {
            if (PlayerPrefs.HasKey("totUnlocked"))
            {
                return PlayerPrefs.GetInt("totUnlocked");
            }
            else
            {
                return 0;
            }
        }

        set
        {
            totUnlocked = value;
            PlayerPrefs.SetInt("totUnlocked", value);
        }
    }


    /// <summary>
    /// True when bus ke is locked. GetBool treats a stored 0 or a missing key as true, so a bus
    /// counts as locked until SetBool(key, false) stores 1.
    /// </summary>
    public static bool isLockBus(int ke)
    {
        return GetBool("isLockBus" + ke);
    }

    /// <summary>
    /// Stores true as 0 and false as 1, the reverse of the usual mapping, and GetBool reads the
    /// value back with the same rule.
    /// </summary>
    public static void SetBool(string key, bool state)
    {
        if (state)
        {
            PlayerPrefs.SetInt(key, 0);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
    }

    public static bool GetBool(string key)
    {
        int Answer = PlayerPrefs.GetInt(key);
        if (Answer == 0)
        {
            return true;
        }
        return false;
    }
}
