/*
 * Runs the police-entry sequence from animation end callbacks. When the fade ends, both fade
 * objects are hidden and PlayScene advances. Each time the text frame's tween ends, the next text
 * object is shown with a sound. The counter bossyuuTextState steps through the texts. After five
 * texts, the sixth call hands control to PlayScene.PoliceNext.
 */
using UnityEngine;

/// <summary>
/// 警官登場等管理クラス
/// </summary>
public class PoliceAppear :MonoBehaviour {

	/// <summary>フェード用MC</summary>
	[SerializeField]private GameObject fadeMC;
	/// <summary>フェード用LC</summary>
	[SerializeField]private GameObject fadeLC;

	/// <summary>警察入店テキスト部分</summary>
	[SerializeField]private GameObject bossyuuTextFrame;

	/// <summary>警察入店テキスト部分再生用ゲームオブジェクト</summary>
	[SerializeField]private GameObject bossyuuText1;
	/// <summary>警察入店テキスト部分再生用ゲームオブジェクト</summary>
	[SerializeField]private GameObject bossyuuText2;
	/// <summary>警察入店テキスト部分再生用ゲームオブジェクト</summary>
	[SerializeField]private GameObject bossyuuText3;
	/// <summary>警察入店テキスト部分再生用ゲームオブジェクト</summary>
	[SerializeField]private GameObject bossyuuText4;
	/// <summary>警察入店テキスト部分再生用ゲームオブジェクト</summary>
	[SerializeField]private GameObject bossyuuText5;

	/// <summary>「多大な迷惑が・・・」部分</summary>
	[SerializeField]private GameObject bossyuuLabelFrame;

	/// <summary>PlaySceneクラスのアタッチ用</summary>
	private PlayScene gcPlay;

	/// <summary>現在再生しているパターン管理用</summary>
	private int bossyuuTextState = 0;
	/// <summary>
	/// 起動処理
	/// </summary>
	private void Awake() {
		// Looks up the scene manager's PlayScene once. An object tagged SceneManager must exist
		// when this object wakes.
		gcPlay = GameObject.FindGameObjectWithTag("SceneManager").gameObject.GetComponent<PlayScene>();
	}
	
	/// <summary>
	/// フェード処理の全処理終了後に実行
	/// </summary>
	public void EndAllFade() {
		// Both fade objects are hidden before PlayScene is told to move on.
		fadeMC.SetActive (false);
		fadeLC.SetActive (false);
		gcPlay.PoliceNext ();
	}

	/// <summary>
	/// 警察入店テキスト部分のTweenAlpha終了時に実行
	/// </summary>
	public void EndBossyuuFrameTWA() {
		BossyuuTextEffect ();
	}

	/// <summary>
	/// 警察入店テキストの演出関連
	/// </summary>
	public void BossyuuTextEffect() {
		// States 0 to 4 each play SE_kon and show one text object. State 5 advances PlayScene.
		// Later calls match no case but still raise the counter.
		switch( bossyuuTextState ) {
		case 0:
			MyAudioManager.IS.Play("SE_kon");
			bossyuuText1.SetActive(true);
			break;
		case 1:
			MyAudioManager.IS.Play("SE_kon");
			bossyuuText2.SetActive(true);
			break;
		case 2:
			MyAudioManager.IS.Play("SE_kon");
			bossyuuText3.SetActive(true);
			break;
		case 3:
			MyAudioManager.IS.Play("SE_kon");
			bossyuuText4.SetActive(true);
			break;
		case 4:
			MyAudioManager.IS.Play("SE_kon");
			bossyuuText5.SetActive(true);
			break;
		case 5:
			gcPlay.PoliceNext();
			break;
		}
		bossyuuTextState++;
	}

	/// <summary>
	/// 「多大な迷惑が」の文章のTweenAlpha終了時に実行
	/// </summary>
	public void EndLabelFrameTWA() {
		// Shows the frame's Label and BtnTap children only after its fade-in tween has finished.
		bossyuuLabelFrame.transform.FindChild ("Label").gameObject.SetActive (true);
		bossyuuLabelFrame.transform.FindChild ("BtnTap").gameObject.SetActive (true);
	}
}
