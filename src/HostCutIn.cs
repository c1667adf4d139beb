/*
 * Runs a one-time host cut-in. Awake sets the host and text sprites from hostID, or shows the
 * bottakuri images for itemID when isBottakuri is true. The panel then slides in from the left,
 * holds, slides out to the right and destroys itself. The three fields are read only once, in
 * Awake.
 */
using UnityEngine;
using DG.Tweening;

public class HostCutIn : MonoBehaviour {
	
	[SerializeField]
	private float duration;

	[SerializeField]
	private float delay;

	[HideInInspector]
	public int hostID;

	[HideInInspector]
	public bool isBottakuri;

	[HideInInspector]
	public int itemID;

	[HideInInspector]
	public PlayScene gcPlay;



	void Awake() {

		// The panel starts at x -1021 and later exits to x 1021, so it crosses the full width in
		// two moves.
		transform.localPosition = new Vector2 (-1021.0f, 0.0f);

		transform.FindChild ("ImgHost").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill (2);

		if (isBottakuri) {
			transform.FindChild ("WhiteOut").gameObject.SetActive (true);
			transform.FindChild ("ImgBottakuri").gameObject.SetActive (true);

			transform.FindChild ("ImgBottakuri").gameObject.GetComponent<UISprite> ().spriteName = "cutin_bottakuri" + itemID;
			transform.FindChild ("ImgText").gameObject.GetComponent<UISprite> ().spriteName = "cutin_bottakuri_text";
		} else {			
			transform.FindChild ("ImgText").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill (2) + "_text";	
		}
		var sequence = DOTween.Sequence ();
		sequence.Append (
			transform.DOLocalMove (Vector3.zero, duration)
		);
		// This step runs after the first one ends, and its SetDelay keeps the panel centred for
		// delay seconds before it leaves.
		sequence.Append (
			transform.DOLocalMove (new Vector2 (1021.0f, 0.0f), duration)
			.SetDelay (delay)
			.OnComplete(tweenEnd)
		);
	}


	void tweenEnd() {
		Destroy (gameObject);
	}

}
