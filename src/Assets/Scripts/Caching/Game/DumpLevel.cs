/*
 * Mutable record of a level's number, its score and a completion flag per task name. ToString
 * shows only the number and the score.
 */
using System.Collections.Generic;
using UnityEngine;

public class DumpLevel
{
    public int Number { get; set; }

    public int Scores { get; set; }

    public Dictionary<string, bool> ProgressTasks { get; set; }

    /// <summary>
    /// Every constructor except the four-argument one creates a fresh, empty ProgressTasks
    /// dictionary.
    /// </summary>
    public DumpLevel()
    {
        ProgressTasks = new Dictionary<string, bool>();
    }

    public DumpLevel(int number, int scores)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = new Dictionary<string, bool>();
    }

    public DumpLevel(int number, int scores, Dictionary<string, int> upgrades)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Stores the caller's dictionary itself rather than a copy, so later changes made by either
    /// side are shared.
    /// </summary>
    public DumpLevel(int number, int scores, Dictionary<string, int> upgrades,
        Dictionary<string, bool> progressTask)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = progressTask;
    }

    public override string ToString()
    {
        return string.Format("Number: {0}, Scores: {1}", Number, Scores);
    }
}
