using UnityEngine;

public class FastForward
{
	public static string Target { get; private set; }
	public static bool IsFastForwarding => Target != null;
	
	/// <summary>
	/// A null id stops a running fast-forward and otherwise leaves the time scale as it is; only a
	/// non-null id speeds play up.
	/// </summary>
	public static void FastForwardTo(string id)
	{
		if (id == null && IsFastForwarding)
		{
			Stop();
		}
		Target = id;

		if (IsFastForwarding)
		{
			Time.timeScale = 100.0f;
			// At 100x speed a step of 0.01 seconds still runs about one physics step per game
			// tick.
			Time.fixedDeltaTime = 0.01f;
		}
	}

	public static void Stop()
	{
		Target = null;
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 1.0f / 60.0f;
	}

	/// <summary>
	/// Stops only when the given id is the current target, so markers for other targets are
	/// ignored.
	/// </summary>
	public static void TriggerStop(string id)
	{
		if (Target == id)
		{
			Stop();
		}
	}
}
