using UnityEngine;

/// <summary>
/// NGUIのオブジェクト生成. A copy of a prefab (by Resources path) or of a scene object, made a child
/// of the parent (found by tag, or given), keeping the original's active state.
/// </summary>
public static class MyObjectNGUI {

	public static GameObject InstantiateNGUI(string parentTag, string path) {
		GameObject parent = GameObject.FindGameObjectWithTag(parentTag);
		return InstantiateNGUI(ref parent, path);
	}

	public static GameObject InstantiateNGUI(string parentTag, string path, Vector3 scale, Vector3 position) {
		GameObject parent = GameObject.FindGameObjectWithTag(parentTag);
		return InstantiateNGUI(ref parent, path, scale, position);
	}

	public static GameObject InstantiateNGUI(ref GameObject parent, string path) {
		GameObject prefab = Resources.Load(path) as GameObject;
		return InstantiateNGUI(ref parent, ref prefab);
	}

	public static GameObject InstantiateNGUI(ref GameObject parent, string path, Vector3 scale, Vector3 position) {
		GameObject obj = InstantiateNGUI(ref parent, path);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return obj;
	}

	public static GameObject InstantiateNGUI(ref GameObject parent, ref GameObject original) {
		return Object.Instantiate(original, parent.transform);
	}
}
