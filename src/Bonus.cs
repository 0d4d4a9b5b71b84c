/*
 * A bonus item (tag BonusItem) that an explosion in reach grabs: Grab consumes it once, for the
 * bonus score.
 */
using UnityEngine;

public class Bonus : ConsumableItem
{
	private bool mGrabbed = false;

	public void Grab()
	{
		if (!mGrabbed)
		{
			mGrabbed = true;
			Consume();
		}
	}
}
