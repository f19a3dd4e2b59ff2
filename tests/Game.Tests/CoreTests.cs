// The game's core as the boot scene joins it: level and config data, profiles, progress and money, notifications.
using System.Collections;
using System.IO;
using System.Linq;
using Cyvatix.Profiles;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Scenarios.Profile runs first as a nested coroutine. Then level 1 and the first two clients
    /// of its first table are logged, in the formats the test below matches.
    /// </summary>
    public static IEnumerator ReadLevels()
    {
        yield return Scenarios.Profile(tipsOff: false);
        Level level = LevelsData.I.GetLevel(1);
        Client first = level.Tables[0].Clients[0];
        Client second = level.Tables[0].Clients[1];
        Debug.Log($"level {level.Number} goal {level.Goal} expert {level.Expert} tables {level.Tables.Count} levels {LevelsData.I.CountLevels}");
        // Type, arrival time, mood and wait come from the first client. The order names come from
        // the second client.
        Debug.Log($"client type {first.Type} at {first.Time} mood {first.Mood} waits {first.TimeWait} orders {string.Join(",", second.Orders.Select(o => o.ingredient.Name))}");
        // The second client's second order gives the ingredient cost. The upgrade value is read
        // for KitchenStove1TraiesNum_2 under CostUpgradeWorld1.
        Debug.Log($"cost {second.Orders[1].ingredient.GetFinalCost()} upgrade {ConfigsData.I.GetObjectPropertieValue("KitchenStove1TraiesNum_2", "CostUpgradeWorld1")}");
    }

    [Fact]
    public void LevelsAndConfigsGiveTheLevelsClientsOrdersAndCosts()
    {
        using var run = new GameRun();
        string output = run.Probe("CoreTests.ReadLevels");
        Assert.Contains("level 1 goal 35 expert 75 tables 2 levels 70", output);
        Assert.Contains("client type 1 at 1 mood 7 waits 40 orders 001_Fruit01,010_Meat01", output);
        Assert.Contains("cost 10 upgrade 25", output);
    }

    /// <summary>
    /// Waits one frame, then logs each AddProfile result: a new name gives none, a repeat gives
    /// profileIsExit and an empty name gives fieldIsEmpty. Bob is then made current and Ann
    /// deleted.
    /// </summary>
    public static IEnumerator CreateProfiles()
    {
        yield return null;
        Debug.Log("Ann " + UserData.I.AddProfile("Ann"));
        Debug.Log("Ann again " + UserData.I.AddProfile("Ann"));
        Debug.Log("empty " + UserData.I.AddProfile(""));
        Debug.Log("Bob " + UserData.I.AddProfile("Bob"));
        UserData.I.DoInit("Bob");
        ProfilesManager.Instance.DeleteProfile("Ann");
    }

    public static IEnumerator ListProfiles()
    {
        yield return null;
        Debug.Log("profiles " + string.Join(",", ProfilesManager.Instance.GetProfiles().Select(p => p.Name)) + " current " + ProfilesManager.Instance.CurrentProfileName);
    }

    [Fact]
    public void ProfilesAreCreatedRefusedDeletedAndFoundAfterARestart()
    {
        using var run = new GameRun();
        string output = run.Probe("CoreTests.CreateProfiles");
        Assert.Contains("Ann none", output);
        Assert.Contains("Ann again profileIsExit", output);
        Assert.Contains("empty fieldIsEmpty", output);
        Assert.Contains("Bob none", output);
        // A second probe lists only Bob, both as a profile and as the current one, so the deletion
        // and the choice were saved.
        Assert.Contains("profiles Bob current Bob", run.Probe("CoreTests.ListProfiles"));

        // A profile file cut short is put aside, not deleted.
        string file = Path.Combine(run.DataPath, "Profiles", "Bob.profile");
        byte[] cut = File.ReadAllBytes(file)[..20];
        File.WriteAllBytes(file, cut);
        // The cut profile is no longer listed, since nothing stands between "profiles" and "
        // current". Bob still stays current.
        Assert.Contains("profiles  current Bob", run.Probe("CoreTests.ListProfiles"));
        // The .bak file holds exactly the 20 cut bytes.
        Assert.Equal(cut, File.ReadAllBytes(file + ".bak"));
    }

    /// <summary>
    /// Level 1 is saved twice, 40 then 30, and level 21 gets 90. The stove upgrade costs 25 in
    /// world 1.
    /// </summary>
    public static IEnumerator SaveProgress()
    {
        yield return Scenarios.Profile(tipsOff: false);
        UserData.I.SaveDump(new DumpLevel(1, 40));
        UserData.I.SaveDump(new DumpLevel(1, 30));
        UserData.I.SaveDump(new DumpLevel(2, 50));
        UserData.I.SaveDump(new DumpLevel(21, 90));
        UserData.I.SaveUpgrade(1, "KitchenStove1TraiesNum", 2, 25);
        UserData.I.Piasters = 12;
        UserData.I.SavePiasters();
        UserData.I.SaveArtifact("speedwaiter", 0);
    }

    public static IEnumerator ReadProgress()
    {
        yield return Scenarios.Profile(tipsOff: false);
        UserData.I.LoadPiasters();
        Debug.Log($"dump {UserData.I.GetDumpLevel(1).Scores} upgrade {UserData.I.GetFinalUpgrades(1)["KitchenStove1TraiesNum"]} piasters {UserData.I.Piasters} artifact {UserData.I.GetArtifact("speedwaiter")} {UserData.I.GetArtifact("firework")}");
        Debug.Log($"money {UserData.I.GetMoney(1)} {UserData.I.GetMoney(2)}");
        UserData.I.SaveUpgradesHard(1, new System.Collections.Generic.Dictionary<string, int>());
        Debug.Log($"after reset {UserData.I.GetMoney(1)}");
    }

    [Fact]
    public void ProgressIsSavedAndAWorldsMoneyIsItsScoresLessItsUpgrades()
    {
        using var run = new GameRun();
        run.Probe("CoreTests.SaveProgress");
        string output = run.Probe("CoreTests.ReadProgress");
        // Level 1 keeps 40, so the later 30 did not replace it. Firework was never saved and reads
        // -1.
        Assert.Contains("dump 40 upgrade 2 piasters 12 artifact 0 -1", output);
        // World 1 money: 40 + 50 − 25 = 65. World 2 holds only level 21's 90.
        Assert.Contains("money 65 90", output);
        // Saving an empty upgrade set for world 1 takes the 25 off again: 40 + 50 = 90.
        Assert.Contains("after reset 90", output);
    }

    /// <summary>
    /// Its Ping takes the Notification and logs its data. QuietListener's Ping takes no argument,
    /// which is the second handler form.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        private void Ping(Notification notification) => Debug.Log("ping with " + notification.data);
    }

    public class QuietListener : MonoBehaviour
    {
        private void Ping() => Debug.Log("ping without data");
    }

    /// <summary>
    /// Three observers subscribe to Ping, two of them on one object. The third one's object is
    /// destroyed, and a frame passes before the post, which has a null first argument and data 7.
    /// </summary>
    public static IEnumerator Notify()
    {
        var go = new GameObject("Listeners");
        NotificationCenter.DefaultCenter().AddObserver(go.AddComponent<Listener>(), "Ping");
        NotificationCenter.DefaultCenter().AddObserver(go.AddComponent<QuietListener>(), "Ping");
        var gone = new GameObject("Gone").AddComponent<Listener>();
        NotificationCenter.DefaultCenter().AddObserver(gone, "Ping");
        Object.Destroy(gone.gameObject);
        yield return null;
        NotificationCenter.DefaultCenter().PostNotification(null, "Ping", 7);
    }

    [Fact]
    public void ANotificationReachesLiveObserversInBothHandlerForms()
    {
        using var run = new GameRun();
        string output = run.Probe("CoreTests.Notify");
        // Exactly one "ping with 7" line appears, so the destroyed observer adds none.
        Assert.Single(output.Split('\n'), line => line == "ping with 7");
        Assert.Contains("ping without data", output);
    }
}
