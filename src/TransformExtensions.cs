/*
 * Extension methods on a Unity Transform: three replace one coordinate of the local position or
 * local Euler rotation and copy the other two back, and two set a whole local position or scale
 * from three floats.
 */
using UnityEngine;

/// <summary>
/// Transform拡張. Each sets one part and keeps the others.
/// </summary>
public static class TransformExtensions {

	public static void SetLocalRotationY(this Transform transform, float y) {
		// The kept x and z are read back from the stored rotation, so they come as Unity's 0 to
		// 360 angles, for example -10 as 350.
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(angles.x, y, angles.z);
	}

	public static void SetLocalPositionX(this Transform transform, float x) {
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(x, position.y, position.z);
	}

	public static void SetLocalPositionY(this Transform transform, float y) {
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(position.x, y, position.z);
	}

	public static void SetLocalPosition(this Transform transform, float x, float y, float z) {
		transform.localPosition = new Vector3(x, y, z);
	}

	public static void SetLocalScale(this Transform transform, float x, float y, float z) {
		transform.localScale = new Vector3(x, y, z);
	}
}
