using UnityEngine;

/// <summary>
/// 配列拡張. Typed on arrays, so it is taken before System.Linq's Shuffle.
/// </summary>
public static class ArrayExtensions {

	/// <summary>
	/// A shuffled copy, drawn from UnityEngine.Random.
	/// </summary>
	public static T[] Shuffle<T>(this T[] array) {
		T[] result = (T[])array.Clone();
		for (int i = result.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T tmp = result[i];
			result[i] = result[j];
			result[j] = tmp;
		}
		return result;
	}
}
