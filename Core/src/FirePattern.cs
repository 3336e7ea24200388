/*
 * Cycles through a list of tick delays chosen for the current difficulty. Callers count down with
 * Tick, test CanFire, and call MarkFired after a shot to load the next delay, which wraps back to
 * the start of the list.
 */
using Defective.JSON;
using Platypus.Core;
using UnityEngine;

public class FirePattern
{
	private int[] pattern;
	private int index;

	public FirePattern(EntityData entityData, int initialTicksUntilFire = 0)
	{
		JSONObject firePatternData = new JSONObject();
		entityData.CustomBehaviourData.GetField(ref firePatternData, "firePattern",field => { Debug.LogError("FirePattern (" + entityData.Name + "): " + field + " not defined"); });
		pattern = DiffDict.GetFirePattern(firePatternData).Get();
		// Starting at -1 makes the first MarkFired use entry 0.
		index = -1;
		ticksTillFire = initialTicksUntilFire;
	}

	public FirePattern(DiffDict<int[]> data, int initialTicksUntilFire = 0)
	{
		pattern = data.Get();
		index = -1;
		ticksTillFire = initialTicksUntilFire;
	}

	public int GetTicksTillFire()
	{
		// The counter keeps dropping below zero until a shot is marked; the clamp hides that.
		return Mathf.Max(0, ticksTillFire);
	}

	private int ticksTillFire;
	
	public void Tick()
	{
		ticksTillFire -= 1;
	}

	public void MarkFired()
	{
		// With three entries the index runs 0, 1, 2, 0; an empty pattern makes the modulo throw.
		index = (index + 1) % pattern.Length;
		ticksTillFire = pattern[index];
	}

	public bool CanFire()
	{
		return ticksTillFire <= 0;
	}
}
