using System;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Gives a data object a saved record. The record is kept in PlayerPrefs as JSON under a key of
/// the object and its data set, so each set keeps its own progress.
/// </summary>
public class ContextHolder<R> where R : new()
{
	[NonSerialized]
	public R record = new R();

	string contextKey;

	/// <summary>
	/// Reads the record kept under key; a new record when none was saved.
	/// </summary>
	internal void LoadContext(string key)
	{
		contextKey = key;

		string text = PlayerPrefs.GetString(key, string.Empty);
		record = string.IsNullOrEmpty(text) ? new R() : JsonReader.Deserialize<R>(text);
	}

	public void SaveContext()
	{
		PlayerPrefs.SetString(contextKey, JsonWriter.Serialize(record));
		PlayerPrefs.Save();
	}
}
