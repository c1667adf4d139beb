using UnityEngine;

/// <summary>
/// オープニングシーン管理クラス. Its button marks the opening as seen and goes to Top.
/// </summary>
public class OpeningScene : MonoBehaviour {

	public void CloseOpening() {
		AppDataManager.IS.User.IsOpening = true;
		AppDataManager.IS.SaveUser("UserOpening");
		AppManager.IS.LoadScene("Top");
	}
}
