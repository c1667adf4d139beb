/*
 * Runs the debt repayment screen. After a fade-in and a day check, it shows the boss's greeting
 * and lets the player set a four-digit amount in units of 10,000. It then deducts that sum from
 * money and debt, saves, and shows a reply chosen by the amount. A tap after the reply fades out
 * and loads either Ending or Save. _repaymentMoney holds the chosen units, and calcRepaymentMoney
 * turns them into the real sum.
 */
using UnityEngine;
using System.Collections;

public class RepaymentScene : MonoBehaviour {

	[SerializeField] private bool _isDebug;
	[SerializeField] private GameObject _BossObj;
	[SerializeField] private GameObject _serifuObj;
	[SerializeField] private UILabel _serifuUIL;
	[SerializeField] private TypewriterEffect _serifuTWE;
	[SerializeField] private GameObject _repaymentObj;
	[SerializeField] private GameObject _repaymentFlushObj;
	
	[SerializeField] private UILabel _price1UIL;
	[SerializeField] private UILabel _price2UIL;
	[SerializeField] private UILabel _price3UIL;
	[SerializeField] private UILabel _price4UIL;

	/// <summary>プレイヤーの返済額格納</summary>
	private int _repaymentMoney = 0;
	
	void Awake () {
		// Starts this scene with a one-second fade-in.
		MyEffect.FadeInNGUI (1f, 0, 99999);
	}
	
	void Start () {
		// 音設定
		MyAudioManager.IS.SetData("BGM_account", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		MyAudioManager.IS.Play("BGM_account");
		MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true, 1f);//使用
		MyAudioManager.IS.SetData("SE_cancel", MyAudioType.SE, false, true, 1f);
		MyAudioManager.IS.SetData("SE_coin", MyAudioType.SE, false, true, 1f);
		MyAudioManager.IS.SetData("SE_stop", MyAudioType.SE, false, true, 1f);//使用
		MyAudioManager.IS.SetData("SE_number", MyAudioType.SE, false, true, 1f);//使用
		
		// The screen stays only on days where Day % 5 == 1 (1, 6, 11, ...), on day 2, or when
		// _isDebug is set. Otherwise the player is sent straight to Top.
		if ((AppDataManager.IS.User.Day % 5) != 1 && !_isDebug && AppDataManager.IS.User.Day != 2 ) {
			AppManager.IS.LoadScene("Top");
			return;
		}
		
		// Day is lowered by one only while the common header is built, then restored.
		AppDataManager.IS.User.Day -= 1;
		MyButtonManager.IS.SetUseState(true, MyButtonType.All);
		AppManager.IS.GenCommonHeader();
		AppDataManager.IS.User.Day += 1;
		
		StartCoroutine(StartAfter());
	}
	
	private IEnumerator StartAfter() {
		yield return new WaitForSeconds(1f);
		
		_serifuUIL.text = "屋久佐「哟， 到还钱日了， 你要还多少？ 」";
		_serifuObj.SetActive(true);
	}
	
	public void OpenRepayment() {
		MyAudioManager.IS.Play("SE_button");
		_serifuObj.SetActive(false);
		updateRepaymentLabel();
		_repaymentObj.SetActive(true);
		MyButtonManager.IS.SetUseState(true, MyButtonType.Game);
	}
	
	public void AddRepaymantMoney(int _addMoney) {
		// The amount is clamped to 0 to 9999 units and then capped at what the player owns.
		_repaymentMoney += _addMoney;
		if (_repaymentMoney < 0) {
			_repaymentMoney = 0;
		} else if (_repaymentMoney > 9999) {
			_repaymentMoney = 9999;
		}
		if ((ulong)calcRepaymentMoney() > AppDataManager.IS.User.HaveMoney) {
			// Integer division rounds down, so the capped sum never exceeds HaveMoney. For
			// example, 5 units (50,000) with HaveMoney at 35,000 drops to 3 units.
			_repaymentMoney = (int)(AppDataManager.IS.User.HaveMoney / 10000);
		}
		
		updateRepaymentLabel();
		MyAudioManager.IS.Play("SE_number");
		MyButtonManager.IS.SetUseState(true, MyButtonType.Game);
	}
	
	public void RepaymentExec() {
		MyAudioManager.IS.Play("SE_button");
		AppDataManager.IS.User.HaveMoney -= (ulong)calcRepaymentMoney();
		// A payment equal to or above the debt sets IsEnding and zeroes Debt. RepaymentDebt still
		// adds the full sum paid.
		if (AppDataManager.IS.User.Debt <= (ulong)calcRepaymentMoney()) {
			AppDataManager.IS.User.IsEnding = true;
			AppDataManager.IS.User.Debt = 0;
		} else {
			AppDataManager.IS.User.Debt -= (ulong)calcRepaymentMoney();
		}
		AppDataManager.IS.User.RepaymentDebt += (ulong)calcRepaymentMoney();
		AppDataManager.IS.SaveUser(true);
		AppDataManager.IS.SetHostData();
		AppManager.IS.UpdateCommonHeaderLabel("Debt");
		AppManager.IS.UpdateCommonHeaderLabel("HaveMoney");
		MyAudioManager.IS.Play("SE_stop");
		_repaymentFlushObj.SetActive(true);
		_repaymentObj.SetActive(false);
	}
	
	public void EndFlush() {
		EndTalk();
		MyButtonManager.IS.SetUseState(true, MyButtonType.All);
	}
	
	public void EndTalk() {
		
		// Thresholds are on the real sum: 0, under 1,000,000 (under 100 units), under 10,000,000
		// (under 1000 units), and anything higher.
		int repaymentMoney = calcRepaymentMoney();
		
		if (repaymentMoney == 0) {
			_serifuUIL.text = ("屋久佐「0！ ？ 你耍我吗！ ？ 现在卖了你的内脏也可以哦！ ！ 没有下次了！ ！ 」");
			bossImgEdit(new int[]{2, 1});
		} else if (repaymentMoney < 1000000) {
			_serifuUIL.text = ("屋久佐「就这么点……真期待下次还钱的日子啊！ ！ ！ 不想被沉海就给我敲钱来！ ！ ！ 」");
			bossImgEdit(new int[]{2, 2});
		} else if (repaymentMoney < 10000000) {
			_serifuUIL.text = ("屋久佐「哼…还可以嘛…期待下一次哦！ 」");
			bossImgEdit(new int[]{3, 2});
		} else {
			_serifuUIL.text = ("屋久佐「哦…挺厉害的嘛…照这样子接着敲吧！ 」");
			bossImgEdit(new int[]{3, 2});
		}
		
		// Rebinds the tap button so the next tap calls EndRepayment on the scene manager.
		_serifuObj.transform.FindChild("BtnTap").gameObject.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "EndRepayment", MyButtonArgumentType.None, null, 0);
		_serifuObj.SetActive(true);
		MyButtonManager.IS.SetUseState(true, MyButtonType.All);
	}
	
	public void EndRepayment() {
		MyAudioManager.IS.Play("SE_button");
		// The fade-out and the coroutine's wait both last one second, so the next scene loads once
		// the screen is dark.
		MyEffect.FadeOutNGUI(1f, 0f, 99999);
		StartCoroutine(ieEndRepayment());
		
	}
	
	private IEnumerator ieEndRepayment() {
		yield return new WaitForSeconds(1f);
		
		// IsEnding, set in RepaymentExec when the debt is cleared, chooses Ending over Save.
		if( AppDataManager.IS.User.IsEnding ) {
			AppManager.IS.LoadScene ("Ending");
		} else {
			AppManager.IS.LoadScene ("Save");
		}
	}

	/// <summary>
	/// 返済額Uiラベル更新
	/// </summary>
	private void updateRepaymentLabel() {
		// Zero-fills the units to four digits and splits them one per label. For example, 37 shows
		// as 0, 0, 3, 7.
		string[] digits = IntExtensions.ZeroFill(_repaymentMoney, 4).SubstringAtCountRetString(1, false);
		_price1UIL.text = digits[0];
		_price2UIL.text = digits[1];
		_price3UIL.text = digits[2];
		_price4UIL.text = digits[3];
	}
	
	/// <summary>
	/// 返済額計算
	/// </summary>
	/// <returns></returns>
	private int calcRepaymentMoney() {
		// One unit is 10,000, so the 9999-unit maximum gives 99,990,000.
		return _repaymentMoney * 10000;
	}
	
	/// <summary>
	/// ボス画像顔と手の画像配列を渡してボス画像を変更する
	/// </summary>
	/// <param name="imgNumbers">Img numbers.</param>
	private void bossImgEdit(int[] imgNumbers) {
		// The first number picks the face sprite and the second picks the right hand. For example,
		// {2, 1} gives boss2_face2 and boss2_hand1.
		_BossObj.transform.FindChild("Face").gameObject.GetComponent<UISprite>().spriteName = "boss2_face" + imgNumbers[0];
		_BossObj.transform.FindChild("HandR").gameObject.GetComponent<UISprite>().spriteName = "boss2_hand" + imgNumbers[1];
	}
}
