/*
 * Wraps instantiation under a parent and finds the active object named UpperCanvas.
 */
using UnityEngine;

public static class UniGOFunc {

	public static Object Instantiate(Object original,Transform parent)
	{
		return Object.Instantiate(original,parent);
	}

	public static GameObject upperCanvas()
	{
		return GameObject.Find("UpperCanvas");
	}
}
