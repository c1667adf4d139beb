/*
 * Walks a police character back and forth between the two ends of one randomly chosen exit path
 * until the object is destroyed. Awake picks the path, the starting direction and a wait of 1 to 6
 * seconds, using PlayScene's random source. Start waits out that delay, then moveExec tweens
 * across. moveEnd flips the direction and calls moveExec again. The tween is killed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 警官用の退店クラスをここに実装
/// </summary>
public class PoliceOut :MonoBehaviour {

	[SerializeField]public PlayScene gcPlay;
	
	public OutGuestMovePattern[] OutPoliceMovePatterns = new OutGuestMovePattern[0];
	
	private OutGuestMovePattern _movePattern;
	private UISprite _charaUIS;
	private UISpriteAnimation _charaSPA;
	private float _moveDuration;
	private CharaDirectionOutType _direction;
	private int _waitTime;
	private int _movePatternID;
	
	private void Awake() {
		// Both sprite components come from the ImgPolice child, which must exist.
		_charaUIS = transform.FindChild("ImgPolice").gameObject.GetComponent<UISprite>();
		_charaSPA = transform.FindChild("ImgPolice").gameObject.GetComponent<UISpriteAnimation>();
		
		// 初期化
		transform.SetLocalPositionX(1000f);
		
		// gcPlay is used here in Awake, so it must be assigned in the Inspector.
		// OutPoliceMovePatterns must hold at least one entry.
		_movePatternID = gcPlay.PlayRandom(0, OutPoliceMovePatterns.Length - 1);
		_movePattern = OutPoliceMovePatterns[_movePatternID];
		
		_direction = MyMethod.FromIntToEnum<CharaDirectionOutType>(gcPlay.PlayRandom(0, 1));
		// This value is the number of seconds Start waits before the first walk.
		_waitTime = gcPlay.PlayRandom(1, 6);
	}
	
	private void OnDestroy() {
		transform.DOKill ();
	}
	
	private void OnApplicationPause(bool isPause) {
		if (isPause) {
			_charaSPA.enabled = false;
		} else {
			_charaSPA.enabled = true;
		}
	}
	
	private IEnumerator Start () {
		yield return new WaitForSeconds(_waitTime);
		moveExec();
	}
	
	/// <summary>
	/// 移動処理
	/// </summary>
	private void moveExec() {
		// Speed is drawn again for each leg, between half and one and a half times CharaMoveSpeed.
		// For example, a CharaMoveSpeed of 100 gives a speed from 50 to 150.
		float speed = Random.Range(gcPlay.CharaMoveSpeed * 0.5f, gcPlay.CharaMoveSpeed * 1.5f);
		switch(_direction) {
		case CharaDirectionOutType.Left:
			// 移動方向左
			transform.localPosition = (Vector3)_movePattern.LeftPosition;
			// Heading left uses the back-facing sprites, turned 180 degrees. Heading right uses
			// the front-facing sprites, unturned.
			transform.SetLocalRotationY(-180f);
			_charaUIS.spriteName = "police_back2";
			_charaSPA.namePrefix = "police_back";
			// The duration comes from the two ends and the chosen speed. The linear tween calls
			// moveEnd when it arrives, which keeps the loop going.
			_moveDuration = AppManager.IS.CalcGuestMoveSpeed(_movePattern.LeftPosition, _movePattern.RightPosition, speed);
			transform.DOLocalMove((Vector3)_movePattern.RightPosition,_moveDuration,false).SetEase(Ease.Linear).OnComplete(moveEnd);
			break;
		case CharaDirectionOutType.Right:
			// 移動方向右
			transform.localPosition = (Vector3)_movePattern.RightPosition;
			transform.SetLocalRotationY(0f);
			_charaUIS.spriteName = "police_front2";
			_charaSPA.namePrefix = "police_front";
			_moveDuration = AppManager.IS.CalcGuestMoveSpeed(_movePattern.RightPosition, _movePattern.LeftPosition, speed);
			transform.DOLocalMove((Vector3)_movePattern.LeftPosition,_moveDuration,false).SetEase(Ease.Linear).OnComplete(moveEnd);
			break;
		}
	}
	
	/// <summary>
	/// 退店移動処理終了時
	/// </summary>
	private void moveEnd() {
		switch(_direction) {
		case CharaDirectionOutType.Left:
			_direction = CharaDirectionOutType.Right;
			break;
		case CharaDirectionOutType.Right:
			_direction = CharaDirectionOutType.Left;
			break;
		}
		moveExec();
	}
}
