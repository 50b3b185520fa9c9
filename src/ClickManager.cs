using UnityEngine;

/// <summary>
/// Tells a double click from a single one: a click counts as double when it comes within
/// doubleClickMaxTime of game time after the previous click.
/// </summary>
public class ClickManager
{
	private float doubleClickMaxTime = 0.3f;
	private float lastClickTime = float.NegativeInfinity;

	/// <summary>
	/// Called in the frame where the button goes down. A click that completes a double click is
	/// used up, so a third quick click starts a new pair.
	/// </summary>
	public bool DoubleClick()
	{
		bool isDouble = Time.time - lastClickTime <= doubleClickMaxTime;
		lastClickTime = isDouble ? float.NegativeInfinity : Time.time;
		return isDouble;
	}
}
