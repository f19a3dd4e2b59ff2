/*
 * Reads and writes the player's data as keyed values of the profile ProfilesManager marks current,
 * persisting it only through ProfilesManager.SaveProfile. The Piasters and settings setters skip
 * that call, so their changes wait for a later save. Collections come through GetData; callers
 * change the returned collection and then call SaveCurrentProfile. Per-level scores and task
 * progress feed LoadDumps, which rebuilds LoadedDumps; SaveDump and SetCurrentProfile both call
 * it. Money for a world is derived from those scores, CheatMoney and the recorded upgrade
 * spending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatix.Profiles;

// The player's progress and settings, kept in the current profile.
public class UserData : GlobalSingletonBehaviour<UserData>
{
	/// <summary>
	/// These are the keys under which each value sits in the profile; changing one leaves values
	/// saved under the old key unread.
	/// </summary>
	private const string KEY_SCORES = "scores";
	private const string KEY_TASKS = "tasks";
	private const string KEY_UPGRADES = "upgrades";
	private const string KEY_UPGRADES_COST = "upgradesCost";
	private const string KEY_PIASTERS = "piasters";
	private const string KEY_ARTIFACTS = "artifacts";
	private const string KEY_ACHIEVMENTS = "achievments";
	private const string KEY_CHEAT_MONEY = "cheatMoney";
	private const string KEY_VOLUME_SOUND = "volumeSound";
	private const string KEY_VOLUME_MUSIC = "volumeMusic";
	private const string KEY_MUTE_AUDIO = "muteAudio";
	private const string KEY_IS_FULLSCREEN = "isFullscreen";
	private const string KEY_DISABLE_TIPS = "disableTips";

	// Settings while no profile exists; a new profile starts with them.
	private float volumeSound = 1f;
	private float volumeMusic = 1f;
	private bool muteAudio;
	private bool isFullscreen;
	private bool disableTips;

	/// <summary>
	/// SetSetting raises these on every set, even when the value is unchanged and whether or not a
	/// profile exists.
	/// </summary>
	public event Action<float> OnVolumeSoundChanged;
	public event Action<float> OnVolumeMusicChanged;
	public event Action<bool> OnMuteAudioChanged;
	public event Action<bool> OnIsFullscreenChanged;
	public event Action<bool> OnDisableTipsChanged;

	/// <summary>
	/// Holds one entry per level known to LevelsData, in ascending number order; it is null until
	/// LoadDumps runs and after DeleteAllProfiles.
	/// </summary>
	public DumpLevel[] LoadedDumps { get; private set; }

	/// <summary>
	/// LoadDumps sets this true and DeleteAllProfiles sets it false; the public setter lets other
	/// code mark the dumps stale too.
	/// </summary>
	public bool DumpsIsActual { get; set; }

	private Profile CurrentProfile
	{
		get
		{
			return ProfilesManager.Instance.CurrentProfile;
		}
	}

	#region Profiles

	/// <summary>
	/// Creates the profile only when none has the name, then makes it current and loads its dumps.
	/// </summary>
	public Profile DoInit(string name)
	{
		Profile profile = ProfilesManager.Instance.GetProfile(name);
		if (profile == null)
		{
			profile = CreateProfile(name);
		}
		SetCurrentProfile(name);
		return profile;
	}

	public void SetCurrentProfile(string name)
	{
		// LoadDumps follows because the dumps read the new profile's scores.
		ProfilesManager.Instance.SetCurrentProfile(name, true);
		LoadDumps();
	}

	public ErrorCode AddProfile(string name)
	{
		// Null or empty names and taken names are refused with an error code; a newly created
		// profile does not become current here.
		if (string.IsNullOrEmpty(name))
		{
			return ErrorCode.fieldIsEmpty;
		}
		if (ProfilesManager.Instance.GetProfile(name) != null)
		{
			return ErrorCode.profileIsExit;
		}
		CreateProfile(name);
		return ErrorCode.none;
	}

	public Profile GetFirstProfile()
	{
		return ProfilesManager.Instance.GetProfiles().FirstOrDefault();
	}

	public void DeleteAllProfiles()
	{
		foreach (string name in ProfilesManager.Instance.Settings.ProfilesNames)
		{
			ProfilesManager.Instance.DeleteProfile(name);
		}
		ProfilesManager.Instance.SetCurrentProfile(string.Empty, true);
		// LoadedDumps stays null until LoadDumps runs again.
		LoadedDumps = null;
		DumpsIsActual = false;
	}

	private Profile CreateProfile(string name)
	{
		// Saved right away, so the profile is stored even if nothing else changes.
		Profile profile = ProfilesManager.Instance.CreateProfile(name);
		profile.SetValue(KEY_VOLUME_SOUND, volumeSound);
		profile.SetValue(KEY_VOLUME_MUSIC, volumeMusic);
		profile.SetValue(KEY_MUTE_AUDIO, muteAudio);
		profile.SetValue(KEY_IS_FULLSCREEN, isFullscreen);
		profile.SetValue(KEY_DISABLE_TIPS, disableTips);
		ProfilesManager.Instance.SaveProfile(profile);
		return profile;
	}

	private void SaveCurrentProfile()
	{
		Profile profile = CurrentProfile;
		if (profile != null)
		{
			ProfilesManager.Instance.SaveProfile(profile);
		}
	}

	// A value of the current profile; without a profile, an empty one that is not kept.
	private T GetData<T>(string key) where T : class, new()
	{
		Profile profile = CurrentProfile;
		if (profile == null)
		{
			return new T();
		}
		T data = profile.GetValue<T>(key);
		// A profile lacking the key gets a fresh collection, attached under that key before it is
		// returned.
		if (data == null)
		{
			data = new T();
			profile.SetValue(key, data);
		}
		return data;
	}

	private T GetValue<T>(string key, T valueWithoutProfile)
	{
		Profile profile = CurrentProfile;
		// With a profile, a missing key gives whatever Profile.GetValue returns, not
		// valueWithoutProfile.
		return profile != null ? profile.GetValue<T>(key) : valueWithoutProfile;
	}

	private void SetValue(string key, object value)
	{
		Profile profile = CurrentProfile;
		if (profile != null)
		{
			// Without a profile the value is dropped.
			profile.SetValue(key, value);
		}
	}

	#endregion

	#region Dumps

	public void LoadDumps()
	{
		// Levels without a saved score get a zero-score dump, so the array has no gaps. Example:
		// levels {3,1,2} with only level 2 scored give dumps 1(0), 2(saved), 3(0).
		List<DumpLevel> dumps = new List<DumpLevel>();
		foreach (int number in GlobalSingletonBehaviour<LevelsData>.I.GetLevels().Keys.OrderBy(number => number))
		{
			dumps.Add(GetDumpLevel(number) ?? new DumpLevel(number, 0));
		}
		LoadedDumps = dumps.ToArray();
		DumpsIsActual = true;
	}

	// Null for a level with no saved result.
	public DumpLevel GetDumpLevel(int number)
	{
		int scores;
		// Only a saved score makes a dump; task progress alone does not.
		if (!GetData<Dictionary<int, int>>(KEY_SCORES).TryGetValue(number, out scores))
		{
			return null;
		}
		DumpLevel dump = new DumpLevel(number, scores);
		Dictionary<string, bool> tasks;
		if (GetData<Dictionary<int, Dictionary<string, bool>>>(KEY_TASKS).TryGetValue(number, out tasks))
		{
			// Copied so that changes to the dump do not reach the saved table.
			dump.ProgressTasks = new Dictionary<string, bool>(tasks);
		}
		return dump;
	}

	public void SaveDump(DumpLevel dump)
	{
		Dictionary<int, int> scores = GetData<Dictionary<int, int>>(KEY_SCORES);
		int savedScores;
		// Only a higher score replaces the saved best. Example: with 120 saved, a new 90 keeps
		// 120, while a new 150 stores 150.
		if (!scores.TryGetValue(dump.Number, out savedScores) || dump.Scores > savedScores)
		{
			scores[dump.Number] = dump.Scores;
		}
		Dictionary<int, Dictionary<string, bool>> tasks = GetData<Dictionary<int, Dictionary<string, bool>>>(KEY_TASKS);
		Dictionary<string, bool> savedTasks;
		if (!tasks.TryGetValue(dump.Number, out savedTasks))
		{
			savedTasks = new Dictionary<string, bool>();
			tasks[dump.Number] = savedTasks;
		}
		foreach (KeyValuePair<string, bool> task in dump.ProgressTasks)
		{
			bool done;
			savedTasks.TryGetValue(task.Key, out done);
			// Tasks merge with OR, so a task once done stays done: saved true plus new false stays
			// true.
			savedTasks[task.Key] = done || task.Value;
		}
		SaveCurrentProfile();
		// Rebuilds LoadedDumps so they show the merged result.
		LoadDumps();
	}

	#endregion

	#region Upgrades and money

	/// <summary>
	/// Stores the upgrade level and adds its cost to the world's running total, which GetMoney
	/// subtracts. Example: costs of 30 and then 50 leave 80 spent.
	/// </summary>
	public void SaveUpgrade(int world, string key, int value, int cost)
	{
		Dictionary<int, Dictionary<string, int>> upgrades = GetData<Dictionary<int, Dictionary<string, int>>>(KEY_UPGRADES);
		Dictionary<string, int> worldUpgrades;
		if (!upgrades.TryGetValue(world, out worldUpgrades))
		{
			worldUpgrades = new Dictionary<string, int>();
			upgrades[world] = worldUpgrades;
		}
		worldUpgrades[key] = value;
		Dictionary<int, int> costs = GetData<Dictionary<int, int>>(KEY_UPGRADES_COST);
		int spent;
		costs.TryGetValue(world, out spent);
		costs[world] = spent + cost;
		SaveCurrentProfile();
	}

	// Replaces the world's bought upgrades and gives back what they cost.
	public void SaveUpgradesHard(int world, Dictionary<string, int> upgrades)
	{
		// The given levels are copied, so later changes by the caller do not reach the profile.
		GetData<Dictionary<int, Dictionary<string, int>>>(KEY_UPGRADES)[world] = new Dictionary<string, int>(upgrades);
		// Removing the spent total makes GetMoney count the world's scores in full again.
		GetData<Dictionary<int, int>>(KEY_UPGRADES_COST).Remove(world);
		SaveCurrentProfile();
	}

	// The world's bought upgrades merged with those the target level starts with.
	public Dictionary<string, int> GetFinalUpgrades(int world)
	{
		Dictionary<string, int> bought;
		if (!GetData<Dictionary<int, Dictionary<string, int>>>(KEY_UPGRADES).TryGetValue(world, out bought))
		{
			bought = new Dictionary<string, int>();
		}
		// A scene started without a target level plays level 1, as LevelInitManager does.
		int targetLevel = GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel;
		Level level = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(targetLevel.Equals(0) ? 1 : targetLevel);
		return GlobalSingletonBehaviour<TransitionManager>.I.GetFinalUpgrades(bought, level.ObjectsUpgrades);
	}

	public Dictionary<string, int> GetFinalUpgradesForShop(int world)
	{
		return GetFinalUpgrades(world);
	}

	// The best scores of the world's levels, less what its upgrades cost.
	public int GetMoney(int world)
	{
		// Starts from CheatMoney, adds the best score of each level in the world, then subtracts
		// the world's upgrade spending. Example: cheat 0, scores 100 and 200, spent 80 gives 220.
		int money = CheatMoney;
		foreach (KeyValuePair<int, int> scores in GetData<Dictionary<int, int>>(KEY_SCORES))
		{
			if (GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(scores.Key).Equals(world))
			{
				money += scores.Value;
			}
		}
		int spent;
		GetData<Dictionary<int, int>>(KEY_UPGRADES_COST).TryGetValue(world, out spent);
		return money - spent;
	}

	public int CheatMoney
	{
		get
		{
			// Zero while no profile exists; setting it saves at once.
			return GetValue(KEY_CHEAT_MONEY, 0);
		}
		set
		{
			SetValue(KEY_CHEAT_MONEY, value);
			SaveCurrentProfile();
		}
	}

	#endregion

	#region Piasters and artifacts

	public int Piasters
	{
		get
		{
			return GetValue(KEY_PIASTERS, 0);
		}
		set
		{
			// Observers get OnPiastreCountChanged with the new value, but nothing is saved until
			// SavePiasters.
			SetValue(KEY_PIASTERS, value);
			NotificationCenter.DefaultCenter().PostNotification(this, "OnPiastreCountChanged", value);
		}
	}

	public void LoadPiasters()
	{
		// Reassigns the stored count so observers are told the current value.
		Piasters = Piasters;
	}

	public void SavePiasters()
	{
		SaveCurrentProfile();
	}

	// -1 until bought.
	public int GetArtifact(string key)
	{
		int level;
		if (GetData<Dictionary<string, int>>(KEY_ARTIFACTS).TryGetValue(key, out level))
		{
			return level;
		}
		return -1;
	}

	public void SaveArtifact(string key, int level)
	{
		GetData<Dictionary<string, int>>(KEY_ARTIFACTS)[key] = level;
		SaveCurrentProfile();
	}

	#endregion

	#region Achievments

	// In the order of names; an achievement never saved starts without progress.
	public List<Achievment> GetAchievments(string[] names)
	{
		Dictionary<string, List<int>> saved = GetData<Dictionary<string, List<int>>>(KEY_ACHIEVMENTS);
		List<Achievment> achievments = new List<Achievment>();
		foreach (string name in names)
		{
			List<int> progress;
			saved.TryGetValue(name, out progress);
			// Copies the saved list, so the Achievment can change its progress without touching
			// the profile until SaveAchievment.
			achievments.Add(AchievementManager.CreateAchievment(name, progress != null ? new List<int>(progress) : new List<int>()));
		}
		return achievments;
	}

	public void SaveAchievment(Achievment achievment)
	{
		// Stores a copy of the progress, replacing the saved one.
		GetData<Dictionary<string, List<int>>>(KEY_ACHIEVMENTS)[achievment.Name] = new List<int>(achievment.Progress);
		SaveCurrentProfile();
	}

	#endregion

	#region Tutorials

	// True once the player turned tutorials off: the tutorial's own box and the settings' tips toggle are one switch.
	public bool GetTutorialTurnState()
	{
		return DisableTips;
	}

	public void SaveTutorialTurnState(bool value)
	{
		// Unlike the settings setters themselves, this path also saves the profile.
		DisableTips = value;
		SaveSettings();
	}

	#endregion

	#region Settings

	public float VolumeSound
	{
		get
		{
			return GetValue(KEY_VOLUME_SOUND, volumeSound);
		}
		set
		{
			SetSetting(KEY_VOLUME_SOUND, value, ref volumeSound, OnVolumeSoundChanged);
		}
	}

	public float VolumeMusic
	{
		get
		{
			return GetValue(KEY_VOLUME_MUSIC, volumeMusic);
		}
		set
		{
			SetSetting(KEY_VOLUME_MUSIC, value, ref volumeMusic, OnVolumeMusicChanged);
		}
	}

	public bool MuteAudio
	{
		get
		{
			return GetValue(KEY_MUTE_AUDIO, muteAudio);
		}
		set
		{
			SetSetting(KEY_MUTE_AUDIO, value, ref muteAudio, OnMuteAudioChanged);
		}
	}

	public bool IsFullscreen
	{
		get
		{
			return GetValue(KEY_IS_FULLSCREEN, isFullscreen);
		}
		set
		{
			SetSetting(KEY_IS_FULLSCREEN, value, ref isFullscreen, OnIsFullscreenChanged);
		}
	}

	public bool DisableTips
	{
		get
		{
			return GetValue(KEY_DISABLE_TIPS, disableTips);
		}
		set
		{
			SetSetting(KEY_DISABLE_TIPS, value, ref disableTips, OnDisableTipsChanged);
		}
	}

	/// <summary>
	/// The settings setters do not save; this writes them along with the rest of the profile.
	/// </summary>
	public void SaveSettings()
	{
		SaveCurrentProfile();
	}

	// Stores a setting and tells its listeners.
	private void SetSetting<T>(string key, T value, ref T valueWithoutProfile, Action<T> changed)
	{
		// With a profile, the fallback field keeps its old value, which the next new profile still
		// starts from.
		if (CurrentProfile != null)
		{
			CurrentProfile.SetValue(key, value);
		}
		else
		{
			valueWithoutProfile = value;
		}
		if (changed != null)
		{
			// Listeners run after the store, so reading the getter inside them gives the new
			// value.
			changed(value);
		}
	}

	#endregion
}
