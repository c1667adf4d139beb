using UnityEngine;

/// <summary>
/// 深度調整. Each frame the child widgets are drawn in order of height on screen, lower in front;
/// callers turn it off to set fixed depths.
/// </summary>
public class DepthAdjustParrent : MonoBehaviour {

	void Update() {
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>()) {
			widget.depth = -Mathf.FloorToInt(widget.transform.position.y);
		}
	}
}
