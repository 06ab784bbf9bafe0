using System;
using System.IO;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Holds the loaded data set. The postfix ("A" or "B") names the set's folder under
/// Assets/Data/text and is kept in PlayerPrefs, so the choice survives a restart.
/// </summary>
public static class DataContainer<T> where T : class, IDataSet
{
	const string POSTFIX_KEY = "DataContainer.Postfix";

	static T data;

	// A restart of the engine (tests) loads the data again.
	static DataContainer()
	{
		Engine.Resetting += () => { data = null; };
	}

	/// <summary>
	/// Loaded on first use.
	/// </summary>
	public static T Data
	{
		get
		{
			if (data == null)
			{
				Reload();
			}
			return data;
		}
	}

	public static string GetPostfix()
	{
		return PlayerPrefs.GetString(POSTFIX_KEY, "A");
	}

	/// <summary>
	/// Only keeps the choice; Reload loads the set.
	/// </summary>
	public static void SetPostfix(string postfix)
	{
		PlayerPrefs.SetString(POSTFIX_KEY, postfix);
		PlayerPrefs.Save();
	}

	public static void Reload()
	{
		string postfix = GetPostfix();
		string path = Path.Combine(AppContext.BaseDirectory, "Assets/Data/text/" + postfix);

		data = JsonReader.Deserialize<T>(File.ReadAllText(Path.Combine(path, "root.txt")));
		data.OnLoad(path, postfix);
	}
}
