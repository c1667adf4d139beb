/*
 * Blinks this object's alpha with 0.3-second tweens, one step per EndFlash call, then passes
 * control to the scene's TopScene.
 */
using UnityEngine;

/// <summary>
/// グレードアップレッドムテキスト点滅用クラス
/// </summary>
public class GradeUpRedormTextFlash : MonoBehaviour {

	// グレードアップレッドムテキストのTweenAlphaフィールド
	[SerializeField]
	private TweenAlpha selfTWA;

	// カウントのフィールド
	private int count = 1;	// 開始時からの回数
	private int countEnd = 5;	// 終了フラグ

	public void EndFlash() {
		if (count <= countEnd) {
			// Calls 1, 3 and 5 fade the object to 0, and calls 2 and 4 fade it to 1. The sixth
			// call resets count to 1 and runs GradeupEffect2 instead.
			if ((count%2) == 0) {
				// 偶数の時は1になる
				TweenAlpha.Begin(gameObject, 0.3f, 1f);
			} else {
				// 奇数になったら0になる
				TweenAlpha.Begin(gameObject, 0.3f, 0f);
			}
			count++;
		} else {
			// 終了
			count = 1;
			GameObject.FindGameObjectWithTag ("SceneManager").gameObject.GetComponent<TopScene> ().GradeupEffect2 ();
		}
	}
}
