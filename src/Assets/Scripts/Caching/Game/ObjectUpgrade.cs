using System.Collections.Generic;
using System.Linq;
using System;
using Cyvatix.Core;
using UnityEngine;

public class ObjectUpgrade
{
	public string Key { get; set; }

	public List<int> Values = new List<int>();

	public ObjectUpgrade(string key, List<int> values)
	{
		Key = key;
		Values = values;
	}

	/// <summary>
	/// Each list entry adds the config value of "Key_entry" from the current world's cost column.
	/// Floor, FloorCustomers, Furniture and Walls price every entry as level 2. Key "X" with Values
	/// [1, 2] costs X_1 plus X_2.
	/// </summary>
	public int GetFullCost()
	{
		var fullCost = 0;
		foreach (var item in Values)
		{
			var worldIndex = "CostUpgradeWorld" + (int) LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld;
			if (Key == "FloorCustomers" || Key == "Floor" || Key == "Furniture" || Key == "Walls")
			{
				var resName = Key + "_" + 2;
				fullCost +=
					Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(resName, worldIndex));
				continue;
			}

			var name = Key + "_" + item;
			fullCost += Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(name, worldIndex));
		}

		return fullCost;
	}

	/// <summary>
	/// Returns the highest level, and throws on an empty list, as Max does.
	/// </summary>
	public int Value => Values.Max();
}
