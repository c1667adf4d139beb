/*
 * Shows a host's remaining injury time as HH:MM:SS, refreshing once a second, and tells TopScene
 * when the time has passed. OnEnable reloads the host's data from hostID, so hostID must be set
 * before the object is enabled.
 */
using UnityEngine;
using System;

/// <summary>
/// 負傷時に表示されるタイマー管理クラス
/// </summary>
public class HostInJurtTimer : MonoBehaviour {
	// キャラとタイマーを１対１で対応
	[HideInInspector]
	public int hostID;
	// 残り時間Uiラベル
	[SerializeField]
	private UILabel uilTimer;
	// ホスト情報のアタッチ用
	private HostData hostData;

	/// <summary>
	/// 有効にされた時にスタートが動く
	/// </summary>
	void OnEnable() {
		// Cancels any pending refresh, so re-enabling the object does not start a second
		// once-a-second chain.
		CancelInvoke ("setTimeLabel");
		hostData = AppDataManager.IS.GetHostData(hostID);
		setTimeLabel ();
	}

	/// <summary>
	/// ラベルに残り時間の設定
	/// </summary>
	void setTimeLabel() {
		if (hostData.IsInjury) {
			// A null time or a time already reached counts as recovered and goes to the else
			// branch.
			if (hostData.InjuryDateTime != null && (DateTime)hostData.InjuryDateTime > DateTime.Now) {

				TimeSpan ts = (DateTime)hostData.InjuryDateTime - DateTime.Now;
				uilTimer.text = ts.Hours.ZeroFill (2) + ":" 
				                + ts.Minutes.ZeroFill (2) + ":" 
				                + ts.Seconds.ZeroFill (2);

				// Schedules itself again, so the label keeps ticking until the time passes or
				// IsInjury turns false.
				Invoke ("setTimeLabel", 1f);

			} else {
				// タイマーが終わったタイミングで
				GameObject.FindGameObjectWithTag ("SceneManager").gameObject.GetComponent<TopScene> ().HostInJuryRecovery (hostID);
			}
		}
	}
}
