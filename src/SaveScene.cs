/*
 * Shows a save progress bar that fills over maxTime seconds, then swaps the speech text and panels
 * and reveals the OK button. The bottom banner ad is shown on start and hidden again when leaving
 * or when the object is destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// セーブシーン管理クラス
/// </summary>
public class SaveScene : MonoBehaviour {

	[SerializeField]
	private UILabel fukidashiUIL;
	[SerializeField]
	private GameObject SaveMng;
	[SerializeField]
	private GameObject SaveMngFin;
	[SerializeField]
	private UISprite BarGuageUIS;
	[SerializeField]
	private float maxTime;	// セーブのためにかかる時間
	private float saveTime;	// 現在経過したセーブ時間

	// OKボタンのオブジェクトクラス
	[SerializeField]
	private GameObject OKBtnObj;

	/// <summary>
	/// 起動処理
	/// </summary>
	void Start() {
		// 画面下部広告の表示
		AdsManager.instance.ctrlShowBanner(2, true);
		// SE登録
		MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true, 1f);
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	void Update() {
		// The fill is saveTime / maxTime, so maxTime must be above zero. For example, with maxTime
		// 2 the bar is half full after one second.
		if (BarGuageUIS.fillAmount < 1f) {
			saveTime += Time.deltaTime;	// 経過時間を増やす
			BarGuageUIS.fillAmount = saveTime / maxTime;
		} else {
			// テキスト変更とボタンを押せるように変更
			if (!OKBtnObj.activeSelf) {
				// The inactive OK button acts as a guard, so the swap happens only on the first
				// frame after the bar is full.
				OKBtnObj.SetActive (true);
				fukidashiUIL.text = "档存好了。 明天你也要好好\r\n像马车一样工作哦。 呵呵呵……";
				SaveMng.SetActive (false);
				SaveMngFin.SetActive (true);
			}
		}

	}

	/// <summary>
	/// OKボタンを押してカメラクラスから呼ばれる
	/// </summary>
	private IEnumerator moveScene() {
		MyEffect.FadeOutNGUI (1f, 0, 99999);
		// 下部広告の表示をOFFに
		AdsManager.instance.ctrlShowBanner(2, false);

		yield return new WaitForSeconds (1f);
		AppManager.IS.LoadScene ("TOP");
	}

	// 後始末
	void OnDestroy() {
		// 最後に下部広告非表示
		AdsManager.instance.ctrlShowBanner(2, false);
	}
}
