/*
 * Builds explicit UI navigation that links selectables along a single axis; the directions on the
 * other axis are left unset.
 */
using UnityEngine.UI;

public static class NavHelper
{
	public static Navigation UpDown(Selectable selectOnUp, Selectable selectOnDown)
	{
		return new Navigation
		{
			mode = Navigation.Mode.Explicit,
			selectOnUp = selectOnUp,
			selectOnDown = selectOnDown
		};
	}

	public static Navigation LeftRight(Selectable selectOnLeft, Selectable selectOnRight)
	{
		return new Navigation
		{
			mode = Navigation.Mode.Explicit,
			selectOnLeft = selectOnLeft,
			selectOnRight = selectOnRight
		};
	}

}
