/*
 * Rewrites this object's UILabel every frame with the user's current money followed by 円.
 */
using UnityEngine;

public class DebugHaveMoney : MonoBehaviour
{
	private UILabel selfUIL;

	private void Awake()
	{
		selfUIL = GetComponent<UILabel>();
	}

	private void Update()
	{
		selfUIL.text = AppDataManager.IS.User.HaveMoney.ToString().JpDigit(true) + "円";
	}
}
