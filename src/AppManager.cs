using UnityEngine;

/// <summary>
/// アプリ全体の管理クラス. Kept across scenes: scene moves through the loading scene, the common
/// header, move times and rewarded movies.
/// </summary>
public class AppManager : MonoBehaviour {

	// BGMの音量
	public float BGMVolume;

	/// <summary>Raised by PlayScene on every fourth save; TopScene shows the interstitial and clears it.</summary>
	[HideInInspector]
	public bool TopIntersAd;

	/// <summary>The scene LoadScene goes on to; it clears the value after reading it.</summary>
	[HideInInspector]
	public string MoveSceneName;

	// 共通ヘッダーのラベル
	private CommonHeaderData commonHeader = new CommonHeaderData();

	static AppManager instance = null;
	public static AppManager IS {
		get {
			return instance;
		}
	}

	void Awake() {
		if (instance != null) {
			Destroy(this);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// Every scene change goes through the loading scene, which picks Ending, Opening or this one.
	/// </summary>
	public void LoadScene(string sceneName) {
		MoveSceneName = sceneName;
		Application.LoadLevel("Load");
	}

	/// <summary>
	/// 共通ヘッダーの生成. Shows the user as it is at the call.
	/// </summary>
	public void GenCommonHeader() {
		GameObject header = MyObjectNGUI.InstantiateNGUI("Root", "Prefabs/Common/CommonHeader");
		commonHeader.LabelUserName = header.transform.FindChild("LabelUserName").gameObject.GetComponent<UILabel>();
		commonHeader.LabelDay = header.transform.FindChild("LabelDay").gameObject.GetComponent<UILabel>();
		commonHeader.LabelDebt = header.transform.FindChild("LabelDebt").gameObject.GetComponent<UILabel>();
		commonHeader.LabelHaveMoney = header.transform.FindChild("LabelHaveMoney").gameObject.GetComponent<UILabel>();

		commonHeader.LabelUserName.text = AppDataManager.IS.User.Name;
		commonHeader.LabelDay.text = AppDataManager.IS.User.Day.ToString();
		UpdateCommonHeaderLabel("Debt");
		UpdateCommonHeaderLabel("HaveMoney");
	}

	/// <summary>
	/// 共通ヘッダーのラベル更新
	/// </summary>
	public void UpdateCommonHeaderLabel(string key) {
		switch (key) {
		case "Debt":
			commonHeader.LabelDebt.text = AppDataManager.IS.User.Debt.ToString().JpDigit(true) + "円";
			break;
		case "HaveMoney":
			commonHeader.LabelHaveMoney.text = AppDataManager.IS.User.HaveMoney.ToString().JpDigit(true) + "円";
			break;
		}
	}

	/// <summary>
	/// 移動時間の算出. Seconds for the distance at the speed, in the form MeteorTween uses:
	/// distance / speed / 10.
	/// </summary>
	public float CalcGuestMoveSpeed(Vector2 from, Vector2 to, float speed) {
		return Vector2.Distance(from, to) / speed / 10f;
	}

	/// <summary>
	/// 動画広告. The reward goes to the scene that asked: "Yandere" to TopScene, "Police" to PlayScene.
	/// </summary>
	public void AdMovie(string kind) {
		AdsManager.instance.ctrlShowMovie(() => {
			GameObject sceneManager = GameObject.FindGameObjectWithTag("SceneManager");
			switch (kind) {
			case "Yandere":
				sceneManager.GetComponent<TopScene>().HostInJuryRecoveryAd();
				break;
			case "Police":
				sceneManager.GetComponent<PlayScene>().PoliceMovieAdReward();
				break;
			}
		});
	}
}
