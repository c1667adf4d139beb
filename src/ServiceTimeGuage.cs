/*
 * Counts down a service time and shows what remains as a draining sprite fill. When the time runs
 * out, it calls PlayScene.EndService with ListID once. initSet must run first, with
 * serviceTimeSeconds already set.
 */
using UnityEngine;

/// <summary>
/// 接客時間ゲージの動作を管理するクラス
/// </summary>
public class ServiceTimeGuage : MonoBehaviour {
	
	[HideInInspector] public float serviceTimeSeconds;
	[HideInInspector] public PlayScene gcPlay;
	[HideInInspector] public int ListID;

	private UISprite selfUIS;
	private float onePer;
	private float restTime;

	[HideInInspector] 
	public bool IsIniSet;
	private bool isEnd;
	
	void Update () {
		if( !isEnd ) {
			if( restTime < 0 ) {
				isEnd = true;
				// 時間切れ処理
				gcPlay.EndService( ListID );
			} else {
				restTime -= Time.deltaTime;
				// onePer is 100 / serviceTimeSeconds, so the fill equals restTime /
				// serviceTimeSeconds. For example, 20 seconds with 5 left gives 0.25.
				selfUIS.fillAmount = restTime * onePer / 100f;
			}
		}
	}

	/// <summary>
	/// 各美味しさランク格納完了後にPlaySceneから呼ばれる
	/// </summary>
	public void initSet() {
		// Resets only on the first call or after the gauge has run out, so a running countdown is
		// not restarted.
		if( !IsIniSet || isEnd ) {
			IsIniSet = true;
			selfUIS = gameObject.GetComponent<UISprite>();
			selfUIS.fillAmount = 1f;
			onePer = 100f / serviceTimeSeconds;
			restTime = serviceTimeSeconds;
			isEnd = false;
		}
	}
}
