/*
 * Moves a TweenPosition horizontally, with a duration scaled to the x distance it covers. EndTWP
 * restarts the move from the left.
 */
using UnityEngine;

public class MeteorTween : MonoBehaviour {

	private TweenPosition selfTWP;
	private float speed = 150.0f;//ドット/秒

	void Awake() {
		selfTWP = GetComponent<TweenPosition> ();
		selfTWP.duration = moveDuration ();
	}

	/// <summary>
	/// TweenPositionのduration設定.
	/// </summary>
	/// <returns>The duration.</returns>
	private float moveDuration() {
		
		float _distanceX = Mathf.Abs (selfTWP.to.x - selfTWP.from.x);

		// The distance is divided by speed and then by 10. For EndTWP's path this gives 1839 / 150
		// / 10, about 1.23 seconds.
		return _distanceX / speed / 10;
	}

	/// <summary>
	/// TweenEnd処理.
	/// </summary>
	public void EndTWP () {
		selfTWP.from = new Vector3 (-1139f, 0f, 0f);
		selfTWP.to = new Vector3 (700f, 0f, 0f);
		// Snaps the transform to the new start point so the replay begins there.
		transform.localPosition = new Vector3 (-1139f, -0f, 0f);
		selfTWP.duration = moveDuration();
		selfTWP.ResetToBeginning ();
		selfTWP.Play ();
	}
}
