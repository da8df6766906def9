/*
 * Serializable list of all player profiles plus the name of the current one, with linear lookups
 * by profile name; Players must be assigned before either lookup runs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class PlayersData
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    [Space()]
    [SerializeField] private List<PlayerData> players; // игроки
    [Space()]
    [SerializeField] private string currentProfileName; // имя текущего профиля

    #endregion

    #region Getting/Setting

    public List<PlayerData> Players
    {
        get { return players; }
        set { players = value; }
    }

    public string CurrentProfileName
    {
        get { return currentProfileName; }
        set { currentProfileName = value; }
    }

    #endregion


    // ============================= ### Other Methods ### =============================

    /// <summary>
    /// Получает профиль по имени
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public PlayerData GetPlayerData(string name)
    {
        for (int i = 0; i < Players.Count; i++)
        {
            // String == is an ordinal, case-sensitive comparison. With duplicate names, the first
            // match in list order wins; null is returned when nothing matches.
            if (Players[i].Name == name)
            {
                return Players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Проверяет наличие профиля по имени
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool HasPlayerWithName(string name)
    {
        // This is the same scan as GetPlayerData, so HasPlayerWithName(n) is true exactly when
        // GetPlayerData(n) would not return null.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {
                return true;
            }
        }
        return false;
    }
}
