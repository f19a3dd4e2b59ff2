/*
 * Loads level definitions from Levels/Levels.txt under StreamingAssets and parses its JSON
 * "levels" array with WyrmTale's JSON type. The results are kept as Level objects keyed by level
 * number. LoadLevels starts the Cr_LoadLevels coroutine, and IsLoaded turns true only after every
 * level is parsed. GetLevel, IsExist and GetLevels see nothing before then. Order names are
 * resolved to ingredients through GameConst.GetIngredientWithName.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using WyrmTale;

public class LevelsData : GlobalSingletonBehaviour<LevelsData>
{
	private const string _fileLevels = "Levels.txt";

	private Coroutine cr_loadlevels;

	private Dictionary<int, Level> Levels = new Dictionary<int, Level>();

	private JSON[] _arrayJson;

	public bool IsLoaded { get; set; }

	public JSON[] ArrayJson => _arrayJson;

	/// <summary>
	/// Starts at most one load. cr_loadlevels is never cleared, so once the coroutine has started,
	/// later calls do nothing even if it ended without setting IsLoaded.
	/// </summary>
	public void LoadLevels()
	{
		if (!IsLoaded && cr_loadlevels == null)
		{
			cr_loadlevels = StartCoroutine(Cr_LoadLevels());
		}
	}

	public IEnumerator Cr_LoadLevels()
	{
		string serializedJSON;
		// On Android and WebGL the StreamingAssets path is not a plain file path, so it is fetched
		// through WWW and the coroutine waits for the download. Elsewhere the file is read
		// synchronously.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WebGLPlayer)
		{
			string filePath = Application.streamingAssetsPath + "/Levels/Levels.txt";
			if (!filePath.Contains("://"))
			{
				filePath = "file://" + filePath;
			}
			WWW www = new WWW(filePath);
			yield return www;
			serializedJSON = www.text;
		}
		else
		{
			serializedJSON = File.ReadAllText(Application.streamingAssetsPath + "/Levels/Levels.txt");
		}
		JSON json = new JSON();
		json.serialized = serializedJSON;
		JSON[] levelsJson = _arrayJson = json.ToArray<JSON>("levels");
		// Parsing below runs in one frame after the optional wait, and Levels is rebuilt from
		// scratch each time.
		Levels = new Dictionary<int, Level>();
		int levelCount = levelsJson.Length;
		int number = 0;
		int time = 0;
		int goal = 0;
		int expert = 0;
		int maxBonus = 0;
		int type = 0;
		int arrivalTime = 0;
		int delay = 0;
		int upgradeValue = 0;
		int taskValue = 0;
		// Within a level, a repeated table number keeps the first table, checked through
		// TableIsExist, and a repeated upgrade or bonus-task key keeps its first value. A repeated
		// level number across levels makes Levels.Add throw, which ends the coroutine with
		// IsLoaded still false.
		for (int i = 0; i < levelCount; i++)
		{
			number = levelsJson[i].ToInt("number");
			time = levelsJson[i].ToInt("time");
			goal = levelsJson[i].ToInt("goal");
			expert = levelsJson[i].ToInt("expert");
			maxBonus = levelsJson[i].ToInt("maxBonus");
			List<Table> tables = new List<Table>();
			Dictionary<string, int> upgrades = new Dictionary<string, int>();
			Dictionary<string, int> bonusTasks = new Dictionary<string, int>();
			JSON[] tablesJson = levelsJson[i].ToArray<JSON>("tables");
			JSON[] upgradesJson = levelsJson[i].ToArray<JSON>("upgrades");
			JSON[] bonusTasksJson = levelsJson[i].ToArray<JSON>("bonusTasks");
			for (int j = 0; j < tablesJson.Length; j++)
			{
				string tag = tablesJson[j].ToString("tag");
				int tableNumber = tablesJson[j].ToInt("number");
				if (TableIsExist(tables, tableNumber))
				{
					continue;
				}
				List<Client> clients = new List<Client>();
				JSON[] customersJson = tablesJson[j].ToArray<JSON>("customers");
				for (int k = 0; k < customersJson.Length; k++)
				{
					type = customersJson[k].ToInt("type");
					arrivalTime = customersJson[k].ToInt("time");
					delay = customersJson[k].ToInt("delay");
					List<string> orderNames = customersJson[k].ToArray<string>("orders").OfType<string>().ToList();
					List<ClientOrder> orders = new List<ClientOrder>();
					for (int l = 0; l < orderNames.Count; l++)
					{
						if (!string.IsNullOrEmpty(orderNames[l]))
						{
							// Empty order names are skipped; an unknown name gives a null
							// Ingredient, which is still wrapped in a ClientOrder.
							orders.Add(new ClientOrder(GameConst.GetIngredientWithName(orderNames[l])));
						}
					}
					clients.Add(new Client(type, arrivalTime, delay, orders));
				}
				tables.Add(new Table(tag, tableNumber, clients));
			}
			for (int m = 0; m < upgradesJson.Length; m++)
			{
				string key = upgradesJson[m].ToString("key");
				upgradeValue = upgradesJson[m].ToInt("value");
				if (!upgrades.ContainsKey(key))
				{
					upgrades.Add(key, upgradeValue);
				}
			}
			for (int n = 0; n < bonusTasksJson.Length; n++)
			{
				string taskKey = bonusTasksJson[n].ToString("key");
				taskValue = bonusTasksJson[n].ToInt("value");
				if (!bonusTasks.ContainsKey(taskKey))
				{
					bonusTasks.Add(taskKey, taskValue);
				}
			}
			Level level = new Level(number, time, goal, expert, maxBonus, tables, upgrades, bonusTasks);
			Levels.Add(number, level);
		}
		IsLoaded = true;
	}

	public bool TableIsExist(List<Table> tables, int number)
	{
		foreach (Table table in tables)
		{
			if (table != null && table.Number == number)
			{
				return true;
			}
		}
		return false;
	}

	private void AddText(FileStream fs, string value)
	{
		byte[] bytes = new UTF8Encoding(encoderShouldEmitUTF8Identifier: true).GetBytes(value);
		fs.Write(bytes, 0, bytes.Length);
	}

	public bool IsExist(int number)
	{
		if (Levels.ContainsKey(number))
		{
			return true;
		}
		return false;
	}

	public Dictionary<int, Level> GetLevels()
	{
		return Levels;
	}

	public Level GetLevel(int number)
	{
		if (Levels.ContainsKey(number))
		{
			return Levels[number];
		}
		return null;
	}

	/// <summary>
	/// Levels starts as the empty dictionary from its initializer, so this is 0 until Cr_LoadLevels
	/// fills it.
	/// </summary>
	public int CountLevels
	{
		get
		{
			if (Levels != null)
			{
				return Levels.Count();
			}
			return ArrayJson.Length;
		}
	}
}
