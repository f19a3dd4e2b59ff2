using System.Collections.Generic;
using UnityEngine;

// Gathers from a level's clients what the guide of the pause window shows.
public class GuideGameManager : LocalSingletonBehaviour<GuideGameManager>
{
	public class GuideData
	{
		public List<int> ClientTypes = new List<int>();

		public List<string> Dishes = new List<string>();
	}

	public GuideData GetCurrentLevelGuideData(int levelNumber)
	{
		GuideData data = new GuideData();
		foreach (Table table in GlobalSingletonBehaviour<LevelsData>.I.GetLevel(levelNumber).Tables)
		{
			foreach (Client client in table.Clients)
			{
				if (!data.ClientTypes.Contains(client.Type))
				{
					data.ClientTypes.Add(client.Type);
				}
				foreach (ClientOrder order in client.Orders)
				{
					// Unknown order names leave no ingredient.
					if (order.ingredient == null)
					{
						continue;
					}
					// "001_Fruit01" is shown as "Fruit01".
					string dish = order.ingredient.Name.Substring(order.ingredient.Name.IndexOf('_') + 1);
					if (!data.Dishes.Contains(dish))
					{
						data.Dishes.Add(dish);
					}
				}
			}
		}
		data.ClientTypes.Sort();
		return data;
	}
}
