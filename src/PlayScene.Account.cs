/*
 * Runs the checkout for a table whose service has ended. OpenAccount freezes scaled time and
 * builds the bill panel, the player dials an amount in steps of 10,000, and AccountAction turns
 * the markup over the regular total into a chance that the guests complain. With no complaint the
 * bill settles at once. A complaint swaps in the Whine panel, where a bought item plays a host
 * cut-in and ItemUseCutInEndFadeOutEnd rerolls the outcome. accountExec books the money, moves the
 * bubble and police gauges and shows the Success or Fail content, and CloseAccount clears the
 * table and decides whether police, day end or normal play follows. Every step finds the table
 * through _openOrderListID, which must stay set until CloseAccount clears it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UniLinq;

public partial class PlayScene
{
	//===============================================================
	// OpenAccount（会計処理へ移動）
	//===============================================================
	private void OpenAccount ()
	{
		// 選択中の牛郎アイコンを解除
		if (SelectHostID != 0) {
			// Calling SelectHostIcon with the picked ID toggles it off: the icon drops back, seat
			// tap areas with a visible tip icon get their colliders back, and the seats' host tips
			// are hidden before the panel freezes play.
			SelectHostIcon (SelectHostID);
		}

		// 会計コンテンツの作成
		ServiceState _ss = getServiceState (_openOrderListID);
		SaleData _sale = getSaleData (_openOrderListID);

		// 会計に該当するデータがない場合は終了する
		if (_ss == null || _sale == null) {
			// With no matching state or sale the bill is not opened; only the button lock is
			// released, so the UI stays usable.
			MyButtonManager.IS.SetUseState (true);
			return;
		}

		// 会計状態へ遷移
		IsOnAccount = true;
		// Builds the bill content, which also resets _scamPrice to 0 so the four digit labels
		// start from zero.
		setAcountContent ("Account");
		_accountPanel.SetActive (true);

		// SEと音楽
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		// The running track is stopped first so the bill music does not overlap it.
		MyAudioManager.IS.Play ("BGM_account");
		MyAudioManager.IS.Play ("SE_button");
		// Time.timeScale goes to 0 last, so service gauges, guest moves, coroutine waits and
		// Invoke timers on scaled time all stand still while the bill is open; CloseAccount, the
		// fail animation and the regular-price path set it back to 1.
		MyButtonManager.IS.SetUseState (true);

		// 停止
		Time.timeScale = 0f;
	}

	//===============================================================
	// CloseAccount（会計閉じる）
	//===============================================================
	public void CloseAccount ()
	{
		// This overload is the button entry and clears IsOnAccount; the regular-price path clears
		// it itself before calling the bool overload.
		IsOnAccount = false;
		// _isSE is passed as true here, so the button path ends with SE_button.
		CloseAccount (true);
	}
	/// <summary>
	/// Tears down the billed table: every guest and host object of the state is destroyed, its
	/// seats, seat count and host icons are released, then the tap area, the bill content and the
	/// panel are removed. The tail is ordered by priority: police first, then day end, and both
	/// return before the music, button and police-spawn steps that only apply when play continues.
	/// _isSE false skips SE_button, which the regular-price path uses because it has already played
	/// SE_regi.
	/// </summary>
	public void CloseAccount (bool _isSE = true)
	{
		// 再稼働
		Time.timeScale = 1f;

		// 使われたお客さんのオブジェクトを削除
		ServiceState _ss = getServiceState (_openOrderListID);
		// The ServiceState itself is left in _listServiceState, so getDayEarning still finds it
		// and its sale after its objects are gone.
		foreach (ServiceData _sd in _ss.listSeviceData) {
			// オブジェクトを削除し、SeatIDの状態を未着席としておく
			Destroy (_sd.GuestObj);
			_sd.GuestObj = null;
			Destroy (_sd.HostObj);
			_sd.HostObj = null;
			// SeatID indexes _isUseSeats, so clearing it lets chkSeatState and SeatEnsure hand the
			// seat to a new group.
			_isUseSeats [_sd.SeatID] = false;

			// 着席中の牛郎IDの参照を消して、アイコンを復活させる
			if (_sd.HostID != 0) {
				// One entry is removed per host, matching the one entry HostSeating adds per
				// seating; the icon is restored with _isRelease true, which turns its grey tint
				// back to white.
				int _hostIndex = _listServiceInHostID.FindIndex (id => id == _sd.HostID);
				if (_hostIndex != -1) {
					_listServiceInHostID.RemoveAt (_hostIndex);
					chgSelectHostIcon (_sd.HostID, false, true);
				}
			}

			// Guest ID 99 is the ID genOutGuestExec gives a madam guest; while IsMadamAppearCount
			// stays above 0, the music choices below, in cutinHostEnd and in stopBubble pick
			// BGM_special.
			if(_sd.GuestID == 99){
				IsMadamAppearCount--;
			}

			// お客さんがいた時だけ着席数を減らす
			if (_sd.GuestID != 0) {
				// Lowers countSeating by one per guest, undoing the +1 that genOutGuestExec adds
				// for each reserved guest; chkSeatState compares this count with EnableHostNum.
				countGuestSeating (-1);
			}
		}

		// タップエリアを非表示
		SetTapSeatAreaButton (_openOrderListID, false);
		// Both calls reach _ss.TapArea through _openOrderListID, so they must run before the
		// reference and the ID are cleared just below.
		SetTapSeatArea (_openOrderListID, false);

		// 参照をクリア
		_ss.TapArea = null;

		// _openOrderListID
		_openOrderListID = 0;

		// 生成されたオブジェクトを削除
		Destroy (_accountGenObj);
		// The bill content is destroyed and unused assets are released, as setAcountContent does
		// when it swaps content.
		_accountGenObj = null;

		// メモリ解放
		Resources.UnloadUnusedAssets ();

		// Panel消去
		_accountPanel.SetActive (false);

		// チュートリアルの関連
		if (!ChkTutorialState ("OutSideArrow")) 
		{
			// In an unfinished tutorial the first closed bill reveals the side-change button that
			// Start hid and spawns an arrow pointing at it; setPlayHeader on the inside view or
			// the OutSideOpen tutorial step destroys that arrow later. Setting the flag first
			// makes ChkTutorialState return true next time, so this runs once.
			tutorialPlay.OutSideArrow = true;
			_playHeader.transform.FindChild ("BtnSideChange").gameObject.SetActive (true);
			tutorialArrow = MyObjectNGUI.InstantiateNGUI (ref _playHeader, "Prefabs/Play/TutorialArrowPlayOutSide");
		}

		// 警察発動状態の場合は警察出現演出へ移動
		if (_isPoliceAppear) {
			// _isPoliceAppear is raised by accountExec when PolicePer reaches 100; the police
			// scene takes over from here, so the music, button release and genPolice steps below
			// are skipped.
			openPolice ();
			return;
		}

		// 営業終了状態で新規のお客さんが全ていなくなった場合は「営業終了演出」へ移動
		if (IsPlayEnd && chkServiceInState ()) {
			// 遊ぶ終了後のリザルト画面の制御
			openDayEnd ();

			// ヘッダーを表示
			MyButtonManager.IS.SetUseState (true);
			// Returning skips the play music and genPolice, since openDayEnd has already stopped
			// the BGM and opened the day-end panel.
			return;
		}

		// バブモード中の音楽再生
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		// Music resumes by priority: bubble mode first, then a positive IsMadamAppearCount, then
		// the normal inside track.
		if (IsBubbleMode) {
			MyAudioManager.IS.Play ("BGM_bobble");
		} 
		// バブモードではない店に特別なお客さんがいる場合
		else if (IsMadamAppearCount > 0) {
			MyAudioManager.IS.Play ("BGM_special");
		} 
		// それ以外の場合はメインを再生
		else
		{
			MyAudioManager.IS.Play ("BGM_bg1");
		}

		// サウンド
		if (_isSE) {
			MyAudioManager.IS.Play ("SE_button");
		}

		// Buttons are released only on this normal path; the police and day-end branches release
		// or hand over control themselves.
		MyButtonManager.IS.SetUseState (true);

		// ポリスの生成
		StartCoroutine (policeGenTiming ());
	}
	/// <summary>
	/// Waits 0.1 s of scaled time, which runs again now that timeScale is 1, then brings the
	/// outside police count in line with the gauge this bill may have raised.
	/// </summary>
	private IEnumerator policeGenTiming()
	{
		yield return new WaitForSeconds (0.1f);
		genPolice ();
	}

	//===============================================================
	// 会計のコンテンツ処理
	//===============================================================
	private void setAcountContent (string _content)
	{
		// Builds one of the bill contents under _accountPanel, shows it, and only then replaces
		// the previous _accountGenObj, so one content object exists at a time; AddScamPrice,
		// EndLeafAnim and the fail coroutine reach the current content through that field. Any
		// name other than Account, Whine or Success falls to the fail content, which is how
		// accountExec's Fail call is handled.
		GameObject _obj = null;
		switch (_content) {

		case "Account":

			// 会計操作
			setAcountContentAccount (ref _obj);

			// ヘッダー表示
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);

			break;

		case "Whine":

			// 愚図る（ぼったくり失敗）
			setAcountContentWhine (ref _obj);

			// ヘッダー表示
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);

			break;

		case "Success":
			// itemUseFlash is set only by itemUseCutInEnd after a Whine item; without it the
			// success flash prefab is spawned, with it the item flash fades out instead and its
			// reference is dropped.
			if (itemUseFlash == null) {
				// インスタンス化
				MyObjectNGUI.InstantiateNGUI("MCContainer3", "Prefabs/Play/Account/ButtakuriSuccessFlash");
			} else {
				itemUseFlash.GetComponent<TweenAlpha>().PlayReverse();
				itemUseFlash = null;
			}

			// ぼったくり成功
			setAcountContentSuccess (ref _obj);

			break;

		default:

			// A leftover item flash is faded out so it does not stay over the fail content.
			if (itemUseFlash != null) {
				itemUseFlash.GetComponent<TweenAlpha>().PlayReverse();
				itemUseFlash = null;
			}

			// ぼったくり失敗
			setAcountContentFail (ref _obj);

			break;
		}

		// 表示
		_obj.SetActive (true);

		// The new object is already built and shown, so the old one is destroyed only afterwards;
		// on the first content of a bill there is nothing to remove.
		if (_accountGenObj != null) {
			//表示済のオブジェクトの破棄
			Destroy( _accountGenObj );
			_accountGenObj = null;

			//メモリを開放
			Resources.UnloadUnusedAssets ();
		}

		//オブジェクトの保存
		_accountGenObj = _obj;
	}

	//===============================================================
	// 会計操作
	//===============================================================
	private void setAcountContentAccount (ref GameObject _obj)
	{
		// 会計データを参照
		ServiceState _serviceState = getServiceState (_openOrderListID);
		SaleData _saleData = getSaleData (_openOrderListID);
		// Each bill starts at zero; AddScamPrice then moves _scamPrice in whole steps that
		// calcScamPrice scales by 10,000.
		_scamPrice = 0;

		_obj = MyObjectNGUI.InstantiateNGUI (ref _accountPanel, "Prefabs/Play/Account/Account");

		// コンテンツ反映
		int _combiNum = (int)_serviceState.CType;
		// (int)CType is also how many guests genOutGuestExec spawns for the group, so the time
		// label grows by 1.5 per guest; for two guests it reads 3.
		_obj.transform.FindChild ("LabelServiceTime").gameObject.GetComponent<UILabel> ().text = (_combiNum * 1.5f).ToString ();
		// The bill shows the host charge alone and, in LabelPrice, the regular total of charge
		// plus RegularPrice, which CloseOrder grows with each finished order.
		_obj.transform.FindChild ("LabelChargePrice").gameObject.GetComponent<UILabel> ().text = _saleData.HostChargePrice.ToString ().JpDigit ();
		_obj.transform.FindChild ("LabelPrice").gameObject.GetComponent<UILabel> ().text = (_saleData.HostChargePrice + _saleData.RegularPrice).ToString ().JpDigit ();
		// Labels 1 to 4 are the digits AddScamPrice rewrites; they start at 0 to match the reset
		// _scamPrice.
		_obj.transform.FindChild ("Label1").gameObject.GetComponent<UILabel> ().text = "0";
		_obj.transform.FindChild ("Label2").gameObject.GetComponent<UILabel> ().text = "0";
		_obj.transform.FindChild ("Label3").gameObject.GetComponent<UILabel> ().text = "0";
		_obj.transform.FindChild ("Label4").gameObject.GetComponent<UILabel> ().text = "0";
		// The bill button calls AccountAction by name through the scene manager target.
		_obj.transform.FindChild ("BtnAccount").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "AccountAction");
		setAccountGuestImg (_serviceState, ref _obj, "accout_guest_");
	}

	//===============================================================
	// 愚図る（ぼったくり失敗）
	//===============================================================
	private void setAcountContentWhine (ref GameObject _obj)
	{
		// Shown when the guests complain. Each of the four item buttons calls AccountItemUse with
		// its number; an item the player cannot afford has its collider and MyButton switched off
		// and is greyed to half brightness, while an affordable one gets its collider and full
		// colour set.
		ServiceState _serviceState = getServiceState (_openOrderListID);

		_obj = MyObjectNGUI.InstantiateNGUI (ref _accountPanel, "Prefabs/Play/Account/Whine");
		setAccountGuestImg (_serviceState, ref _obj, "account_fail_guest_");

		for (int i = 1; i <= 4; i++) {
			_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "AccountItemUse", MyButtonArgumentType.Int, null, i);
			int _itemCost = getWhineItemCost (i);
			// Compares with the same getWhineItemCost value that ItemUseCutInEndFadeOutEnd later
			// deducts from HaveMoney.
			if (AppDataManager.IS.User.HaveMoney < ( ulong )_itemCost) {
				_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<BoxCollider> ().enabled = false;
				_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<MyButton> ().enabled = false;
				_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);
			} else {
				_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<BoxCollider> ().enabled = true;
				_obj.transform.Find ("BtnItem" + i.ToString ()).gameObject.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 1f);
			}
		}

		// サウンドの調整
		MyAudioManager.IS.SetVolume ("BGM_account", 0.8f);
		// The bill music keeps playing at 0.8 volume under the stop sound.
		MyAudioManager.IS.Play("SE_stop");
	}

	//===============================================================
	// ぼったくり成功
	//===============================================================
	private void setAcountContentSuccess (ref GameObject _obj)
	{
		// Shows the amount paid, charge plus RegularPrice plus the AddScamPrice that accountExec
		// has just written, for example 50,000 regular and 100,000 markup show 150,000. It marks
		// the table accounted and swaps the music for the success sounds.
		ServiceState _serviceState = getServiceState (_openOrderListID);
		
		_obj = MyObjectNGUI.InstantiateNGUI(ref _accountPanel, "Prefabs/Play/Account/ScamSuccess");

		setAccountGuestImg (_serviceState, ref _obj, "account_guest_");

		//情報更新
		_obj.transform.FindChild ("LabelPayMoney").gameObject.GetComponent<UILabel> ().text = (_serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice + _serviceState.Sale.AddScamPrice).ToString ().JpDigit () + "円";

		// Account終了
		_serviceState.IsAccount = true;

		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("SE_himei");
		MyAudioManager.IS.Play("SE_bottakuri");
	}

	//===============================================================
	// ぼったくり失敗
	//===============================================================
	private void setAcountContentFail (ref GameObject _obj)
	{
		Debug.Log ("setAcountContentFail _openOrderListID:" + _openOrderListID);
		// A failed bill wipes all three sale amounts, so getDayEarning adds nothing for this
		// table; accountExec has already used the amounts for calcPolicePer before this runs.
		ServiceState _serviceState = getServiceState (_openOrderListID);

		// 売上が無くなる
		_serviceState.Sale.AddScamPrice = 0;
		_serviceState.Sale.RegularPrice = 0;
		_serviceState.Sale.HostChargePrice = 0;

		_obj = MyObjectNGUI.InstantiateNGUI (ref _accountPanel, "Prefabs/Play/Account/ScamFail");

		// Account終了
		_serviceState.IsAccount = true;

		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("SE_accountmiss");
		//Animation再生中は止めない
		Time.timeScale = 1f;
		// Time is set running so the fail animation and the 1 s wait in ieBottakuriFailHanko can
		// progress; isFailAccountAnim tells OnApplicationPause to resume time after a pause while
		// this plays, even though a bill is open.
		isFailAccountAnim = true;
	}

	//===============================================================
	// ぼったくり失敗演出終わり
	//===============================================================
	public void EndLeafAnim ()
	{
		// Expects _accountGenObj to be the fail content, which holds ImgMiss and BtnBack; the
		// stamp is shown and, one scaled second later, the back button appears.
		_accountGenObj.transform.FindChild ("ImgMiss").gameObject.SetActive (true);
		StartCoroutine (ieBottakuriFailHanko ());
	}

	//===============================================================
	// ぼったくり失敗演出終わり
	//===============================================================
	IEnumerator ieBottakuriFailHanko ()
	{
		// WaitForSeconds uses scaled time, which setAcountContentFail set running; afterwards time
		// is frozen again and isFailAccountAnim cleared, so a resume from the background does not
		// restart play behind the panel.
		yield return new WaitForSeconds (1.0f);
		_accountGenObj.transform.FindChild ("BtnBack").gameObject.SetActive (true);
		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
		Time.timeScale = 0f;
		isFailAccountAnim = false;
	}

	//===============================================================
	// コンテンツ内のゲストのImgを変更をする
	//===============================================================
	private void setAccountGuestImg (ServiceState _serviceState, ref GameObject _obj, string _fileName)
	{
		// Fills the guest portraits by group size: one guest in the centre, two in centre and
		// right, three from left to right, each sprite being the prefix plus the zero-filled guest
		// ID of listSeviceData in list order. The list must hold as many entries as the group type
		// uses.
		switch (_serviceState.CType) {
		case CombiType.Solo:
			_obj.transform.FindChild ("ImgGuestC").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [0].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestC").gameObject.SetActive (true);
			break;
		case CombiType.Duo:
			_obj.transform.FindChild ("ImgGuestC").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [0].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestC").gameObject.SetActive (true);
			_obj.transform.FindChild ("ImgGuestR").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [1].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestR").gameObject.SetActive (true);
			break;
		case CombiType.Trio:
			_obj.transform.FindChild ("ImgGuestL").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [0].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestL").gameObject.SetActive (true);
			_obj.transform.FindChild ("ImgGuestC").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [1].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestC").gameObject.SetActive (true);
			_obj.transform.FindChild ("ImgGuestR").gameObject.GetComponent<UISprite> ().spriteName = _fileName + _serviceState.listSeviceData [2].GuestID.ZeroFill();
			_obj.transform.FindChild ("ImgGuestR").gameObject.SetActive (true);
			break;
		}
	}

	//===============================================================
	// AddScamPrice
	//===============================================================
	public void AddScamPrice (int _addPrice)
	{
		// SE
		MyAudioManager.IS.Play ("SE_number");

		// Each call moves the dialled amount by _addPrice steps, clamped to 0..9999 so it fits the
		// four labels; 12 plus 5 gives 17, a bill of 170,000, and the largest bill is 99,990,000.
		_scamPrice += _addPrice;
		if (_scamPrice < 0) {
			_scamPrice = 0;
		}
		if (9999 < _scamPrice) {
			_scamPrice = 9999;
		}
		string[] _scamPriceStrings = IntExtensions.ZeroFill (_scamPrice, 4).SubstringAtCountRetString (1, false);
		_accountGenObj.transform.FindChild ("Label1").gameObject.GetComponent<UILabel> ().text = _scamPriceStrings [0];
		_accountGenObj.transform.FindChild ("Label2").gameObject.GetComponent<UILabel> ().text = _scamPriceStrings [1];
		_accountGenObj.transform.FindChild ("Label3").gameObject.GetComponent<UILabel> ().text = _scamPriceStrings [2];
		_accountGenObj.transform.FindChild ("Label4").gameObject.GetComponent<UILabel> ().text = _scamPriceStrings [3];
		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
	}

	//===============================================================
	// AccountAction（会計処理を実行）
	//===============================================================
	public void AccountAction ()
	{
		// Settles a dialled bill. The markup over the regular total becomes a ratio, the ratio a
		// base complaint rate, and that rate is scaled by the fussiest guest's ClaimCalc before a
		// roll decides between a complaint and an immediate settle.
		ServiceState _serviceState = getServiceState (_openOrderListID);

		// 入力した値が通常値を下回っていたらリターンする
		if (calcScamPrice () < _serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice) {
			// A bill below charge plus RegularPrice is refused without settling; the panel stays
			// so the player can dial again.
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
			return;
		}

		// 成功確率
		bool _isWhine = false;

		// ぼったくり適正度を判定
		int _addScamPrice = calcScamPrice () - (_serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice);
		int _regularPrice = _serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice;
		// Example: a regular total of 50,000 and a dialled 15, which is 150,000, give a markup of
		// 100,000 and a ratio of 2.0, which getWhineRateBase maps to 20.
		float _scamMagnification = getScamMagnification (_addScamPrice, _regularPrice);

		// ぼったくり成功確率を決める倍率
		float _whineRateBase = getWhineRateBase (_scamMagnification);

		// お客の請求係数の取得
		float _guestClaimCalc = getGuestClaimCalc (_openOrderListID);

		// バブル補正はなし
		int _whineRate = Mathf.FloorToInt (_whineRateBase * _guestClaimCalc);

		// 抽選
		int _whineProb = PlayRandom (1, 100);
		// With a ClaimCalc of 1.5 the rate above becomes floor(30) = 30, and the guests complain
		// when the 1..100 roll is at most 30, about 30% of the time; billing exactly the regular
		// total gives ratio 0, rate 0 and never a complaint.
		if (_whineRate >= _whineProb) {
			_isWhine = true;
		}

		// SE
		MyAudioManager.IS.Play ("SE_button");

		// 成功と失敗のみの分け
		if (_isWhine) {
			// A complaint only swaps in the Whine content; the bill is booked later by the item
			// reroll through accountExec.
			setAcountContent ("Whine");
		} else {
			// その場で決着をつける
			accountExec (true, false);
		}

		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
	}

	//===============================================================
	// お客の請求係数
	//===============================================================
	private float getGuestClaimCalc (int _listID)
	{
		// Takes the largest ClaimCalc among the guests of the table opened under _openOrderListID,
		// so one demanding guest sets the rate for the whole table; guests without GuestData are
		// skipped, and with none found the result is 0, which turns every complaint rate into 0.
		float _claimCalc = 0f;

		ServiceState _serviceState = getServiceState (_openOrderListID);
		foreach (ServiceData _sData in _serviceState.listSeviceData) {
			GuestData _guest = AppDataManager.IS.GetGuestData (_sData.GuestID);

			if (_guest != null) {
				if (_claimCalc < _guest.ClaimCalc) {
					_claimCalc = _guest.ClaimCalc;
				}
			}
		}

		return _claimCalc;
	}


	//===============================================================
	// ぼったくり成功確率を決める倍率
	//===============================================================
	private float getWhineRateBase (float _diffMagnification)
	{
		// 理不尽
		if (_diffMagnification < 0.5f) {
			// Maps the markup ratio to a base complaint percentage in bands closed at the top:
			// below 0.5 gives 0, 0.5 to 1 gives 10, then it rises in half steps to 80 at 5 and in
			// whole steps to 186 at 10; anything above 10, or a ratio that fails every comparison,
			// returns 1000.
			return 0f;
		}

		// 入力内容より、ぼったくり成功率を戻す
		if (_diffMagnification >= 0.5f && _diffMagnification <= 1f) {
			return 10;
		} else if (_diffMagnification > 1 && _diffMagnification <= 1.5f) {
			return 15;
		} else if (_diffMagnification > 1.5f && _diffMagnification <= 2f) {
			return 20;
		} else if (_diffMagnification > 2f && _diffMagnification <= 2.5f) {
			return 30;
		} else if (_diffMagnification > 2.5f && _diffMagnification <= 3) {
			return 40;
		} else if (_diffMagnification > 3 && _diffMagnification <= 3.5f) {
			return 50;
		} else if (_diffMagnification > 3.5f && _diffMagnification <= 4f) {
			return 60;
		} else if (_diffMagnification > 4f && _diffMagnification <= 4.5f) {
			return 70;
		} else if (_diffMagnification > 4.5f && _diffMagnification <= 5) {
			return 80;
		} else if (_diffMagnification > 5 && _diffMagnification <= 6) {
			// From a ratio above 5 the base is at least 100, so with a ClaimCalc of 1 or more
			// every roll of 1 to 100 ends in a complaint.
			return 100;
		} else if (_diffMagnification > 6 && _diffMagnification <= 7) {
			return 150;
		} else if (_diffMagnification > 7 && _diffMagnification <= 8) {
			return 160;
		} else if (_diffMagnification > 8 && _diffMagnification <= 9) {
			return 170;
		} else if (_diffMagnification > 9 && _diffMagnification <= 10) {
			return 186;
		}
		// 暴利
		return 1000;
	}

	//===============================================================
	// accountExec（会計の実行）
	//===============================================================
	private void accountExec (bool _isSuccess, bool _isRegularPrice = false)
	{
		// Books the result of a bill. AddScamPrice is written first because calcBubblePer and
		// calcPolicePer read it from the same SaleData.
		ServiceState _serviceState = getServiceState (_openOrderListID);

		// コンテンツ内に表示を引き継ぐために売上を代入する
		if (_isRegularPrice) {
			_serviceState.Sale.AddScamPrice = 0;
		} else {
			// The markup is the dialled amount minus charge and RegularPrice; AccountAction
			// refuses anything below the regular total, so it is 0 or more here.
			_serviceState.Sale.AddScamPrice = calcScamPrice () - (_serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice);
		}
		if (_isSuccess) 
		{
			// On success the whole amount, regular total plus markup, goes to DayEarning.
			addDayEarning (_serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice + _serviceState.Sale.AddScamPrice);

			// バブル、警察ゲージを上げる
			AppDataManager.IS.User.BubblePer += calcBubblePer ();
			// The bubble gauge is capped at 100; EndDayStart starts bubble mode on a later day
			// when it is full.
			if (AppDataManager.IS.User.BubblePer > 100f) {
				AppDataManager.IS.User.BubblePer = 100f; 
			}
			// calcPolicePer is negative for small markups, so the lower bound is clamped too;
			// reaching 100 only raises _isPoliceAppear, and CloseAccount acts on it when the bill
			// is closed.
			AppDataManager.IS.User.PolicePer += calcPolicePer ();
			if (AppDataManager.IS.User.PolicePer < 0f) {
				AppDataManager.IS.User.PolicePer = 0f;
			} else if (AppDataManager.IS.User.PolicePer >= 100f) {
				AppDataManager.IS.User.PolicePer = 100f;
				_isPoliceAppear = true;
			}
			// Refreshes the bubble gauge even if the outside view is showing.
			SetGuage (displaySideType.In);

			// 正常価格かそうでないかで反応を変える
			if (_isRegularPrice) {
				// The regular-price button skips the success panel and closes the bill after a
				// short fade.
				accountRegularPriceEnd ();
			} else {
				setAcountContent ("Success");
			}

		} else {
			// 警察ゲージを上げる
			AppDataManager.IS.User.PolicePer += calcPolicePer ();
			// A failed bill can lift the police gauge to at most 99.9, so this branch never raises
			// _isPoliceAppear; the sale amounts are read here before setAcountContentFail wipes
			// them.
			if (99.9 <= AppDataManager.IS.User.PolicePer) {
				AppDataManager.IS.User.PolicePer = 99.9f;
			}

			// 表示
			setAcountContent ("Fail");
		}
	}

	//===============================================================
	// 正常価格で会計が終了時
	//===============================================================
	private void accountRegularPriceEnd ()
	{
		// Time runs again so the fade and the 1 s wait in the coroutine can play, and
		// isFailAccountAnim makes OnApplicationPause resume time during that second; the table is
		// marked accounted before CloseAccount runs.
		Time.timeScale = 1f;
		isFailAccountAnim = true;
		MyEffect.FadeOutNGUI (1.0f);
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play("SE_regi");
		StartCoroutine(ieAccountRegularPriceEnd());
		
		ServiceState _serviceState = getServiceState (_openOrderListID);
		_serviceState.IsAccount = true;

	}

	//===============================================================
	// 正常価格で会計が終了時（コルチン）
	//===============================================================
	IEnumerator ieAccountRegularPriceEnd()
	{
		// Closes without the button sound, clearing IsOnAccount as the button entry does.
		yield return new WaitForSeconds (1f);
		IsOnAccount = false;
		CloseAccount (false);
		// The fade started in accountRegularPriceEnd is reversed only after the table is cleared,
		// so the teardown happens behind the faded screen.
		MyEffect.FadeOutReverseNGUI (1.0f);
	}

	//===============================================================
	// AccountItemUse（アイテム使用）
	//===============================================================
	public void AccountItemUse (int _itemNum)
	{
		// バトルカットインの起動
		ServiceState _serviceState = getServiceState (_openOrderListID);
		// Plays the item cut-in of the first seated host at the table, and the cut-in chain ends
		// in itemUseCutInEnd with the same item number; a table without a seated host starts
		// nothing.
		foreach (ServiceData _serviceData in _serviceState.listSeviceData) {
			if (_serviceData.HostID != 0) {
				cutinHost (_serviceData.HostID, _itemNum);
				break;
			}
		}
	}

	//===============================================================
	// ItemUseCutInEnd（アイテム使用演出）
	//===============================================================
	private void itemUseCutInEnd (int _itemNum)
	{
		// 取得アイテムを保存しておく
		itemCutInEndItemNum = _itemNum;

		// 画像切り替え
		itemUseFlash = MyObjectNGUI.InstantiateNGUI ("MCContainer3", "Prefabs/Play/Account/ButtakuriItemUseFlash");
		// The item number is parked in itemCutInEndItemNum for ItemUseCutInEndFadeOutEnd, and the
		// flash stays in itemUseFlash until setAcountContent fades it out on Success or Fail.
		itemUseFlash.SetActive (true);
	}

	//===============================================================
	// ItemUseCutInEnd（アイテム使用演出、フェード終了）
	//===============================================================
	public void ItemUseCutInEndFadeOutEnd ()
	{
		// ユーザーの所持金を減らす
		AppDataManager.IS.User.HaveMoney -= (ulong)getWhineItemCost (itemCutInEndItemNum);
		// The cost is deducted when the item effect finishes, then the shared header shows the new
		// HaveMoney.
		AppManager.IS.UpdateCommonHeaderLabel ("HaveMoney");

		ServiceState _serviceState = getServiceState (_openOrderListID);

		// ぼったくり成功係数を算出
		float _scamMagnification = getScamMagnification (calcScamPrice () - (_serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice), _serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice);
		// The reroll uses the same ratio and claim factor as AccountAction, but first subtracts
		// the item's _itemDownPer value from the base rate, floored at 0.
		float _guestClaimCalc = getGuestClaimCalc (_openOrderListID);
		float _whineRate = getWhineRateBase (_scamMagnification) - getWhineItemDownPer (itemCutInEndItemNum);
		if (_whineRate < 0f) {
			_whineRate = 0f;
		}
		// Example: base 40 (ratio above 2.5 up to 3) minus an item value of 25 leaves 15; with
		// ClaimCalc 2 the fail rate is 30, so rolls of 31 to 100 succeed. This roll decides
		// success or failure outright.
		int _failRate = Mathf.FloorToInt (_whineRate * _guestClaimCalc);

		// ぼったくり抽選
		int _failRoll = PlayRandom (1, 100);
		bool _isSuccess = false;
		if (_failRate < _failRoll) {
			_isSuccess = true;
		} 

		// Cleared before accountExec so a later item starts from a fresh number.
		itemCutInEndItemNum = 0;

		// 成功と失敗のみの分け
		accountExec (_isSuccess, false);
	}

	//===============================================================
	// AccountRegular（正常価格で会計）
	//===============================================================
	public void AccountRegular ()
	{
		ServiceState _serviceState = getServiceState (_openOrderListID);
		_scamPrice = _serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice;
		// With _isRegularPrice true, accountExec sets AddScamPrice to 0, so the ratio is 0: no
		// bubble gain, the police gauge drops by 1 to 3, and the bill closes through
		// accountRegularPriceEnd.
		accountExec (true, true);
	}

	//===============================================================
	// getWhineItemCost（ぼったくり失敗時のアイテムのコスト）
	//===============================================================
	private int getWhineItemCost (int _itemNum)
	{
		// Item costs: 1 is 100,000, 2 is 300,000, 3 is 600,000, and any other number, including 4,
		// is 1,000,000.
		switch (_itemNum) {
		case 1:
			return 100000;
		case 2:
			return 300000;
		case 3:
			return 600000;
		}
		return 1000000;
	}
	//===============================================================
	// getWhineItemDownPer（ぼったくり失敗時のアイテムの効果値）
	//===============================================================
	private float getWhineItemDownPer (int _itemNum)
	{
		// Items are numbered from 1, so item n reads _itemDownPer[n - 1]; the serialized array
		// holds four values, one per Whine button.
		return _itemDownPer [_itemNum - 1];
	}

	//===============================================================
	// calcScamPrice（ぼったくり値の更新）
	//===============================================================
	private int calcScamPrice ()
	{
		// _scamPrice counts units of 10,000, so a dialled 275 means 2,750,000.
		return _scamPrice * 10000;
	}

	//===============================================================
	// chkServiceInState（待機中のServiceStateを確認）
	//===============================================================
	private bool chkServiceInState ()
	{
		// Returns false while any table not yet accounted has a seated host, and true otherwise,
		// including an empty list or unaccounted tables without a host; PlayEndState and
		// CloseAccount open the day-end scene on true.
		foreach (ServiceState _data in _listServiceState) {
			if (!_data.IsAccount) {
				foreach (ServiceData _ssData in _data.listSeviceData) {
					if (_ssData.HostID != 0) {
						return false;
					}
				}
			}
		}
		return true;
	}

	//===============================================================
	// getScamMagnification（ぼったくり倍率）
	//===============================================================
	private float getScamMagnification (int _addScamPrice, int _regularPrice)
	{
		// Markup divided by the regular total in float, so 100,000 over 50,000 gives 2.0; a
		// regular total of 0 gives an infinite or NaN ratio, which falls through every band of
		// getWhineRateBase to 1000.
		return _addScamPrice / ( float )_regularPrice;
	}

	//===============================================================
	// calcBubblePer（バブルゲージ増加を計算）
	//===============================================================
	private float calcBubblePer ()
	{
		SaleData _saleData = getSaleData (_openOrderListID);
		// Bubble gain is the markup ratio times the stage's BubbleCalc, read from the SaleData
		// accountExec has just updated; a bill at the regular price adds nothing.
		float _scamMagnification = getScamMagnification (_saleData.AddScamPrice, _saleData.RegularPrice + _saleData.HostChargePrice);

		return _scamMagnification * _gcStgSetting.BubbleCalc;
	}

	//===============================================================
	// calcPolicePer（ポリスゲージ増加を計算）
	//===============================================================
	private float calcPolicePer ()
	{
		SaleData _saleData = getSaleData (_openOrderListID);
		float _scamMagnification = getScamMagnification (_saleData.AddScamPrice, _saleData.RegularPrice + _saleData.HostChargePrice);

		// The police change is a random float chosen by ratio band: up to 0.5 lowers the gauge by
		// 1 to 3, up to 1 raises it 1 to 3, up to 2 raises it 3 to 9, and anything higher raises
		// it 5 to 15.
		if (_scamMagnification <= 0.5f) {
			return PlayRandom (-3f, -1f);
		} else if (0.5f < _scamMagnification && _scamMagnification <= 1f) {
			return PlayRandom (1f, 3f);
		} else if (1f < _scamMagnification && _scamMagnification <= 2f) {
			return PlayRandom (3f, 9f);
		}
		return PlayRandom (5f, 15f);
	}
}
