using UnityEngine;

/// <summary>
/// エンディングシーン管理クラス. Its button starts the next loop and goes to Top.
/// </summary>
public class EndingScene : MonoBehaviour {

	public void NextLoop() {
		AppDataManager.IS.User.LoopCount++;
		AppDataManager.IS.User.IsEnding = false;
		AppDataManager.IS.SaveUser(true);
		AppManager.IS.LoadScene("Top");
	}
}
