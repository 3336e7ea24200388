/*
 * Passes each call straight to Unity's PlayerPrefs with the same key, value and default. A key
 * that is missing, or that holds another type, reads back as the given default. Save asks
 * PlayerPrefs to write out pending changes.
 */
using UnityEngine;

namespace Torveria.Platforms
{
	/// <summary>
	/// Keeps the values in Unity's local key-value store.
	/// </summary>
	public class PlatformStore
	{
		public bool HasKey(string key) => PlayerPrefs.HasKey(key);
		public int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
		public void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
		public string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
		public void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
		public void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
		public void Save() => PlayerPrefs.Save();
	}
}
