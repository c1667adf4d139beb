/*
 * Plays a heart that rises from a seated guest and fades in. On enable it reads the guest's
 * sitting direction and place from gcGuestIn's move pattern and takes the first
 * heartStartPositions entry that matches both. It then calls tweenExec, which can be called again
 * to replay the animation from that same start point.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class Heart : MonoBehaviour {

	[SerializeField]
	private GuestIn gcGuestIn = null;

	[SerializeField]
	private float duration;

	[SerializeField]
	private float addYPos;

	[SerializeField]
	private HeartStartPosition[] heartStartPositions;

	[SerializeField]
	private TweenAlpha heartTWA = null;

	private CharaDirectionInType GuestDirection;
	private CharaPlacePosition GuestPlace;

	/// <summary>
	/// 動かす瞬間に座っている位置を保存.
	/// </summary>
	void OnEnable() {
		GuestDirection = gcGuestIn.MovePattern.SitdownDirection;
		GuestPlace = gcGuestIn.MovePattern.PlacePosition;

		// The alpha tween uses the same duration as the upward move, so both finish together.
		heartTWA.duration = duration;

		var startPosition = heartStartPositions.FirstOrDefault (data => data.GuestDirection == GuestDirection && data.GuestPlace == GuestPlace);
		transform.localPosition = startPosition.HPosition;

		tweenExec ();
	}

	/// <summary>
	/// 非表示になった時全てのTweenをKill.
	/// </summary>
	void OnDisable() {
		transform.DOKill ();
	}

	/// <summary>
	/// Heartの位置を初期化してTweenを実行.
	/// </summary>
	public void tweenExec() {
		// Killing running tweens first stops repeated calls from stacking moves on the transform.
		transform.DOKill ();

		var startPosition = heartStartPositions.FirstOrDefault (data => data.GuestDirection == GuestDirection && data.GuestPlace == GuestPlace);
		transform.localPosition = startPosition.HPosition;

		// Rises straight up by addYPos at a constant rate; a start y of 100 with addYPos 50 ends
		// at y 150.
		transform.DOLocalMove (new Vector2 (startPosition.HPosition.x, startPosition.HPosition.y + this.addYPos), this.duration)
			.SetEase (Ease.Linear);

		heartTWA.ResetToBeginning ();
		heartTWA.PlayForward ();
	}


}
