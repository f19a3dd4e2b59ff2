/*
 * Loads four JSON files from StreamingAssets/Configs into lookup tables, keyed first by entry tag
 * and then by property name, and answers single-property queries against them. LoadConfigs starts
 * the loading coroutine once; the coroutine reads objects, customers, ingredients and artifacts in
 * that order, each with the same parse loop. Getters read the tables directly, so calls made
 * before the coroutine finishes see only the files parsed so far. Values are stored as the JSON
 * library returns them, and callers must cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ConfigsData : GlobalSingletonBehaviour<ConfigsData>
{
	/// <summary>
	/// Set as soon as loading starts, not when it ends, so it guards against a second load rather
	/// than signalling that the data is ready.
	/// </summary>
	public bool IsInit;
	// for base objects
	Dictionary<string, Dictionary<string, object>> objectConfigs = new Dictionary<string, Dictionary<string, object>>();
	/// <summary>
	/// Receives the inner table found by the last object lookup; the other three Properties fields
	/// play the same role for their tables.
	/// </summary>
	Dictionary<string, object> objectProperties;
	private const string _fileConfigUpdates = "Objects.json";

	// for customers
	Dictionary<string, Dictionary<string, object>> customersConfigs = new Dictionary<string, Dictionary<string, object>>();	
	Dictionary<string, object> customersProperties;
	const string _fileConfigCustomers = "Customers.json";

	// for ingredients
	Dictionary<string, Dictionary<string, object>> ingredientsConfigs = new Dictionary<string, Dictionary<string, object>>();
	Dictionary<string, object> ingredientsProperties;
	const string _fileConfigIngredients = "Ingredients.json";

	// for artifacts
	Dictionary<string, Dictionary<string, object>> artifactsConfigs = new Dictionary<string, Dictionary<string, object>>();	
	Dictionary<string, object> artifactsProperties;
	const string _fileConfigArtifacts = "Artifacts.json";

	/// <summary>
	/// Never cleared, so together with IsInit a second LoadConfigs call does nothing even after the
	/// coroutine ends.
	/// </summary>
	private Coroutine cr_LoadConfigs = null;
	public void LoadConfigs()
	{
        if (IsInit) return;

        if (cr_LoadConfigs == null)
		    cr_LoadConfigs = StartCoroutine(Cr_LoadConfigs());
	}

	public IEnumerator Cr_LoadConfigs()
	{
		// Set before the first yield, which StartCoroutine runs synchronously, so IsInit is
		// already true when LoadConfigs returns.
		IsInit = true;
		string jsonString;
		// On Android and iOS the streaming assets are read through WWW and yielded on, since
		// Android keeps them inside the package where File cannot open them; other platforms read
		// synchronously.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			var path = $"{Application.streamingAssetsPath}/Configs/{_fileConfigUpdates}";
			// if it doesn't on the right path it'll fix it
			if (!path.Contains("://")) path = "file://" + path;
			// Yielding the WWW resumes the coroutine once the download is done; its text is the
			// whole file.
			var www = new WWW(path); yield return www;
			jsonString = www.text;

		}
		else
		{
			jsonString = File.ReadAllText($"{Application.streamingAssetsPath}/Configs/{_fileConfigUpdates}");
		}
		WyrmTale.JSON json = new WyrmTale.JSON();
		json.serialized = jsonString;
		// Expected shape: {"objects":[{"tag":"oven","properties":[{"name":"speed","value":2}]}]},
		// which yields objectConfigs["oven"]["speed"] = 2.
		WyrmTale.JSON[] objects = json.ToArray<WyrmTale.JSON>("objects");
		for (int n = 0; n < objects.Length; n++)
		{
			string nameObjectConfig = objects[n].ToString("tag");
			WyrmTale.JSON[] properties = objects[n].ToArray<WyrmTale.JSON>("properties");
			Dictionary<string, object> propertiesTempDict = new Dictionary<string, object>();
			for (int j = 0; j < properties.Length; j++) // For each list (move, speed, etc)
			{
				string nameProp = properties[j].ToString("name");
				object valueProp = properties[j]["value"];
				// Dictionary.Add throws on a repeated property name, and a repeated tag throws at
				// the outer Add; either ends the coroutine and leaves the remaining files
				// unloaded.
				propertiesTempDict.Add(nameProp, valueProp);
			}
			objectConfigs.Add(nameObjectConfig, propertiesTempDict);
		}


		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			var path = $"{Application.streamingAssetsPath}/Configs/{_fileConfigCustomers}";
			// if it doesn't on the right path it'll fix it
			if (!path.Contains("://")) path = "file://" + path;
			var www = new WWW(path); yield return www;
			jsonString = www.text;
			// Only the customers file is echoed to the log on mobile.
			Debug.Log(jsonString);

		}
		else
		{
            jsonString = File.ReadAllText($"{Application.streamingAssetsPath}/Configs/{_fileConfigCustomers}");
        }
		json = new WyrmTale.JSON();
		json.serialized = jsonString;
		WyrmTale.JSON[] customers = json.ToArray<WyrmTale.JSON>("customers");
		for (int n = 0; n < customers.Length; n++)
		{
			string nameCustomerConfig = customers[n].ToString("tag");
			WyrmTale.JSON[] properties = customers[n].ToArray<WyrmTale.JSON>("properties");
			Dictionary<string, object> propertiesTempDict = new Dictionary<string, object>();
			for (int j = 0; j < properties.Length; j++) // For each list (move, speed, etc)
			{
				string nameProp = properties[j].ToString("name");
				object valueProp = properties[j]["value"];
				propertiesTempDict.Add(nameProp, valueProp);
			}
			customersConfigs.Add(nameCustomerConfig, propertiesTempDict);
		}


		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			var path = $"{Application.streamingAssetsPath}/Configs/{_fileConfigIngredients}";
			// if it doesn't on the right path it'll fix it
			if (!path.Contains("://")) path = "file://" + path;
			var www = new WWW(path); yield return www;
			jsonString = www.text;

		}
		else
		{
			jsonString = File.ReadAllText($"{Application.streamingAssetsPath}/Configs/{_fileConfigIngredients}");
		}
		json = new WyrmTale.JSON();
		json.serialized = jsonString;
		WyrmTale.JSON[] ingredients = json.ToArray<WyrmTale.JSON>("ingredients");
		for (int n = 0; n < ingredients.Length; n++)
		{
			string nameIngredientConfig = ingredients[n].ToString("tag");
			WyrmTale.JSON[] properties = ingredients[n].ToArray<WyrmTale.JSON>("properties");
			Dictionary<string, object> propertiesTempDict = new Dictionary<string, object>();
			for (int j = 0; j < properties.Length; j++) // For each list (move, speed, etc)
			{
				string nameProp = properties[j].ToString("name");
				object valueProp = properties[j]["value"];
				propertiesTempDict.Add(nameProp, valueProp);
			}
			ingredientsConfigs.Add(nameIngredientConfig, propertiesTempDict);
		}


		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			var path = $"{Application.streamingAssetsPath}/Configs/{_fileConfigArtifacts}";
			// if it doesn't on the right path it'll fix it
			if (!path.Contains("://")) path = "file://" + path;
			var www = new WWW(path); yield return www;
			jsonString = www.text;

		}
		else
		{
			jsonString = File.ReadAllText($"{Application.streamingAssetsPath}/Configs/{_fileConfigArtifacts}");
		}
		json = new WyrmTale.JSON();
		json.serialized = jsonString;
		WyrmTale.JSON[] artifacts = json.ToArray<WyrmTale.JSON>("artifacts");
		for (int n = 0; n < artifacts.Length; n++)
		{
			// Artifacts are keyed by their name field rather than tag.
			string nameArtifactConfig = artifacts[n].ToString("name");
			WyrmTale.JSON[] properties = artifacts[n].ToArray<WyrmTale.JSON>("properties");
			Dictionary<string, object> propertiesTempDict = new Dictionary<string, object>();
			for (int j = 0; j < properties.Length; j++) // For each list (move, speed, etc)
			{
				string nameProp = properties[j].ToString("name");
				object valueProp = properties[j]["value"];
				propertiesTempDict.Add(nameProp, valueProp);
			}
			artifactsConfigs.Add(nameArtifactConfig, propertiesTempDict);
		}
	}

	public object GetObjectPropertieValue(string nameConfig, string nameProp)
	{
		// Tag and property name must match the JSON case exactly; a missing tag or a missing
		// property both give null, e.g. ("oven","weight") returns null.
		if (objectConfigs.TryGetValue(nameConfig, out objectProperties))
		{
			objectProperties.TryGetValue(nameProp, out object value);
			return value;
		}
		return null;
	}

	public object GetCustomerPropertieValue(string nameConfig, string nameProp)
	{
		// Case-sensitive on both keys, like the object lookup.
		if (customersConfigs.TryGetValue(nameConfig, out customersProperties))
		{
			customersProperties.TryGetValue(nameProp, out object value);
			return value;
		}
		return null;
	}

	public object GetIngredientPropertieValue(string nameConfig, string nameProp)
	{
		// The tag is lowercased before lookup, so ingredient tags only match if they are lowercase
		// in the JSON; the property name is not lowercased, and a null nameConfig throws here.
		if (ingredientsConfigs.TryGetValue(nameConfig.ToLower(), out ingredientsProperties))
		{
			ingredientsProperties.TryGetValue(nameProp, out object value);
			return value;
		}
		return null;
	}

	public object GetArtifactPropertieValue(string nameConfig, string nameProp)
	{
		// Same lowercasing as ingredients, applied to the artifact name key.
		if (artifactsConfigs.TryGetValue(nameConfig.ToLower(), out artifactsProperties))
		{
			artifactsProperties.TryGetValue(nameProp, out object value);
			return value;
		}
		return null;
	}
}
