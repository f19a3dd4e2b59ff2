/*
 * Holds one level's settings: its number, time, goal, expert and max-bonus values, its tables with
 * their clients, and name-to-number maps for object upgrades and bonus tasks. All are set once in
 * the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    public int Number { get; private set; }

    public int Time { get; private set; }

    public int Goal { get; private set; }

    public int Expert { get; private set; }

    public int MaxBonus { get; private set; }

    public List<Table> Tables { get; private set; }

    public Dictionary<string, int> ObjectsUpgrades { get; private set; }

    public Dictionary<string, int> BonusTasks { get; private set; }

    public Level(int number, int time, int goal, int expert, int maxBonus, List<Table> tables, Dictionary<string, int> upgrades,
        Dictionary<string, int> bonusTasks)
    {
        Number = number;
        Time = time;
        Goal = goal;
        Expert = expert;
        MaxBonus = maxBonus;
        Tables = tables;
        ObjectsUpgrades = upgrades;
        BonusTasks = bonusTasks;
    }
}
