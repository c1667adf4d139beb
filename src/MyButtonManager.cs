using UnityEngine;

/// <summary>
/// ボタンの使用状態の管理クラス. Locks and unlocks the UI and Game button groups.
/// </summary>
public class MyButtonManager : MonoBehaviour {

	private bool isUseUI = true;
	private bool isUseGame = true;

	static MyButtonManager instance = null;
	public static MyButtonManager IS {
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

	public void SetUseState(bool isUse, MyButtonType type = MyButtonType.All) {
		if (type != MyButtonType.Game) {
			isUseUI = isUse;
		}
		if (type != MyButtonType.UI) {
			isUseGame = isUse;
		}
	}

	/// <summary>
	/// A button of type All needs both groups unlocked.
	/// </summary>
	public bool IsUse(MyButtonType type) {
		switch (type) {
		case MyButtonType.UI:
			return isUseUI;
		case MyButtonType.Game:
			return isUseGame;
		}
		return isUseUI && isUseGame;
	}
}
