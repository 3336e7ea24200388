/*
 * Gathers stateless helpers used across the game: inclusive random numbers and chances,
 * camera-edge and widescreen position math, degree-based trig, lookup tables by difficulty and
 * player count, circle geometry, and JSON array and dictionary conversion through caller-supplied
 * converters. It also loads JSON and text from disk and finds the closest entry in float or
 * resolution lists. Randomness comes from UnityEngine.Random and camera values from Camera.main.
 */
using System;
using System.Collections.Generic;
using Defective.JSON;
using System.IO;
using Platypus.Core;
using UnityEngine;

public static class GameUtils
{
    public const bool IsDemo = false;

    /// <summary>
    /// Accepts the bounds in either order and includes both ends; the +1 is needed because the int
    /// overload of Random.Range excludes its upper bound, so Random(3, 1) draws from 1 to 3.
    /// </summary>
    public static int Random(int a, int b)
    {
	    if (a > b)
	    {
		    return UnityEngine.Random.Range(b, (a + 1));
	    }

	    return UnityEngine.Random.Range(a, (b + 1));
    }

    public static Camera GetCamera()
    {
	    return Camera.main;
    }

	/// <summary>
	/// Viewport (0,1) is the top-left corner and (1,0) the bottom-right, so converting only these
	/// two points gives all four edges in world units.
	/// </summary>
	public static void GetCameraBorderWorldSpace(out float left, out float right, out float top, out float bottom)
	{
		Camera camera = GetCamera();
		Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(0, 1));
		Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1, 0));
		top = topLeft.y;
		left = topLeft.x;
		right = bottomRight.x;
		bottom = bottomRight.y;
	}
	
	public static void DebugDrawBounds(float left, float right, float top, float bottom, Color color, float duration = 5f)
	{
		Vector2 topLeft = new Vector2(left, top);
		Vector2 topRight = new Vector2(right, top);
		Vector2 bottomLeft = new Vector2(left, bottom);
		Vector2 bottomRight = new Vector2(right, bottom);
		
		Debug.DrawLine(topLeft, topRight, color, duration);
		Debug.DrawLine(topRight, bottomRight, color, duration);
		Debug.DrawLine(bottomRight, bottomLeft, color, duration);
		Debug.DrawLine(bottomLeft, topLeft, color, duration);
	}


	/// <summary>
	/// Easier settings give larger values, from VeryEasy 4 down to Nasty 0; an unlisted value falls
	/// back to 3, the same as Easy.
	/// </summary>
	public static int GetDifficultyModifier(GameDifficulty difficulty)
	{
		switch (difficulty)
		{
		case GameDifficulty.VeryEasy: return 4;
		case GameDifficulty.Easy: return 3;
		case GameDifficulty.Medium: return 2;
		case GameDifficulty.Hard: return 1;
		case GameDifficulty.Nasty: return 0;
		default: return 3;
		}
	}

	public static Vector2 AdjustOriginalPosToWideScreen(Vector2 originalPos)
	{
		// On screens wider than 1.5:1, an x below 320 moves 100 units left and any other x moves
		// 100 units right: x 200 becomes 100 and x 400 becomes 500. Narrower screens return the
		// input unchanged.
		return GetCamera().aspect > 1.5f ? originalPos + Vector2.right * (originalPos.x < 320f ? -100 : 100) : originalPos;
	}
	
	public static float AdjustXToWideScreen(float x)
	{
		return GetCamera().aspect > 1.5f ? x + (x < 320f ? -100 : 100) : x;
	}



	/// <summary>
	/// Integer degree versions: Cost(90) is about 0.
	/// </summary>
	public static float Cost(int a)
	{
		return Mathf.Cos(a * Mathf.Deg2Rad);
	}
	
	public static float Sint(int a)
	{
		return Mathf.Sin(a * Mathf.Deg2Rad);
	}

	public static float Cos(float a)
	{
		return Mathf.Cos(a * Mathf.Deg2Rad);
	}
	
	public static float Sin(float a)
	{
		return Mathf.Sin(a * Mathf.Deg2Rad);
	}
	
	/// <summary>
	/// Spreads siblings apart by siblingBuffer steps: sortOrder 10, buffer 5 and index 2 give 20.
	/// With the default zero buffer the result is just sortOrder.
	/// </summary>
	public static int GetFinalSortingOrder(int sortOrder, int siblingBuffer = 0, int siblingIndex = 0)
	{
		return sortOrder + siblingIndex * siblingBuffer;
	}

	public static long UTCNowInMS()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public static float Fract(float x)
	{
		// Because Floor rounds down, negative inputs still give a part in [0, 1): Fract(-1.25) is
		// 0.75.
		return x - Mathf.Floor(x);
	}

	public static float GetPlayerCountDamageMultiplier(int playerCount)
	{
		// Damage falls as more players join; any count outside 1 to 4, including 0 or a negative
		// count, gets 0.3.
		switch (playerCount)
		{
			case 1: return 1.0f;
			case 2: return 0.7f;
			case 3: return 0.5f;
			case 4: return 0.4f;
			default: return 0.3f;
		}
	}

	public static float GetDifficultyDamageMultiplier(GameDifficulty difficulty)
	{
		// Only VeryEasy and Easy raise damage; every other value, including unlisted ones, gives
		// 1.
		switch (difficulty)
		{
			case GameDifficulty.VeryEasy: return 1.4f;
			case GameDifficulty.Easy: return 1.1f;
			case GameDifficulty.Medium: return 1f;
			case GameDifficulty.Hard: return 1f;
			case GameDifficulty.Nasty: return 1f;
			default: return 1f;
		}
	}

	public static Color ParseHTMLColor(string color)
	{
		// Any string that ColorUtility cannot parse comes back as magenta instead of failing.
		if (ColorUtility.TryParseHtmlString(color, out Color newColor))
		{
			return newColor;
		}

		return Color.magenta;
	}
	
	public static void AssertWarning(bool condition, string message)
	{
		if (!condition)
		{
			Debug.LogWarning(message);
		}
	}
	
	/// <summary>
	/// Starts at the midpoint C of a and b and moves along the unit perpendicular to ab by sqrt(r²
	/// − (|ab|/2)²). Example: a (0,0), b (2,0), r √2 gives C (1,0), offset 1 and perpendicular
	/// (0,1), so the result is (1,1), or (1,−1) with negativeSolution.
	/// </summary>
	public static Vector2 FindCircleCenter(Vector2 a, Vector2 b, float radius, bool negativeSolution = false)
	{
		Vector2 C = (a + b) / 2;
		
		float distAB = Vector2.Distance(a, b);
		float halfDistAB = distAB / 2;
		// A radius below half the chord only logs a warning; execution continues and the square
		// root below then yields NaN.
		if (radius < halfDistAB)
		{
			Debug.LogWarning("No circle can be formed with the given radius and points.");
		}
		
		float y = Mathf.Sqrt(radius * radius - halfDistAB * halfDistAB);
		Vector2 perp = b - a;
		float xAlt = -perp.y / distAB;
		float yAlt = perp.x / distAB;
		if (negativeSolution)
		{
			y *= -1;
		}

		Vector2 P = C + new Vector2(xAlt * y, yAlt * y);
		return P;
	}

    public static bool RandomChance(float chance)
    {
	    // Values at or below 0 always fail and values at or above 1 always pass, both without
	    // drawing a random number.
	    if(chance <= 0f) return false;
	    if(chance >= 1f) return true;
	    return UnityEngine.Random.Range(0f, 1f) < chance;
    }

    public static string GetGameVersionDetailed()
    {
	    string newGameVersion = $"{Application.version} {Globals.videoGameVersion} ({Application.platform})";
	    if (Application.isEditor) newGameVersion += " (Editor)";
	    // The " (Altered)" suffix is added only where Unity can check whether the build is genuine
	    // and the check fails.
	    if (Application.genuineCheckAvailable && !Application.genuine) newGameVersion += " (Altered)";

	    return newGameVersion;
    }



    public static JSONObject SerializeArray<T>(T[] values, Func<T, JSONObject> jsonCast)
    {
	    JSONObject jsonObject = new JSONObject(JSONObject.Type.Array);
	    foreach (T item in values)
	    {
		    // Null elements are added as null without being passed to jsonCast.
		    jsonObject.Add(item == null ? null : jsonCast(item));
	    }

	    return jsonObject;
    }
	
    public static T[] DeserializeArray<T>(JSONObject data, Func<JSONObject, T> jsonCast)
    {
	    // A non-array input only logs an error; the method still goes on to read its list.
	    if (!data.isArray)
	    {
		    Debug.LogError("Trying to deserialize something that is not an array as a List<>");
	    }

	    List<JSONObject> entries = data.list;
	    if (entries == null)
	    {
		    return new T[]{};
	    }

	    var arr = new T[entries.Count];
	    for (int i = 0; i < entries.Count; i++)
	    {
		    // Null entries become default(T), and a node with no list returns an empty array.
		    arr[i] = entries[i] == null ? default(T) : jsonCast(entries[i]);
	    }
	    
	    return arr;
	}

    /// <summary>
    /// Writes the dictionary as parallel "keys" and "values" arrays, where index i of each belongs
    /// together; DeserializeDictionary reads this layout back.
    /// </summary>
    public static JSONObject SerializeDictionary<TKey, TValue>(Dictionary<TKey, TValue> dict, Func<TKey, JSONObject> jsonCastKey, Func<TValue, JSONObject> jsonCastValue)
    {
	    JSONObject jsonObject = new JSONObject();
	    JSONObject keyArray = new JSONObject(JSONObject.Type.Array);
	    JSONObject valueArray = new JSONObject(JSONObject.Type.Array);
	    foreach (var pair in dict)
	    {
		    keyArray.Add(jsonCastKey(pair.Key));
		    valueArray.Add(jsonCastValue(pair.Value));
	    }
	    jsonObject.AddField("keys", keyArray);
	    jsonObject.AddField("values", valueArray);
	    return jsonObject;
    }
	
    public static Dictionary<TKey, TValue> DeserializeDictionary<TKey, TValue>(JSONObject data, Func<JSONObject, TKey> jsonCastKey, Func<JSONObject, TValue> jsonCastValue)
    {
	    Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();
	    // If the node is not an object, or lacks a "keys" or "values" array, an error is logged
	    // and the empty dictionary is returned.
	    if (!data.isObject)
	    {
		    Debug.LogError("Trying to deserialize something that is not an object as a Dictionary<>, returning empty dict.");
		    return dict;
	    }
	    if (data["keys"]?.isArray != true)
	    {
		    Debug.LogError("Trying to deserialize something that is not an an object containing \"keys\" as a Dictionary<>, returning empty dict.");
		    return dict;
	    }
	    if (data["values"]?.isArray != true)
	    {
		    Debug.LogError("Trying to deserialize something that is not an an object containing \"values\" as a Dictionary<>, returning empty dict");
		    return dict;
	    }
	    
	    List<JSONObject> entriesKeys = data["keys"].list;
	    List<JSONObject> entriesValues = data["values"].list;
	    if (entriesKeys == null)
	    {
		    return dict;
	    }
	    
	    // Keys and values are paired by index, so the values array must be at least as long as the
	    // keys array. A repeated key keeps its last value because the indexer overwrites it.
	    for (int i = 0; i < entriesKeys.Count; i++)
	    {
		    TKey key = jsonCastKey(entriesKeys[i]);
		    TValue value = jsonCastValue(entriesValues[i]);
		    dict[key] =value;
	    }
	    return dict;
	}

	/// <summary>
	/// Returns a new list holding the file's top-level JSON entries. A missing file returns an
	/// empty list and logs only when errorIfNotFound is set; JSON with no list also returns an
	/// empty list.
	/// </summary>
	public static List<JSONObject> LoadJsonData(string path, bool errorIfNotFound = true)
	{
		if (!File.Exists(path))
		{
			if (errorIfNotFound) Debug.LogError($"Attempted to load JSON data from \"{path}\" but it does not exist.");
			return new List<JSONObject>();
		}

		JSONObject data = new JSONObject(File.ReadAllText(path));
		if (data.list == null)
		{
			return new List<JSONObject>();
		}

		return new List<JSONObject>(data.list);
	}

	public static string GetDifficultySprite(GameDifficulty difficulty)
	{
		switch (difficulty)
		{
			case GameDifficulty.VeryEasy: return "UI/difficulty_very_easy";
			case GameDifficulty.Easy: return "UI/difficulty_easy";
			// Medium maps to the "normal" sprite, which is also the fallback after an unknown
			// difficulty is logged.
			case GameDifficulty.Medium: return "UI/difficulty_normal";
			case GameDifficulty.Hard: return "UI/difficulty_hard";
			case GameDifficulty.Nasty: return "UI/difficulty_nasty";
		}

		Debug.LogError($"Unknown difficulty: {difficulty}");
		return "UI/difficulty_normal";
	}

	/// <summary>
	/// Does a linear scan for the smallest absolute difference; the strict &lt; keeps the first
	/// index on ties, so the list {1, 3} with value 2 gives 0.
	/// </summary>
	public static int IndexOfClosestMatch(IList<float> list, float value)
	{
		if (list.Count <= 0)
		{
			throw new Exception("Can't find closest match in an empty list");
		}

		int index = 0;
		float minDiff = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			float diff = Mathf.Abs(value - list[i]);
			if (diff < minDiff)
			{
				index = i;
				minDiff = diff;
			}
		}
		
		return index;
	}

	/// <summary>
	/// Distance here is |Δwidth| + |Δheight|, so 1920x1080 measured against 1600x900 scores 500.
	/// </summary>
	public static int IndexOfClosestMatch(IList<Resolution> list, Resolution value)
	{
		if (list.Count <= 0)
		{
			throw new Exception("Can't find closest match in an empty list");
		}
		
		int index = 0;
		float minDiff = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			float diff = Mathf.Abs(value.width - list[i].width) + Mathf.Abs(value.height - list[i].height);
			if (diff < minDiff)
			{
				index = i;
				minDiff = diff;
			}
		}
		
		return index;
	}

	/// <summary>
	/// A missing file returns an empty string rather than throwing.
	/// </summary>
	public static string LoadTextFile(string path)
	{
		if (!File.Exists(path))
		{
			return "";
		}

		return File.ReadAllText(path);
	}
}
