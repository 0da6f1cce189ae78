/*
 * A Button that rejects every raycast, so it never receives pointer input.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnoreTouch : Button, ICanvasRaycastFilter {

	public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera )
	{
		return false;
	}

}
