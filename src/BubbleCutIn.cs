using UnityEngine;

/// <summary>
/// バブルカットイン. When its scale-in ends PlayScene calls FlushOK; the flash's end hands back to
/// PlayScene.EndBubbleCutIn.
/// </summary>
public class BubbleCutIn : MonoBehaviour {

	// フラッシュのTweenAlpha
	[SerializeField]
	private TweenAlpha flushTWA;

	public void FlushOK() {
		flushTWA.gameObject.SetActive(true);
		flushTWA.PlayForward();
	}
}
