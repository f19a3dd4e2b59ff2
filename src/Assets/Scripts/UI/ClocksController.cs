/*
 * Writes the count it is given as decimal text into one TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class ClocksController : LocalSingletonBehaviour<ClocksController>
{
	[SerializeField]
	private TextMeshProUGUI textClients;

	public void UpdateClients(int count)
	{
		textClients.text = count.ToString();
	}
}
