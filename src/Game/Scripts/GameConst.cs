/*
 * Holds static lookup tables for ingredients and how they combine, plus linear-search helpers over
 * them. ingredientIds maps an integer key to an Ingredient built from two strings and an integer.
 * The lookups find an entry by Value, SpriteId or Name, and return null when nothing matches, or
 * int.MinValue when the key is asked for. combineIds maps each of those integers to a list of
 * further integers that can be added to it. GetTimeWaitForCustomers reads the player's final
 * upgrades for a world from UserData and counts how many of the nine decor keys are above level 1.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameConst
{
	/// <summary>
	/// Every key equals the integer of some ingredientIds entry, and every listed number added to
	/// its key gives another such integer whose name joins both parts. For example, key 1000
	/// ("Meat01") with 10000 ("Sauce01") gives 11000 ("Meat01+Sauce01"), and key 11000 with 100000
	/// ("Bread01") gives 111000 ("Meat01+Bread01+Sauce01"). Keys 0, 1001 to 4001 and 1000001 to
	/// 1000003 map to empty lists. Those empty lists are returned as-is, while an integer that is
	/// not a key at all gives null.
	/// </summary>
	public static readonly Dictionary<int, List<int>> combineIds = new Dictionary<int, List<int>>
	{
		{
			0,
			new List<int>()
		},
		{
			1001,
			new List<int>()
		},
		{
			2001,
			new List<int>()
		},
		{
			3001,
			new List<int>()
		},
		{
			4001,
			new List<int>()
		},
		{
			1000,
			new List<int>
			{
				10000,
				20000,
				30000,
				100000,
				200000,
				300000,
				110000,
				120000,
				130000,
				210000,
				220000,
				230000,
				310000,
				320000,
				330000
			}
		},
		{
			2000,
			new List<int>
			{
				10000,
				20000,
				30000,
				100000,
				200000,
				300000,
				110000,
				120000,
				130000,
				210000,
				220000,
				230000,
				310000,
				320000,
				330000
			}
		},
		{
			3000,
			new List<int>
			{
				10000,
				20000,
				30000,
				100000,
				200000,
				300000,
				110000,
				120000,
				130000,
				210000,
				220000,
				230000,
				310000,
				320000,
				330000
			}
		},
		{
			4000,
			new List<int>
			{
				10000,
				20000,
				30000,
				100000,
				200000,
				300000,
				110000,
				120000,
				130000,
				210000,
				220000,
				230000,
				310000,
				320000,
				330000
			}
		},
		{
			11000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			21000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			31000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			12000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			22000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			32000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			13000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			23000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			33000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			14000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			24000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			34000,
			new List<int>
			{
				100000,
				200000,
				300000
			}
		},
		{
			101000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			201000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			301000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			102000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			202000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			302000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			103000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			203000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			303000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			104000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			204000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			304000,
			new List<int>
			{
				10000,
				20000,
				30000
			}
		},
		{
			1000001,
			new List<int>()
		},
		{
			1000002,
			new List<int>()
		},
		{
			1000003,
			new List<int>()
		}
	};

	/// <summary>
	/// The nine upgrade keys checked by GetTimeWaitForCustomers, so its result ranges from 0 to 9.
	/// </summary>
	private static readonly List<string> DecorUpgrades = new List<string>
	{
		"Table01",
		"Table02",
		"Table03",
		"Table04",
		"Table05",
		"Floor",
		"FloorCustomers",
		"Furniture",
		"Walls"
	};

	/// <summary>
	/// Keys run from -4 to 91. Entries -4 to 9 are built with isEmpty set and 10 to 91 without it.
	/// The integer passed to each entry is distinct across the table, so GetIngredientWithValue and
	/// GetTypeWithValue can match at most one entry. Composite integers are the sums of their
	/// parts, e.g. 1000 + 100000 + 10000 = 111000 for "Meat01+Bread01+Sauce01".
	/// </summary>
	public static readonly Dictionary<int, Ingredient> ingredientIds = new Dictionary<int, Ingredient>
	{
		{
			-1,
			new Ingredient("000_Meat01", 1001, "Meat01_raw", isEmpty: true)
		},
		{
			-2,
			new Ingredient("000_Meat02", 2001, "Meat02_raw", isEmpty: true)
		},
		{
			-3,
			new Ingredient("000_Meat03", 3001, "Meat03_raw", isEmpty: true)
		},
		{
			-4,
			new Ingredient("000_Meat04", 4001, "Meat04_raw", isEmpty: true)
		},
		{
			0,
			new Ingredient("000_BurntFood", 0, "_BurntFood", isEmpty: true)
		},
		{
			1,
			new Ingredient("001_Fruit01", 1, "Fruit01", isEmpty: true)
		},
		{
			2,
			new Ingredient("002_Fruit02", 2, "Fruit02", isEmpty: true)
		},
		{
			3,
			new Ingredient("003_Fruit03", 3, "Fruit03", isEmpty: true)
		},
		{
			4,
			new Ingredient("004_Juice01", 11, "Fruit01+Juice", isEmpty: true)
		},
		{
			5,
			new Ingredient("005_Juice02", 12, "Fruit02+Juice", isEmpty: true)
		},
		{
			6,
			new Ingredient("006_Juice03", 13, "Fruit03+Juice", isEmpty: true)
		},
		{
			7,
			new Ingredient("007_juice01_ice", 111, "Fruit01+Juice+Ice", isEmpty: true)
		},
		{
			8,
			new Ingredient("008_juice02_ice", 112, "Fruit02+Juice+Ice", isEmpty: true)
		},
		{
			9,
			new Ingredient("009_juice03_ice", 113, "Fruit03+Juice+Ice", isEmpty: true)
		},
		{
			10,
			new Ingredient("010_Meat01", 1000, "Meat01")
		},
		{
			11,
			new Ingredient("027_Meat02", 2000, "Meat02")
		},
		{
			12,
			new Ingredient("043_Meat03", 3000, "Meat03")
		},
		{
			13,
			new Ingredient("059_Meat04", 4000, "Meat04")
		},
		{
			14,
			new Ingredient("014_Meat01_Souse01", 11000, "Meat01+Sauce01")
		},
		{
			15,
			new Ingredient("015_Meat01_Souse02", 21000, "Meat01+Sauce02")
		},
		{
			16,
			new Ingredient("016_Meat01_Souse03", 31000, "Meat01+Sauce03")
		},
		{
			17,
			new Ingredient("031_Meat02_Souse01", 12000, "Meat02+Sauce01")
		},
		{
			18,
			new Ingredient("032_Meat02_Souse02", 22000, "Meat02+Sauce02")
		},
		{
			19,
			new Ingredient("033_Meat02_Souse03", 32000, "Meat02+Sauce03")
		},
		{
			20,
			new Ingredient("047_Meat03_Souse01", 13000, "Meat03+Sauce01")
		},
		{
			21,
			new Ingredient("048_Meat03_Souse02", 23000, "Meat03+Sauce02")
		},
		{
			22,
			new Ingredient("049_Meat03_Souse03", 33000, "Meat03+Sauce03")
		},
		{
			23,
			new Ingredient("063_Meat04_Souse01", 14000, "Meat04+Sauce01")
		},
		{
			24,
			new Ingredient("064_Meat04_Souse02", 24000, "Meat04+Sauce02")
		},
		{
			25,
			new Ingredient("065_Meat04_Souse03", 34000, "Meat04+Sauce03")
		},
		{
			26,
			new Ingredient("011_Meat01_Bread01", 101000, "Meat01+Bread01")
		},
		{
			27,
			new Ingredient("012_Meat01_Bread02", 201000, "Meat01+Bread02")
		},
		{
			28,
			new Ingredient("013_Meat01_Bread03", 301000, "Meat01+Bread03")
		},
		{
			29,
			new Ingredient("028_Meat02_Bread01", 102000, "Meat02+Bread01")
		},
		{
			30,
			new Ingredient("029_Meat02_Bread02", 202000, "Meat02+Bread02")
		},
		{
			31,
			new Ingredient("030_Meat02_Bread03", 302000, "Meat02+Bread03")
		},
		{
			32,
			new Ingredient("044_Meat03_Bread01", 103000, "Meat03+Bread01")
		},
		{
			33,
			new Ingredient("045_Meat03_Bread02", 203000, "Meat03+Bread02")
		},
		{
			34,
			new Ingredient("046_Meat03_Bread03", 303000, "Meat03+Bread03")
		},
		{
			35,
			new Ingredient("060_Meat04_Bread01", 104000, "Meat04+Bread01")
		},
		{
			36,
			new Ingredient("061_Meat04_Bread02", 204000, "Meat04+Bread02")
		},
		{
			37,
			new Ingredient("062_Meat04_Bread03", 304000, "Meat04+Bread03")
		},
		{
			38,
			new Ingredient("017_Meat01_Bread01_Souse01", 111000, "Meat01+Bread01+Sauce01")
		},
		{
			39,
			new Ingredient("018_Meat01_Bread01_Souse02", 121000, "Meat01+Bread01+Sauce02")
		},
		{
			40,
			new Ingredient("019_Meat01_Bread01_Souse03", 131000, "Meat01+Bread01+Sauce03")
		},
		{
			41,
			new Ingredient("020_Meat01_Bread02_Souse01", 211000, "Meat01+Bread02+Sauce01")
		},
		{
			42,
			new Ingredient("021_Meat01_Bread02_Souse02", 221000, "Meat01+Bread02+Sauce02")
		},
		{
			43,
			new Ingredient("022_Meat01_Bread02_Souse03", 231000, "Meat01+Bread02+Sauce03")
		},
		{
			44,
			new Ingredient("023_Meat01_Bread03_Souse01", 311000, "Meat01+Bread03+Sauce01")
		},
		{
			45,
			new Ingredient("024_Meat01_Bread03_Souse02", 321000, "Meat01+Bread03+Sauce02")
		},
		{
			46,
			new Ingredient("025_Meat01_Bread03_Souse03", 331000, "Meat01+Bread03+Sauce03")
		},
		{
			47,
			new Ingredient("034_Meat02_Bread01_Souse01", 112000, "Meat02+Bread01+Sauce01")
		},
		{
			48,
			new Ingredient("035_Meat02_Bread01_Souse02", 122000, "Meat02+Bread01+Sauce02")
		},
		{
			49,
			new Ingredient("036_Meat02_Bread01_Souse03", 132000, "Meat02+Bread01+Sauce03")
		},
		{
			50,
			new Ingredient("037_Meat02_Bread02_Souse01", 212000, "Meat02+Bread02+Sauce01")
		},
		{
			51,
			new Ingredient("038_Meat02_Bread02_Souse02", 222000, "Meat02+Bread02+Sauce02")
		},
		{
			52,
			new Ingredient("039_Meat02_Bread02_Souse03", 232000, "Meat02+Bread02+Sauce03")
		},
		{
			53,
			new Ingredient("040_Meat02_Bread03_Souse01", 312000, "Meat02+Bread03+Sauce01")
		},
		{
			54,
			new Ingredient("041_Meat02_Bread03_Souse02", 322000, "Meat02+Bread03+Sauce02")
		},
		{
			55,
			new Ingredient("042_Meat02_Bread03_Souse03", 332000, "Meat02+Bread03+Sauce03")
		},
		{
			56,
			new Ingredient("050_Meat03_Bread01_Souse01", 113000, "Meat03+Bread01+Sauce01")
		},
		{
			57,
			new Ingredient("051_Meat03_Bread01_Souse02", 123000, "Meat03+Bread01+Sauce02")
		},
		{
			58,
			new Ingredient("052_Meat03_Bread01_Souse03", 133000, "Meat03+Bread01+Sauce03")
		},
		{
			59,
			new Ingredient("053_Meat03_Bread02_Souse01", 213000, "Meat03+Bread02+Sauce01")
		},
		{
			60,
			new Ingredient("054_Meat03_Bread02_Souse02", 223000, "Meat03+Bread02+Sauce02")
		},
		{
			61,
			new Ingredient("055_Meat03_Bread02_Souse03", 233000, "Meat03+Bread02+Sauce03")
		},
		{
			62,
			new Ingredient("056_Meat03_Bread03_Souse01", 313000, "Meat03+Bread03+Sauce01")
		},
		{
			63,
			new Ingredient("057_Meat03_Bread03_Souse02", 323000, "Meat03+Bread03+Sauce02")
		},
		{
			64,
			new Ingredient("058_Meat03_Bread03_Souse03", 333000, "Meat03+Bread03+Sauce03")
		},
		{
			65,
			new Ingredient("066_Meat04_Bread01_Souse01", 114000, "Meat04+Bread01+Sauce01")
		},
		{
			66,
			new Ingredient("067_Meat04_Bread01_Souse02", 124000, "Meat04+Bread01+Sauce02")
		},
		{
			67,
			new Ingredient("068_Meat04_Bread01_Souse03", 134000, "Meat04+Bread01+Sauce03")
		},
		{
			68,
			new Ingredient("069_Meat04_Bread02_Souse01", 214000, "Meat04+Bread02+Sauce01")
		},
		{
			69,
			new Ingredient("070_Meat04_Bread02_Souse02", 224000, "Meat04+Bread02+Sauce02")
		},
		{
			70,
			new Ingredient("071_Meat04_Bread02_Souse03", 234000, "Meat04+Bread02+Sauce03")
		},
		{
			71,
			new Ingredient("072_Meat04_Bread03_Souse01", 314000, "Meat04+Bread03+Sauce01")
		},
		{
			72,
			new Ingredient("073_Meat04_Bread03_Souse02", 324000, "Meat04+Bread03+Sauce02")
		},
		{
			73,
			new Ingredient("074_Meat04_Bread03_Souse03", 334000, "Meat04+Bread03+Sauce03")
		},
		{
			74,
			new Ingredient("0075_Bread01", 100000, "Bread01")
		},
		{
			75,
			new Ingredient("0076_Bread02", 200000, "Bread02")
		},
		{
			76,
			new Ingredient("0077_Bread03", 300000, "Bread03")
		},
		{
			77,
			new Ingredient("0078_Sauce01", 10000, "Sauce01")
		},
		{
			78,
			new Ingredient("0079_Sauce02", 20000, "Sauce02")
		},
		{
			79,
			new Ingredient("0080_Sauce03", 30000, "Sauce03")
		},
		{
			80,
			new Ingredient("0081_Bread01+Sauce01", 110000, "Bread01+Sauce01")
		},
		{
			81,
			new Ingredient("0082_Bread01+Sauce02", 120000, "Bread01+Sauce02")
		},
		{
			82,
			new Ingredient("0083_Bread01+Sauce03", 130000, "Bread01+Sauce03")
		},
		{
			83,
			new Ingredient("0084_Bread02+Sauce01", 210000, "Bread02+Sauce01")
		},
		{
			84,
			new Ingredient("0085_Bread02+Sauce02", 220000, "Bread02+Sauce02")
		},
		{
			85,
			new Ingredient("0086_Bread02+Sauce03", 230000, "Bread02+Sauce03")
		},
		{
			86,
			new Ingredient("0087_Bread03+Sauce01", 310000, "Bread03+Sauce01")
		},
		{
			87,
			new Ingredient("0088_Bread03+Sauce02", 320000, "Bread03+Sauce02")
		},
		{
			88,
			new Ingredient("0089_Bread03+Sauce03", 330000, "Bread03+Sauce03")
		},
		{
			89,
			new Ingredient("075_dessert01", 1000001, "Dessert01")
		},
		{
			90,
			new Ingredient("076_dessert02", 1000002, "Dessert02")
		},
		{
			91,
			new Ingredient("077_dessert03", 1000003, "Dessert03")
		}
	};

	/// <summary>
	/// Returns the list instance stored in combineIds, not a copy, so adding to or removing from it
	/// changes the table for every later caller. An empty list means a known id with nothing to
	/// combine; null means the id is not a key, e.g. 10000 (a sauce) or 111 (a juice).
	/// </summary>
	public static List<int> GetRequiredValuesWithID(int id)
	{
		foreach (int key in combineIds.Keys)
		{
			if (key == id)
			{
				return combineIds[key];
			}
		}
		return null;
	}

	/// <summary>
	/// Counts the decor keys whose final upgrade level in the given world is greater than 1; a key
	/// absent from the dictionary counts as not upgraded. Example: final upgrades {Table01: 2,
	/// Floor: 1, Walls: 3} give 2.
	/// </summary>
	public static int GetTimeWaitForCustomers(int world)
	{
		int count = 0;
		Dictionary<string, int> finalUpgrades = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(world);
		foreach (string decorUpgrade in DecorUpgrades)
		{
			if (finalUpgrades.ContainsKey(decorUpgrade) && finalUpgrades[decorUpgrade] > 1)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Compares with string.Equals, which is ordinal and case-sensitive, unlike
	/// GetIngredientWithName.
	/// </summary>
	public static bool SpriteIDIsExist(string value)
	{
		foreach (int key in ingredientIds.Keys)
		{
			if (ingredientIds[key].SpriteId.Equals(value))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the shared Ingredient object held in the table, so changes made to it by a caller
	/// are seen by every later lookup.
	/// </summary>
	public static Ingredient GetIngredientWithValue(int value)
	{
		foreach (int key in ingredientIds.Keys)
		{
			if (ingredientIds[key].Value.Equals(value))
			{
				return ingredientIds[key];
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan as SpriteIDIsExist but returns the matching entry itself; the match is
	/// case-sensitive and the result is null when no sprite id matches.
	/// </summary>
	public static Ingredient GetIngredientWithSpriteID(string spriteID)
	{
		foreach (int key in ingredientIds.Keys)
		{
			if (ingredientIds[key].SpriteId.Equals(spriteID))
			{
				return ingredientIds[key];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches case-insensitively by lowering both sides with the current culture's ToLower.
	/// LevelsData uses it to turn order names read from Levels.txt into Ingredients. A null name
	/// throws NullReferenceException, and an unknown name returns null.
	/// </summary>
	public static Ingredient GetIngredientWithName(string name)
	{
		foreach (Ingredient value in ingredientIds.Values)
		{
			if (value.Name.ToLower().Equals(name.ToLower()))
			{
				return value;
			}
		}
		return null;
	}

	/// <summary>
	/// Inverse lookup from an Ingredient Value back to its dictionary key, e.g. 11000 gives 14.
	/// int.MinValue is the no-match result, since every real key lies between -4 and 91.
	/// </summary>
	public static int GetTypeWithValue(int value)
	{
		foreach (int key in ingredientIds.Keys)
		{
			if (ingredientIds[key].Value.Equals(value))
			{
				return key;
			}
		}
		return int.MinValue;
	}
}
