/*
 * Maps key presses to debug cheats that change score, time, money, saved progress or the loaded
 * level, but only while cheats are enabled in the project settings. Each frame, Update checks the
 * pressed key and the current scene id against CheatCommands and calls the matching private method
 * by name through Unity's SendMessage. Level-changing cheats stop the music first, then run a
 * coroutine that waits for the screen effects to finish before starting a level or loading a
 * scene. Progress cheats write level dumps and upgrades to UserData, post achievement
 * notifications, and then reload the meta map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheatManager : GlobalSingletonBehaviour<CheatManager>
{
	/// <summary>
	/// Key: keyboard key
	/// Value: scene id and the name of the cheat method called in that scene
	/// </summary>
	public static readonly Dictionary<KeyCode, Dictionary<int, string>> CheatCommands = new Dictionary<KeyCode, Dictionary<int, string>>
	{
		{KeyCode.R, new Dictionary<int, string> {{ 4, "Reload" }, { 6, "Reload" }, { 8, "Reload" }}},
		{KeyCode.G, new Dictionary<int, string> {{ 4, "ScoreToGoal" }, { 6, "ScoreToGoal" }, { 8, "ScoreToGoal" }}},
		{KeyCode.E, new Dictionary<int, string> {{ 4, "ScoreToExpert" }, { 6, "ScoreToExpert" }, { 8, "ScoreToExpert" }}},
		{KeyCode.T, new Dictionary<int, string> {{ 4, "LevelTimeToStart" }, { 6, "LevelTimeToStart" }, { 8, "LevelTimeToStart" }, }},
		{KeyCode.Y, new Dictionary<int, string> {{ 4, "LevelTimeToEnd" }, { 6, "LevelTimeToEnd" }, { 8, "LevelTimeToEnd" }}},
		{KeyCode.S, new Dictionary<int, string> {{ 4, "SetEnergyToMax" }, { 6, "SetEnergyToMax" }, { 8, "SetEnergyToMax" }}},
		{KeyCode.N, new Dictionary<int, string> {{ 4, "NextLevel" }, { 6, "NextLevel" }, { 8, "NextLevel" }}},
		{KeyCode.B, new Dictionary<int, string> {{ 4, "BackLevel" }, { 6, "BackLevel" }, { 8, "BackLevel" }}},
		{KeyCode.Alpha1, new Dictionary<int, string> {{ 4, "AddMoneyGame" }, { 6, "AddMoneyGame" }, { 8, "AddMoneyGame" }, { 3, "AddMoneyShop" }, { 5, "AddMoneyShop" }, { 7, "AddMoneyShop" }}},
		{KeyCode.Alpha2, new Dictionary<int, string> {{ 3, "AddPiastersShop" }, { 5, "AddPiastersShop" }, { 7, "AddPiastersShop" }}},
		{KeyCode.Alpha3, new Dictionary<int, string> {{ 4, "RemoveMoneyGame" }, { 6, "RemoveMoneyGame" }, { 8, "RemoveMoneyGame" }, { 3, "RemoveMoneyShop" }, { 5, "RemoveMoneyShop" }, { 7, "RemoveMoneyShop" }}},
		{KeyCode.Alpha4, new Dictionary<int, string> {{ 3, "RemovePiastersShop" }, { 5, "RemovePiastersShop" }, { 7, "RemovePiastersShop" }}},
		{KeyCode.C, new Dictionary<int, string> {{ 1, "ClearDumpsMainMenu" }}},
		{KeyCode.O, new Dictionary<int, string> {{ 2, "OpenLevels" }}},
		{KeyCode.Z, new Dictionary<int, string> {{ 2, "OpenOneLevel" }}},
		{KeyCode.P, new Dictionary<int, string> {{ 2, "RemoveUpdates" }}},
		{KeyCode.Q, new Dictionary<int, string> {{ 4, "ActivateBot" }, { 6, "ActivateBot" }, { 8, "ActivateBot" }}},
		{KeyCode.L, new Dictionary<int, string> {{ 10, "OpenAchievments" }, { 2, "OpenAchievments" }, { 4, "OpenAchievments" }, { 6, "OpenAchievments" }, { 8, "OpenAchievments" }, { 3, "OpenAchievments" }, { 5, "OpenAchievments" }, { 7, "OpenAchievments" }}},
	};

	#region GlobalSingletonBehaviour implementation

	private void Update()
	{
		// With cheats disabled nothing is polled, so every cheat is inert.
		if (!ProjectSettings.I.isCheatEnabled)
			return;

		foreach (var keyCode in CheatCommands.Keys)
		{
			// GetKeyDown is true only on the frame the key goes down, so holding a key fires once.
			// Several keys pressed on the same frame each dispatch.
			if (Input.GetKeyDown(keyCode) && CheatCommands[keyCode].ContainsKey(TransitionManager.I.GetIDCurrentScene()))
			{
				var cheatCall = CheatCommands[keyCode][TransitionManager.I.GetIDCurrentScene()];

				// SendMessage calls a method of this name on the components of this GameObject,
				// private ones included. Unity reports an error if no receiver exists.
				SendMessage(cheatCall);
			}
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Advances every achievement whose progress value is still below its number of targets to the
	/// value of the target at that index, saves it, then reloads the current scene.
	/// </summary>
	private void OpenAchievments()
	{
		var userAch = UserData.I.GetAchievments(AchievementManager._AchievmentNames);
		var count = userAch.Count;
		for (var i = 0; i < count; i++)
		{
			if (!userAch[i].Single)
			{
				if (userAch[i].GetProggressValue() < userAch[i].Targets.Count)
				{
					// With a progress value of 1 and three targets, Targets[1].Value becomes the
					// sole Progress entry.
					var upgradedValue = userAch[i].Targets[userAch[i].GetProggressValue()].Value;
					userAch[i].Progress.Clear();
					userAch[i].Progress.Add(upgradedValue);
					UserData.I.SaveAchievment(userAch[i]);
				}
			}
			else
			{
				if (userAch[i].GetProggressValue() < userAch[i].Targets.Count)
				{
					var upgradedValue = userAch[i].Targets[userAch[i].GetProggressValue()].Value;
					userAch[i].Progress.Clear();
					// Single achievements get Value entries instead of one number. A target value
					// of 5 yields Progress 0, 1, 2, 3, 4.
					for (var j = 0; j < upgradedValue; j++)
					{
						userAch[i].Progress.Add(j);
					}
					UserData.I.SaveAchievment(userAch[i]);
				}
			}

		}

		StartCoroutine(IERestartScene());
	}

	private void ActivateBot()
	{
		LocalSingletonBehaviour<PlayerEmulator>.I.DoInit();
	}

	private void Reload()
	{
		// The same six music tracks are stopped in NextLevel and BackLevel, so the restarted level
		// does not overlap the old music.
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld03"), 0F);
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		// The restart waits for the fade started just above to finish.
		StartCoroutine(IERestartLevel());
	}

	private void ScoreToGoal()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel = LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Goal;
	}

	private void ScoreToExpert()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel =
			LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Expert;
	}

	private void LevelTimeToStart()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.TimeLevel = 0F;
	}

	private void LevelTimeToEnd()
	{
		// One unit past the level's time limit, and all customers are removed.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimeLevel = LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Time + 1;
		LocalSingletonBehaviour<CustomerManager>.I.KillAllCustomers();
	}

	private void SetEnergyToMax()
	{
		// Posts the heart pickup notification with the level's MaxBonus as the amount, so energy
		// is filled through the normal pickup handler.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnHeartPickedUp", LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.MaxBonus);
	}

	private void AddMoneyGame()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel += 10000;
	}

	private void AddMoneyShop()
	{
		UserData.I.CheatMoney += 10000;
		// The shop display listens for this notification, so it is sent after each change to
		// refresh the shown money.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged",
			UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
	}

	private void AddPiastersShop()
	{
		UserData.I.Piasters += 5;
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged",
			UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
	}

	private void RemoveMoneyGame()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel -= 10000;
		// The subtraction can go negative, so the result is clamped to zero. For example, 4000
		// becomes -6000 and is then set to 0.
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel = Mathf.Clamp(LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel, 0, int.MaxValue);
	}

	private void RemoveMoneyShop()
	{
		UserData.I.CheatMoney -= 10000;
		// Same floor at zero for the stored cheat money.
		UserData.I.CheatMoney = Mathf.Clamp(UserData.I.CheatMoney, 0, int.MaxValue);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged",
			UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
	}

	private void RemovePiastersShop()
	{
		UserData.I.Piasters -= 5;
		// A value of 3 drops to -2 and is clamped to 0.
		UserData.I.Piasters = Mathf.Clamp(UserData.I.Piasters, 0, int.MaxValue);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged",
			UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
	}

	private void NextLevel()
	{
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld03"), 0F);
		StartCoroutine(IENextLevel());
	}

	private void BackLevel()
	{
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld01"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld02"), 0F);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld03"), 0F);
		StartCoroutine(IEBackLevel());
	}

	private void ClearDumpsMainMenu()
	{
		// Profiles are deleted before the main menu loads, so it starts from empty data.
		UserData.I.DeleteAllProfiles();
		TransitionManager.Instance.LoadScene(TransitionManager.idSceneMainMenu, true);
	}

	/// <summary>
	/// Marks every level as passed at its Expert score, carrying upgrades forward level by level.
	/// </summary>
	private void OpenLevels()
	{
		var levelsToOpen = LevelsData.I.CountLevels;
		if (ProjectSettings.I.isLORVOZA_Survey)
		{
			// When the survey flag is set, only the first 16 levels are opened.
			levelsToOpen = 16;
		}
		var tasks = new Dictionary<string, bool>();
		Level level;
		var upgrades = new Dictionary<string, int>();
		for (var i = 1; i <= levelsToOpen; i++)
		{
			level = LevelsData.I.GetLevel(i);
			if (i.Equals(21) || i.Equals(41))
			{
				// At levels 21 and 41 the carried upgrades are dropped before combining, so those
				// levels start a new chain from their own ObjectsUpgrades.
				upgrades = null;
			}
			AchievmentHandlerLevels(i);
			AchievmentHandlerWorlds(i);
			// Level 1 takes its own upgrades. Each later level combines the running result with
			// its own through GetFinalUpgrades.
			if (i < 2)
			{
				upgrades = level.ObjectsUpgrades;
			}
			else
			{
				upgrades = TransitionManager.I.GetFinalUpgrades(upgrades, level.ObjectsUpgrades);
			}

			// Every dump shares the same empty tasks dictionary.
			UserData.I.SaveDump(new DumpLevel(level.Number, level.Expert, upgrades, tasks));
		}

		TransitionManager.Instance.LoadMetaMap(true);
	}

	/// <summary>
	/// Opens only the first level that has no dump or whose saved score is below Goal, then stops.
	/// If every level has passed, nothing is saved, but the meta map still reloads.
	/// </summary>
	private void OpenOneLevel()
	{
		var levelsToOpen = LevelsData.I.CountLevels;
		var tasks = new Dictionary<string, bool>();
		Level level;
		var upgrades = new Dictionary<string, int>();
		for (var i = 1; i <= levelsToOpen; i++)
		{
			level = LevelsData.I.GetLevel(i);
			var dump = UserData.I.GetDumpLevel(i);
			if (dump == null || dump.Scores < level.Goal)
			{
				// Upgrades are accumulated only inside this branch, which ends with a break. The
				// value combined here is therefore still the initial empty dictionary, or null at
				// levels 21 and 41.
				if (i.Equals(21) || i.Equals(41))
				{
					upgrades = null;
				}
				AchievmentHandlerLevels(i);
				AchievmentHandlerTasks(i);
				AchievmentHandlerWorlds(i);
				if (i < 2)
				{
					upgrades = level.ObjectsUpgrades;
				}
				else
				{
					upgrades = TransitionManager.I.GetFinalUpgrades(upgrades, level.ObjectsUpgrades);
				}

				UserData.I.SaveDump(new DumpLevel(level.Number, level.Expert, upgrades, tasks));
				break;
			}
		}

		TransitionManager.Instance.LoadMetaMap(true);
	}

	private void RemoveUpdates()
	{
		// Overwrites the stored upgrades for ids 1, 2 and 3 with empty dictionaries.
		UserData.I.SaveUpgradesHard(1, new Dictionary<string, int>());
		UserData.I.SaveUpgradesHard(2, new Dictionary<string, int>());
		UserData.I.SaveUpgradesHard(3, new Dictionary<string, int>());
		TransitionManager.Instance.LoadMetaMap(true);
	}

	/// <summary>
	/// Builds a dictionary with the same keys as the input, each set to true, so every bonus task
	/// counts as done.
	/// </summary>
	private Dictionary<string, bool> GetDoneTasks(Dictionary<string, int> input)
	{
		var output = new Dictionary<string, bool>();
		foreach (var key in input.Keys)
		{
			output.Add(key, true);
		}

		return output;
	}

	/// <summary>
	/// Records the current level as finished at its Expert score, then starts the next level.
	/// </summary>
	private IEnumerator IENextLevel()
	{
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
		var tasks = GetDoneTasks(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.BonusTasks);
		var level = LevelsData.I.GetLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);

		LocalSingletonBehaviour<BonusTaskManager>.I.DoneTask();
		var reward = LocalSingletonBehaviour<BonusTaskManager>.I.GetRewardSum();
		// Piasters are loaded before adding the reward and saved afterwards, so the reward adds to
		// the stored value.
		UserData.I.LoadPiasters();
		UserData.I.Piasters += reward;
		UserData.I.SavePiasters();

		// Saved before StartLevel, while CurrentLevel.Number still names the finished level.
		UserData.I.SaveDump(new DumpLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number, level.Expert, LocalSingletonBehaviour<UpgradesManager>.I.Upgrades, tasks));

		LocalSingletonBehaviour<LevelLoopManager>.I.AchievmentHandlerLevels();
		LocalSingletonBehaviour<LevelLoopManager>.I.AchievmentHandlerTasks();
		LocalSingletonBehaviour<LevelLoopManager>.I.AchievmentHandlerWorlds();

		// On the last level there is no successor, so the same level restarts.
		if (LevelsData.I.IsExist(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number + 1))
		{
			LocalSingletonBehaviour<LevelInitManager>.I.StartLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number + 1);
		}
		else
		{
			LocalSingletonBehaviour<LevelInitManager>.I.StartLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);
		}
	}

	/// <summary>
	/// Same saving steps as IENextLevel, without the achievement handlers, then moves one level
	/// back. On the first level it restarts instead.
	/// </summary>
	private IEnumerator IEBackLevel()
	{
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
		var tasks = GetDoneTasks(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.BonusTasks);
		var level = LevelsData.I.GetLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);

		LocalSingletonBehaviour<BonusTaskManager>.I.DoneTask();
		var reward = LocalSingletonBehaviour<BonusTaskManager>.I.GetRewardSum();
		UserData.I.LoadPiasters();
		UserData.I.Piasters += reward;
		UserData.I.SavePiasters();

		UserData.I.SaveDump(new DumpLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number, level.Expert, LocalSingletonBehaviour<UpgradesManager>.I.Upgrades, tasks));
		if (LevelsData.I.IsExist(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number - 1))
		{
			LocalSingletonBehaviour<LevelInitManager>.I.StartLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number - 1);
		}
		else
		{
			LocalSingletonBehaviour<LevelInitManager>.I.StartLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);
		}
	}

	private IEnumerator IERestartLevel()
	{
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
		LocalSingletonBehaviour<LevelInitManager>.I.StartLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);
	}

	private IEnumerator IERestartScene()
	{
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
		// Reloads whatever scene is current, so the changed achievements are read again.
		TransitionManager.I.LoadScene(TransitionManager.I.GetIDCurrentScene());
	}

	#region Handler Generator

	public void AchievmentHandlerLevels(int numberLevel)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passlevels", numberLevel));
	}

	public void AchievmentHandlerTasks(int numberLevel)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passtasks", numberLevel));
	}

	/// <summary>
	/// Posts a world achievement only for levels 20, 40 and 60, always with value 1. Any other
	/// level number posts nothing.
	/// </summary>
	public void AchievmentHandlerWorlds(int level)
	{
		switch (level)
		{
			case 20:
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld1", 1));
				break;
			case 40:
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld2", 1));
				break;
			case 60:
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld3", 1));
				break;
		}
	}
	#endregion

	#endregion
}
