/*
 * Holds one value per game difficulty, each with a flag saying whether it was supplied. Values
 * come either from five explicit arguments or from a JSON object with "veryEasy" to "nasty" fields
 * and a converter. Get returns the value for the current or a given difficulty, falling back to
 * neighbouring difficulties when that slot is missing.
 */
using System;
using Defective.JSON;
using Platypus.Core;
using UnityEngine;

namespace Platypus.Core;

[Serializable]
public class DiffDict<T>
{
	public T veryEasy;
	public T easy;
	public T normal;
	public T hard;
	public T nasty;
	/// <summary>
	/// The flags, not the values, decide which slots Get may return, so a defined slot holding
	/// default(T) still counts.
	/// </summary>
	public bool definedVeryEasy;
	public bool definedEasy;
	public bool definedNormal;
	public bool definedHard;
	public bool definedNasty;

	public DiffDict(T veryEasyValue, T easyValue, T normalValue, T hardValue, T nastyValue)
	{
		definedVeryEasy = true;
		definedEasy = true;
		definedNormal = true;
		definedHard = true;
		definedNasty = true;
		veryEasy = veryEasyValue;
		easy = easyValue;
		normal = normalValue;
		hard = hardValue;
		nasty = nastyValue;
	}

	public DiffDict(JSONObject data, Func<JSONObject, T> convertFunction)
	{
		data.GetField(out JSONObject veryEasyData, "veryEasy", null);
		data.GetField(out JSONObject easyData, "easy", null);
		data.GetField(out JSONObject normalData, "normal", null);
		data.GetField(out JSONObject hardData, "hard", null);
		data.GetField(out JSONObject nastyData, "nasty", null);
		// A field read as null leaves its slot undefined and unconverted.
		definedVeryEasy = veryEasyData != null;
		definedEasy = easyData != null;
		definedNormal = normalData != null;
		definedHard = hardData != null;
		definedNasty = nastyData != null;

		if (definedVeryEasy)
		{
			veryEasy = convertFunction(veryEasyData);
		}

		if (definedEasy)
		{
			easy = convertFunction(easyData);
		}

		if (definedNormal)
		{
			normal = convertFunction(normalData);
		}

		if (definedHard)
		{
			hard = convertFunction(hardData);
		}

		if (definedNasty)
		{
			nasty = convertFunction(nastyData);
		}


		// For value types T, none of these fields can equal null, so this check fires only for
		// reference types; in that case normal becomes defined with default(T).
		if (veryEasy == null && easy == null && normal == null && hard == null && nasty == null)
		{
			Debug.LogError("DiffDict: No values defined!");
			normal = default(T);
			definedNormal = true;
		}
	}

	public T Get()
	{
		return Get(Globals.Difficulty);

	}

	/// <summary>
	/// Each case tries its own slot first and then moves outward: easier difficulties fall back
	/// toward harder ones, and Hard and Nasty fall back toward easier ones. For example, Hard with
	/// only easy and normal defined returns normal.
	/// </summary>
	public T Get(GameDifficulty difficulty)
	{
		switch (difficulty)
		{
		case GameDifficulty.VeryEasy:
			if (definedVeryEasy) return veryEasy;
			if (definedEasy) return easy;
			if (definedNormal) return normal;
			if (definedHard) return hard;
			if (definedNasty) return nasty;
			break;
		case GameDifficulty.Easy:
			if (definedEasy) return easy;
			if (definedVeryEasy) return veryEasy;
			if (definedNormal) return normal;
			if (definedHard) return hard;
			if (definedNasty) return nasty;
			break;
		case GameDifficulty.Medium:
			if (definedNormal) return normal;
			if (definedEasy) return easy;
			if (definedVeryEasy) return veryEasy;
			if (definedHard) return hard;
			if (definedNasty) return nasty;
			break;
		case GameDifficulty.Hard:
			if (definedHard) return hard;
			if (definedNasty) return nasty;
			if (definedNormal) return normal;
			if (definedEasy) return easy;
			if (definedVeryEasy) return veryEasy;
			break;
		case GameDifficulty.Nasty:
			if (definedNasty) return nasty;
			if (definedHard) return hard;
			if (definedNormal) return normal;
			if (definedEasy) return easy;
			if (definedVeryEasy) return veryEasy;
			break;
		default:
			Debug.LogError($"DiffDict: Unknown difficulty {difficulty}!");
			break;
		}
		
		// Reached only when no slot is defined or the difficulty is unknown; the result is then
		// default(T).
		Debug.LogError($"DiffDict: Had no usable patterns defined!");

		return default;

	}

}
