/*
 * Serializable data shapes for a building: cofounderInfo pairs a player ID with invested gold,
 * PowerColor holds one flag per colour, and BuildingManager groups owners, cofounders, completion,
 * colour and three UnityEvent hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class cofounderInfo
{
    public string playerID;
    public int InvestGold;
}

[System.Serializable]
public class PowerColor
{
    public bool White;
    public bool Purple;
    public bool Red;
    public bool Black;
    public bool Blue;
    public bool Green;
    public bool Brown;

}

[System.Serializable]
public class BuildingManager : MonoBehaviour
{
    public cofounderInfo BluePrintOwner;
    public cofounderInfo Activator;

    public UnityEvent Check_endOfTurn;
    public UnityEvent Check_endOfDay;
    public UnityEvent Activate_BP;
    public bool isComplete;
    public PowerColor color;
    /// <summary>
    /// Use_BP returns false for any player.
    /// </summary>
    public bool Use_BP(string playerID)
    { return false; }
    public List<cofounderInfo> cofounderList = new List<cofounderInfo>();
}
