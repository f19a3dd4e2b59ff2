/*
 * Reads and writes single objects as binary-serialized files. Load and Save share one binder that
 * resolves every stored type name against the running assembly. The Profile and Settings methods
 * only fix the type and, for profiles, the file name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Cyvatix.Profiles;

public class BinData : MonoBehaviour
{
	public static T Load<T>(string path)
	{
		// The file is opened outside the try, so a missing file throws to the caller instead of
		// being renamed.
		FileStream fileStream = File.Open(path, FileMode.Open);
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new VersionDeserializationBinder();
		try
		{
			T dataObject = (T)formatter.Deserialize(fileStream);
			fileStream.Close();
			return dataObject;
		}
		catch (Exception e)
		{
			fileStream.Close();
			Debug.LogException(e);
			// An unreadable file is moved to path.bak, replacing any earlier backup, so it is not
			// retried on the next load. The caller gets null or a zero value.
			File.Move(path, path + ".bak", true);
			return default;
		}
	}

	public static void Save<T>(string path, T data)
	{
		Stream fileStream = File.Open(path, FileMode.Create);
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new VersionDeserializationBinder();
		formatter.Serialize(fileStream, data);
		fileStream.Close();
	}

	public static Profile LoadProfile(string profileFilePath)
	{
		return Load<Profile>(profileFilePath);
	}

	public static void SaveProfile(string profilesPath, Profile profile)
	{
		profilesPath = Path.Combine(profilesPath, profile.Name + ".profile");
          
		Save<Profile>(profilesPath, profile);
	}
      
	public static Settings LoadSettings(string profileFilePath)
	{
		return Load<Settings>(profileFilePath);
	}

	public static void SaveSettings(string path,Settings settings)
	{
		Save<Settings>(path, settings);
	}
     
	sealed class VersionDeserializationBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (string.IsNullOrEmpty(assemblyName) ||
				string.IsNullOrEmpty(typeName))
				return null;

			assemblyName = Assembly.GetExecutingAssembly().FullName;

			return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
		}
	}
}
