/*
 * Customer data built from config at construction. The type number picks the customer row "Client"
 * plus two digits, so type 5 reads "Client05", and the player's current artifacts adjust the
 * starting mood and wait time. The order list, time and delay are passed in. After construction
 * only Mood and TimeWait can change.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Client
{
    public int Type { get; private set; }

    public int Time { get; private set; }

    public int Delay { get; private set; }

    private int mood;

    /// <summary>
    /// Every assignment is clamped into 0..9, compound ones such as Mood -= 2 included, so 12
    /// becomes 9 and -3 becomes 0.
    /// </summary>
    public int Mood
    {
        get
        {
            return mood;
        }
        set
        {
            mood = Mathf.Clamp(value, 0, 9);
        }
    }

    public float TimeWait { get; set; }

    public float TimeOrder { get; private set; }

    public float TimePay { get; private set; }

    public float TimeExitAngry { get; private set; }

    public float TimeMoodUp { get; private set; }

    public int MoodExitAngry { get; private set; }

    public int MoodExitHappy { get; private set; }

    public int MoodFromWaiter { get; private set; }

    public int MoodFromWater { get; private set; }

    public int MoodFromStars { get; private set; }

    public bool ExtraTips { get; private set; }

    public List<ClientOrder> Orders { get; private set; }

    public Client(int type, int time, int delay, List<ClientOrder> orders)
    {
        Type = type;
        Time = time;
        Delay = delay;
        Orders = orders;
        // The user's "startmood" artifact value picks the artifact row "startmood_" plus that
        // value. Its "mood" column is the starting mood before clamping.
        Mood = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("startmood_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("startmood")), "mood"));
        // The customer row's base wait is multiplied by the "time" column of the row picked by the
        // user's "timewait" artifact; a timeWait of 40 and a multiplier of 1.5 give 60.
        TimeWait = (Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "timeWait")) * (Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("timewait_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("timewait")), "time"))));
        TimeOrder = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "timeOrder"));
        TimePay = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "timePay"));
        TimeExitAngry = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "timeExitAngry"));
        TimeMoodUp = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "timeMoodUp"));
        MoodExitAngry = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "moodExitAngry"));
        MoodExitHappy = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "moodExitHappy"));
        MoodFromWaiter = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "moodFromWaiter"));
        MoodFromWater = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "moodFromWater"));
        MoodFromStars = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "moodFromStars"));
        ExtraTips = Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(string.Format("Client{0:00}", Type), "extraTips"));
    }

    /// <summary>
    /// Splits the wait into sixteen steps. It reads TimeWait at call time, so changes made through
    /// its public setter count. TimeWait 60 returns 3.75.
    /// </summary>
    public float GetTimeDropOneMoodPoint()
    {
        return TimeWait / 16f;
    }
}
