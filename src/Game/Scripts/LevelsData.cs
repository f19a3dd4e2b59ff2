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
		JSON jSON = new JSON();
		jSON.serialized = serializedJSON;
		JSON[] array = _arrayJson = jSON.ToArray<JSON>("levels");
		Levels = new Dictionary<int, Level>();
		int num = array.Length;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		int num9 = 0;
		int num10 = 0;
		int num11 = 0;
		for (int i = 0; i < num; i++)
		{
			num2 = array[i].ToInt("number");
			num3 = array[i].ToInt("time");
			num4 = array[i].ToInt("goal");
			num5 = array[i].ToInt("expert");
			num6 = array[i].ToInt("maxBonus");
			List<Table> list = new List<Table>();
			Dictionary<string, int> upgrades = new Dictionary<string, int>();
			Dictionary<string, int> bonusTasks = new Dictionary<string, int>();
			JSON[] array2 = array[i].ToArray<JSON>("tables");
			JSON[] array3 = array[i].ToArray<JSON>("upgrades");
			JSON[] array4 = array[i].ToArray<JSON>("bonusTasks");
			for (int j = 0; j < array2.Length; j++)
			{
				string tag = array2[j].ToString("tag");
				int num13 = array2[j].ToInt("number");
				if (TableIsExist(list, num13))
				{
					continue;
				}
				List<Client> list2 = new List<Client>();
				JSON[] array5 = array2[j].ToArray<JSON>("customers");
				for (int k = 0; k < array5.Length; k++)
				{
					num7 = array5[k].ToInt("type");
					num8 = array5[k].ToInt("time");
					num9 = array5[k].ToInt("delay");
					List<string> list3 = ((IEnumerable)array5[k].ToArray<string>("orders")).OfType<string>().ToList();
					List<ClientOrder> list4 = new List<ClientOrder>();
					for (int l = 0; l < list3.Count; l++)
					{
						if (!string.IsNullOrEmpty(list3[l]))
						{
							list4.Add(new ClientOrder(GameConst.GetIngredientWithName(list3[l])));
						}
					}
					list2.Add(new Client(num7, num8, num9, list4));
				}
				list.Add(new Table(tag, num13, list2));
			}
			for (int m = 0; m < array3.Length; m++)
			{
				string key = array3[m].ToString("key");
				num10 = array3[m].ToInt("value");
				if (!upgrades.ContainsKey(key))
				{
					upgrades.Add(key, num10);
				}
			}
			for (int n = 0; n < array4.Length; n++)
			{
				string key2 = array4[n].ToString("key");
				num11 = array4[n].ToInt("value");
				if (!bonusTasks.ContainsKey(key2))
				{
					bonusTasks.Add(key2, num11);
				}
			}
			Level value = new Level(num2, num3, num4, num5, num6, list, upgrades, bonusTasks);
			Levels.Add(num2, value);
		}
		IsLoaded = true;
	}

	public bool TableIsExist(List<Table> tables, int num)
	{
		foreach (Table table in tables)
		{
			if (table != null && table.Number == num)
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
