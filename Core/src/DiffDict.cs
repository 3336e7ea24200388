/*
 * Reads a JSON object into per-difficulty integer arrays, converting each array entry to an int.
 */
using Defective.JSON;
using Platypus.Core;

public class DiffDict
{
	public static DiffDict<int[]> GetFirePattern(JSONObject data)
	{
		int[] Convert(JSONObject x)
		{
			return GameUtils.DeserializeArray(x, y => y.intValue);
		}

		return new DiffDict<int[]>(data, Convert);
	}
}
