using UnityEngine;

/// <summary>
/// 画面全体のフェード. One black overlay per scene whose alpha is tweened.
/// </summary>
public static class MyEffect {

	private const int DefaultDepth = 1000;
	private static UISprite fadeUIS;

	/// <summary>From black to clear.</summary>
	public static void FadeInNGUI(float duration, float delay = 0f, int depth = DefaultDepth) {
		fade(1f, 0f, duration, delay, depth);
	}

	/// <summary>From clear to black.</summary>
	public static void FadeOutNGUI(float duration, float delay = 0f, int depth = DefaultDepth) {
		fade(0f, 1f, duration, delay, depth);
	}

	/// <summary>Back from black to clear, at the overlay's depth.</summary>
	public static void FadeOutReverseNGUI(float duration) {
		fade(1f, 0f, duration, 0f, fadeUIS != null ? fadeUIS.depth : DefaultDepth);
	}

	private static void fade(float from, float to, float duration, float delay, int depth) {
		if (fadeUIS == null) {
			fadeUIS = new GameObject("FadeNGUI").AddComponent<UISprite>();
			fadeUIS.color = new Color(0f, 0f, 0f, 0f);
		}
		fadeUIS.depth = depth;
		fadeUIS.alpha = from;
		TweenAlpha.Begin(fadeUIS.gameObject, duration, to).delay = delay;
	}
}
