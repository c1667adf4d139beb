/*
 * Plays the police-entry text in order. Start shows the first text, and each scale tween end shows
 * the next. After the fourth text, this object's TweenAlpha is enabled. TextFlashing then plays
 * that alpha tween back and forth until its sixth call, which reports the end to PlayScene.
 */
using UnityEngine;

/// <summary>
/// 警官登場時に表示するテキスト部分の管理クラス
/// </summary>
public class PoliceAppearTextTween : MonoBehaviour {

	/// <summary>テキストオブジェクトの再生状態</summary>
	private int tweenState = 0;

	/// <summary>テキストのオブジェクト</summary>
	[SerializeField]private GameObject text1;
	[SerializeField]private GameObject text2;
	[SerializeField]private GameObject text3;
	[SerializeField]private GameObject text4;

	/// <summary>再生状態管理のために格納するPlaySceneクラス</summary>
	private PlayScene gcPlay;

	/// <summary>テキストの明滅回数</summary>
	private int textFlashCnt = 0;

	/// <summary>
	/// アタッチ処理
	/// </summary>
	void Awake() {
		gcPlay = GameObject.FindGameObjectWithTag ("SceneManager").gameObject.GetComponent<PlayScene> ();
	}

	/// <summary>
	/// 起動処理
	/// </summary>
	void Start () {
		MyAudioManager.IS.Play ("SE_kon");
		text1.SetActive (true);
	}
	
	/// <summary>
	/// 各TweenScale終了時に実行される
	/// </summary>
	public void EndTW () {
		// States 0 to 2 each show one more text with SE_kon. State 3 starts the alpha tween, and
		// any later call does nothing but raise tweenState.
		switch( tweenState ) {
		case 0:
			MyAudioManager.IS.Play("SE_kon");
			text2.SetActive(true);
			break;
		case 1:
			MyAudioManager.IS.Play("SE_kon");
			text3.SetActive(true);
			break;
		case 2:
			MyAudioManager.IS.Play("SE_kon");
			text4.SetActive(true);
			break;
		case 3:
			GetComponent<TweenAlpha>().enabled = true;
			break;
		}
		tweenState++;
	}

	/// <summary>
	/// 現フレームの全演出再生終了後
	/// 各TweenAlpha終了時に実行
	/// </summary>
	public void TextFlashing() {

		textFlashCnt++;
		// Calls 1, 3 and 5 play the tween in reverse, and calls 2 and 4 play it forward. The sixth
		// call ends the effect without starting another tween.
		if( textFlashCnt == 6 ) {
			gcPlay.EndPoliceAppearTextEffect();
			return;
		}

		if( textFlashCnt % 2 == 0 ) {
			GetComponent<TweenAlpha>().PlayForward();
		} else {
			GetComponent<TweenAlpha>().PlayReverse();
		}
	}

	/// <summary>
	/// 上部白色背景のアルファ値を１に戻す
	/// </summary>
	public void EndPoliceAlpha() {
		gcPlay.EndPoliceImgAlpha ();
	}
}
