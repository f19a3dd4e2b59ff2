/*
 * Prepares the shop scene. It waits for the scene managers to appear, picks the level and world
 * from the transition target, and hands saved upgrades to the managers and plate groups. It then
 * starts any tutorials whose conditions hold and publishes money and client counts to the UI. The
 * starting flag is true from Start until the intro fade ends, and again once a level load begins,
 * so StartLevel ignores requests in both windows; UIStartLevel is the entry point for leaving the
 * shop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class ShopInitManager : LocalSingletonBehaviour<ShopInitManager>
{
	public Level CurrentLevel
	{
		get
		{
			return this.currentLevel;
		}
	}

	/// <summary>
	/// Effects are forced in before DoInit so setup runs behind the screen cover, then faded out.
	/// starting is cleared only after the fade has finished.
	/// </summary>
	private IEnumerator Start()
	{
		this.starting = true;
		LocalSingletonBehaviour<AchievementManager>.I.DoInit();
		LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
		yield return base.StartCoroutine(this.DoInit());
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		this.starting = false;
		yield break;
	}

	/// <summary>
	/// Each wait loop yields one frame at a time until that local singleton exists, because later
	/// steps call into all four.
	/// </summary>
	private IEnumerator DoInit()
	{
		while (LocalSingletonBehaviour<UpgradesManager>.I == null)
		{
			yield return null;
		}
		while (LocalSingletonBehaviour<EnvironmentManager>.I == null)
		{
			yield return null;
		}
		while (LocalSingletonBehaviour<TutorialManager>.I == null)
		{
			yield return null;
		}
		while (LocalSingletonBehaviour<CustomerManager>.I == null)
		{
			yield return null;
		}
		// A TargetLevel of 0 falls back to level 1.
		if (!GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(0))
		{
			this.currentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
		}
		else
		{
			this.currentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(1);
		}
		int worldNum = GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
		this.CurrentWorld = (Worlds)worldNum;
		// The same upgrade dictionary, for the current scene world, feeds UpgradesManager,
		// EnvironmentManager and every plate upgrade parent below.
		Dictionary<string, int> finalUpgradesForShop = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgradesForShop(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
		LocalSingletonBehaviour<UpgradesManager>.I.DoInit(finalUpgradesForShop, true);
		LocalSingletonBehaviour<EnvironmentManager>.I.DoInit(worldNum, finalUpgradesForShop);
		// This is the cost of the second tray upgrade in this world. The config key is
		// KitchenStove1TraiesNum_2, and the property is CostUpgradeWorld followed by the world
		// number, e.g. CostUpgradeWorld1.
		int traysUpgradeCost = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", "KitchenStove1TraiesNum", 2), "CostUpgradeWorld" + (int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld));
		int lastPassedLevel = this.GetLastPassedLevel(GlobalSingletonBehaviour<UserData>.I.LoadedDumps);
		// The Shop tutorial runs only on target level 2, when the tray upgrade is at 1 or below,
		// the player has enough money for that upgrade, and the last passed level index is 1 or
		// lower.
		if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(2) && LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("KitchenStove1TraiesNum") <= 1 && GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()) >= traysUpgradeCost && lastPassedLevel <= 1)
		{
			LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Shop");
		}
		// An artifact value of -1 is treated as not owned.
		bool noSpeedWaiter = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter").Equals(-1);
		if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(4) && noSpeedWaiter)
		{
			LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Collection");
		}
		// Tables come from the level before the target, while the day number and clock below use
		// currentLevel.
		LocalSingletonBehaviour<CustomerManager>.I.SetActiveTables(GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel - 1).Tables);
		int parentCount = this.plateUpgradeParents.Length;
		for (int i = 0; i < parentCount; i++)
		{
			this.plateUpgradeParents[i].Init(finalUpgradesForShop);
		}
		LocalSingletonBehaviour<UIManagerShop>.I.SetDayNumber(this.currentLevel.Number);
		int clientCount = 0;
		// Sums clients over all tables of the current level; tables with 2 and 3 clients give 5.
		for (int j = 0; j < this.currentLevel.Tables.Count; j++)
		{
			clientCount += this.currentLevel.Tables[j].Clients.Count;
		}
		LocalSingletonBehaviour<ClocksController>.I.UpdateClients(clientCount);
		Debug.Log("OnScoresCountChanged");
		// ScoreBar listens for this name and shows the amount as money.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged", GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));
		// Checked first so a shop track that is already playing is not started again; the track
		// loops.
		if (!SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop")))
		{
			SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"), AudioManager.TypesAudioSource.Music, true);
		}
		GlobalSingletonBehaviour<UserData>.I.LoadPiasters();
		yield break;
	}

	/// <summary>
	/// Stops the shop music with a 0.1 argument and plays the click sound before requesting the
	/// level, which StartLevel may still ignore.
	/// </summary>
	public void UIStartLevel()
	{
		if (SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop")))
		{
			SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"), 0.1f);
		}
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
		base.StartCoroutine(this.StartLevel());
	}

	private IEnumerator StartLevel()
	{
		// Blocks loading during the intro and on repeated clicks, since starting stays true after
		// the first load begins.
		if (this.starting)
		{
			yield break;
		}
		this.starting = true;
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
		yield break;
	}

	/// <summary>
	/// Returns the index of the first level not passed, or the last index when all are passed; an
	/// empty array gives 0. With dumps passed, passed, failed, the result is 2.
	/// </summary>
	private int GetLastPassedLevel(DumpLevel[] dumps)
	{
		int lastPassed = 0;
		int count = dumps.Length;
		for (int i = 0; i < count; i++)
		{
			lastPassed = i;
			if (!this.CheckLevelPassed(dumps[i]))
			{
				break;
			}
		}
		return lastPassed;
	}

	/// <summary>
	/// A null dump counts as not passed. Otherwise a level is passed when Scores is at or above
	/// that level's Goal.
	/// </summary>
	private bool CheckLevelPassed(DumpLevel dump)
	{
		return dump != null && (dump == null || dump.Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(dump.Number).Goal);
	}

	[SerializeField]
	private PlateUpgradeParent[] plateUpgradeParents;

	public Worlds CurrentWorld;

	[SerializeField]
	private RateUs _rateUsWindow;

	private bool starting;

	private Level currentLevel;
}
