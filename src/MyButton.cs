using UnityEngine;

/// <summary>
/// ボタンクラス. A tap, unless its group is locked, calls the method by name on the object tagged
/// SceneManager (or the object given), with no argument, an int or a string.
/// </summary>
public class MyButton : MonoBehaviour {

	// ボタンの種類（ロック単位）
	public MyButtonType ButtonType = MyButtonType.UI;

	[SerializeField]
	private MyButtonTargetType targetType;
	// null calls the scene manager; set through SetMethod, so the inspector does not show it.
	[SerializeField, HideInInspector]
	private GameObject targetObj;
	[SerializeField]
	private string methodName;
	[SerializeField]
	private MyButtonArgumentType argumentType;
	[SerializeField]
	private string argumentString;
	[SerializeField]
	private int argumentInt;

	// 押下時の色変更
	private bool isColorChange = true;
	private Color normalColor;

	public void SetMethod(MyButtonTargetType _targetType, GameObject _targetObj, string _methodName, MyButtonArgumentType _argumentType = MyButtonArgumentType.None, string _argumentString = null, int _argumentInt = 0) {
		targetType = _targetType;
		targetObj = _targetObj;
		methodName = _methodName;
		argumentType = _argumentType;
		argumentString = _argumentString;
		argumentInt = _argumentInt;
	}

	/// <summary>
	/// Replaces only the int argument; the method stays as set.
	/// </summary>
	public void SetIntArgument(int _argumentInt) {
		argumentInt = _argumentInt;
	}

	/// <summary>
	/// false keeps the sprite's colour when pressed, so a greyed button stays grey.
	/// </summary>
	public void SetColorFlg(bool _isColorChange) {
		isColorChange = _isColorChange;
	}

	void OnPress(bool isDown) {
		if (!isColorChange) {
			return;
		}
		UISprite sprite = GetComponent<UISprite>();
		if (isDown) {
			normalColor = sprite.color;
			sprite.color = new Color(normalColor.r * 0.7f, normalColor.g * 0.7f, normalColor.b * 0.7f, normalColor.a);
		} else {
			sprite.color = normalColor;
		}
	}

	void OnClick() {
		if (!enabled || !MyButtonManager.IS.IsUse(ButtonType) || string.IsNullOrEmpty(methodName)) {
			return;
		}
		GameObject target = targetObj != null ? targetObj : GameObject.FindGameObjectWithTag(targetType.ToString());
		if (target == null) {
			return;
		}
		// SendMessage reaches private methods, starts an IEnumerator method as a coroutine and
		// picks the overload that fits the argument.
		switch (argumentType) {
		case MyButtonArgumentType.Int:
			target.SendMessage(methodName, argumentInt, SendMessageOptions.DontRequireReceiver);
			break;
		case MyButtonArgumentType.String:
			target.SendMessage(methodName, argumentString, SendMessageOptions.DontRequireReceiver);
			break;
		default:
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}
}
