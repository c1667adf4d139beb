/*
 * Loads the next scene on start after stopping audio: ending first, then opening if not yet seen,
 * then the pending scene name, falling back to Top. Also declares a serializable set of integer
 * debug fields for user game state.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MyAudioManager.IS.DestroyAudio();

        // アップデートで引き継ぎ
        var sceneName = AppManager.IS.MoveSceneName;
        // Cleared after reading so a later pass through this scene does not reuse the same target.
        AppManager.IS.MoveSceneName = null;

        if (AppDataManager.IS.User.IsEnding)
        {
            Application.LoadLevel("Ending");
        }
        else if (AppDataManager.IS.User.IsOpening == false)
        {
            Application.LoadLevel("Opening");
        }
        else if (MyMethod.IsEmpty(sceneName))
        {
            Application.LoadLevel("Top");
        }
        else
        {
            Application.LoadLevel(sceneName);
        }
    }
}

[System.Serializable]
class debugUserDataClass
{
    // ゲームの状態
    public string debugUserName;
    public int debugDebt;
    public int debugRepaymentDebt;
    public int debugHaveMoney;
    public int debugTotalSales;

    public int debugDay;

    public int debugShopGrade;

    public int debugBubblePer;
    public int debugMadamPer;
    public int debugPolicePer;

    public int debugLoopCount;

}
