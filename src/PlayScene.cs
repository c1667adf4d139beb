/*
 * Drives one business day of the shop as a MonoBehaviour whose other parts share these fields.
 * Awake seeds the random source and freezes time; Start builds the stage, seats, host icons,
 * police and product list and schedules the first genGuest by Invoke, which only counts down once
 * EndDayStart sets time running. Update advances the day clock and later counts up the regular,
 * markup and total earnings on the day-end panel. Guests come from a self-rescheduling genGuest
 * loop, hosts are picked and seated through the icon handlers, and the cut-in, police and bubble
 * sequences run here. PausePlayEnd saves the day according to its end type and loads the next
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UniLinq;
using DG.Tweening;

/// <summary>
/// 遊ぶシーン
/// </summary>
public partial class PlayScene : MonoBehaviour {

	// プレハブ
	[SerializeField, EasyEditor.Inspector(group = "InDoor Content")]
	private List<Vector2> _listInDoorPos = new List<Vector2> ();

	// 時間定数
	private float _aggregateSecounds = 2f;
	private float _aggregateInterval = 0.5f;
	/// <summary>
	/// Coin sound interval and pause between the count-up labels, in scaled seconds; each label's
	/// count-up lasts _aggregateSecounds.
	/// </summary>
	private float _endCoinSETime = 0.05f;
	private float _endLabelWaitTime = 1f;
	/// <summary>
	/// Length of the day in scaled seconds; Update ends guest spawning and calls PlayEndState when
	/// _playTimer reaches it.
	/// </summary>
	[EasyEditor.Inspector(group = "Play Content")]
	public float PlaySeconds;
	private float _playTimer = 0f;

	// 機能フラグ
	private bool _isPoliceAppear;
	/// <summary>
	/// Spawn permissions written by chkSeatState: solo when a seat and seating room are free, duo
	/// and trio only when the smaller size also passes. _isPoliceAppear above is raised by
	/// accountExec at a full police gauge and stops spawning and the normal day end.
	/// </summary>
	private bool _isGenEnableSolo;
	private bool _isGenEnableDuo;
	private bool _isGenEnableTrio;

	// オブジェクト
	[SerializeField]
	private GameObject _playHeader;
	[SerializeField]
	private GameObject _dayStartObj;
	[SerializeField]
	private GameObject _panelPause;
	[SerializeField]
	private GameObject _panelDayEnd;
	/// <summary>
	/// Per-guest service seconds; SetTapSeatArea multiplies it by (int)CType for the table's gauge.
	/// </summary>
	[SerializeField]
	private float _serviceTimeBaseSecounds;

	// 貴婦人
	[EasyEditor.Inspector(group = "Madam Content")]
	public float AddMadamPer;
	[HideInInspector]
	public Transform MadamGuageTRS;
	/// <summary>
	/// Set by GenMadam; the next entering group becomes a single madam guest with ID 99, after
	/// which genOutGuestExec clears this flag and the madam gauge.
	/// </summary>
	[HideInInspector]
	public bool IsMadam;
	/// <summary>
	/// Read as above 0 to choose BGM_special; CloseAccount lowers it by one for each billed guest
	/// with ID 99.
	/// </summary>
	[HideInInspector]
	public int IsMadamAppearCount;

	// 表示面
	[SerializeField, EasyEditor.Inspector(group = "ViewSide Content")]
	private GameObject _playSide;
	[SerializeField]
	private GameObject _inSide;
	[SerializeField]
	private Door _doorInSide;
	[SerializeField]
	private GameObject _outSide;
	[SerializeField]
	private Door _doorOutSide;
	/// <summary>
	/// Side on view; MoveSide toggles it and setPlayHeader shows the matching gauge.
	/// </summary>
	private displaySideType _displaySide;

	// お客さん
	[EasyEditor.Inspector(group = "Guest Content")]
	public float CharaMoveSpeed;
	[SerializeField]
	private GameObject _guestInPrefab;
	[SerializeField]
	private GameObject _guestOurPrefab;
	/// <summary>
	/// Delay between members of one group, multiplied by the member's index, both outside and when
	/// walking in.
	/// </summary>
	[SerializeField]
	private float _combiWaitTime;
	/// <summary>
	/// Guests waiting at the doors, arriving and leaving; the doors close only when the matching
	/// count reaches 0.
	/// </summary>
	private int _outGuestWait;
	private int _inGuestLeaveWait;

	// 情報
	private bool _isDayEnd = false;
	/// <summary>
	/// Day-end count-up progress: Update runs the regular, markup and total stages in that order,
	/// each flag marking its stage done, and _isAggregate ends the whole count-up.
	/// </summary>
	private bool _isAggregate = false;
	private bool _isDayEndRegular = false;
	private bool _isDayEndScam = false;
	private bool _isDayEndTotal = false;
	/// <summary>
	/// Final amounts from openDayEnd, and below them the values shown while counting up.
	/// </summary>
	private int _regularEarningVal = 0;
	private int _scamEarningVal = 0;
	private int _totalEarningVal = 0;
	private int _tmpRegularEarningVal = 0;
	private int _tmpScamEarningVal = 0;
	private int _tmpTotalEarningVal = 0;
	/// <summary>
	/// Sum of every successful bill, added by addDayEarning; savePlayData adds it to HaveMoney and
	/// TotalSales for most end types.
	/// </summary>
	[HideInInspector]
	public int DayEarning = 0;
	private float _aggregateTimer = 0f;
	private UILabel _regularEarningUIL;
	private UILabel _scamEarningUIL;
	private UILabel _totalEarningUIL;
	private float _endCoinSETimer = 0f;
	private float _endLabelWaitTimer = 0f;
	private bool _isEndLabelWait = false;
	/// <summary>
	/// Set by PlayEndState when the day runs out without police; stops guest spawning and host
	/// picking, and CloseAccount checks it to open the day end.
	/// </summary>
	[HideInInspector]
	public bool IsPlayEnd = false;
	/// <summary>
	/// True while the pause panel is open, so OnApplicationPause leaves time and tweens stopped.
	/// </summary>
	[HideInInspector]
	private bool isOnPause = false;

	// panel_police
	private GameObject _policePanel = null;
	/// <summary>
	/// Police step that PoliceNext plays next, 0 to 6.
	/// </summary>
	private int policeState = 0;

	//被炒鱿鱼时的忠告判定用的随机数
	private int randomSeed = 0;

	[SerializeField]
	private string LINEURL;

	//===============================================================
	// Awake
	//===============================================================
	void Awake ()
	{
		// カウントを初期化する
		UnityEngine.Random.seed = System.Environment.TickCount;
		// Seeds Unity's generator from the tick count once, then picks randomSeed from 0 to 99,
		// since the int Range excludes 100; PlayRandom counts up from it. Time then stays frozen
		// until EndDayStart.
		randomSeed = UnityEngine.Random.Range (0, 100);

		// Timeをストップする
		Time.timeScale = 0f;
	}

	//===============================================================
	// Start
	//===============================================================
	void Start ()
	{
		// バナー広告を表示化
		AdsManager.instance.ctrlShowBanner (1, true);

		// チュートリアル未プレイの場合は表示切替ボタンを隠す
		if (!AppDataManager.IS.User.TutorialPlay) {
			// Until the tutorial is finished the side switch is hidden; CloseAccount shows it
			// after the first bill.
			_playHeader.transform.FindChild ("BtnSideChange").gameObject.SetActive (false);
		}

		_dayStartObj.SetActive (true);
		// The yandere chance is rolled once at the start of the day. The user data is then
		// snapshotted for Retire, which restores it in savePlayData, and the inner door is placed
		// by ShopGrade, grade 1 taking the first position.
		IsYandereJudge = judgeYandereRate ();

		// ユーザーデータ保存
		_userDataBefore = new UserData (AppDataManager.IS.User);

		// ドアの位置設定
		_doorInSide.transform.localPosition = _listInDoorPos [(int)AppDataManager.IS.User.ShopGrade - 1];

		// Soundをセットする
		MyAudioManager.IS.SetData ("BGM_bg1", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		// Every track and sound is registered with the audio manager before play: BGMs at the BGM
		// volume except BGM_police, and all SEs at 1.0.
		MyAudioManager.IS.SetData ("BGM_bg2", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		MyAudioManager.IS.SetData ("BGM_account", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		MyAudioManager.IS.SetData ("BGM_bobble", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		MyAudioManager.IS.SetData ("BGM_enemy", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
		MyAudioManager.IS.SetData ("BGM_police", MyAudioType.Bgm, true, true, 1.0f);
		MyAudioManager.IS.SetData ("BGM_special", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);

		MyAudioManager.IS.SetData ("SE_accountmiss", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_bottakuri", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_bikkuri", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_bossyuu", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_button", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_cancel", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_coin", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_close", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_cutin", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_dotti", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_don", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_door", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_host", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_hostguest", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_himei", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_kira", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_kon", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_number", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_regi", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_shine", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_siren", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_stop", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_stop2", MyAudioType.SE, false, true, 1.0f);
		MyAudioManager.IS.SetData ("SE_syuin", MyAudioType.SE, false, true, 1.0f);

		MadamGuageTRS = _playHeader.transform.FindChild ("GuageMadam/ImgGuage").gameObject.transform;

		// ヘッダー
		MyButtonManager.IS.SetUseState (true);
		AppManager.IS.GenCommonHeader ();
		setPlayHeader ();

		// ステージをセット
		_stgObj = MyObjectNGUI.InstantiateNGUI(ref _inSide, "Prefabs/Play/Stg" + AppDataManager.IS.User.ShopGrade.ToString ());
		// The stage prefab is chosen by ShopGrade, and _isUseSeats gets one entry per host seat
		// position before the first chkSeatState.
		_stgObj.SetActive (true);
		_gcStgSetting = _stgObj.GetComponent<StgSetting> ();
		_isUseSeats = new bool[_gcStgSetting.HostSitdownPositions.Length];
		// After chkSeatState on the empty seats, host icons, a silent police sync to the saved
		// gauge and the product list are prepared, and the first genGuest is scheduled at a random
		// delay between the stage's limits.
		chkSeatState ();

		// 牛郎アイコンの生成
		genHostIcon();

		// ポリスの生成
		genPolice(false);

		// 解放商品のリストの取得
		getReleaseProductData ();

		// お客さんの生成
		Invoke ("genGuest", PlayRandom (_gcStgSetting.GuestCreateIntervalMin, _gcStgSetting.GuestCreateIntervalMax));

	}
	public void DebugYandereAppear()
	{
		// Forces the day's yandere roll to pass; half the day and a seated host are still
		// required.
		IsYandereJudge = true;
		MyButtonManager.IS.SetUseState(true);
	}

	//===============================================================
	// ヘッダーをセットする
	//===============================================================
	private void setPlayHeader ()
	{
		// Inside shows the bubble gauge and removes any tutorial arrow, outside shows the madam
		// gauge, the switch button sprite points at the other side, and the visible gauge is
		// refreshed.
		switch (_displaySide) {
		case displaySideType.In:
			if (tutorialArrow != null) {
				Destroy (tutorialArrow);
				tutorialArrow = null;
			}
			_playHeader.transform.FindChild ("GuageBubble").gameObject.SetActive (true);
			_playHeader.transform.FindChild ("GuageMadam").gameObject.SetActive (false);
			_playHeader.transform.FindChild ("BtnSideChange").gameObject.GetComponent<UISprite> ().spriteName = "button_gotobg2";
			break;
		case displaySideType.Out:
			_playHeader.transform.FindChild ("GuageBubble").gameObject.SetActive (false);
			_playHeader.transform.FindChild ("GuageMadam").gameObject.SetActive (true);
			_playHeader.transform.FindChild ("BtnSideChange").gameObject.GetComponent<UISprite> ().spriteName = "button_gotobg1";
			break;
		}
		setGuage ();
	}

	//===============================================================
	// 一時停止制御
	//===============================================================
	private void OnApplicationPause(bool isPause)
	{
		//一時停止ならゲーム時間を止める
		if (isPause)
		{
			// Going to the background always freezes time. On return, time resumes only when the
			// player had not paused, the start effect is over, and either no order or bill is open
			// or a bill's timed animation is running; tweens resume whenever the player had not
			// paused, even if time stays frozen.
			Time.timeScale = 0;
		}

		//一時停止解除なら
		else
		{
			//一時的にポーズしていなくてスタート演出が終わっていたら
			if(!isOnPause && isStartEffectEnd)
			{
				//会計がなかったら

				if(_openOrderListID == 0 || (_openOrderListID != 0 && IsOnAccount && isFailAccountAnim))
				{
					Time.timeScale = 1f;
				}
				//会計がある場合はアニメーションが終わってから
			} 

			//一時的にポーズが解除されていたら
			if (!isOnPause) 
			{
				//DOTween再開
				DOTween.PlayAll();

			}
		}
	}

	//===============================================================
	// CloseTutorial
	//===============================================================
	public void CloseTutorial()
	{
		// Locks buttons while the window animates closed.
		MyButtonManager.IS.SetUseState (false);
		StartCoroutine (ieCloseTutorialEffect ());
	}

	//===============================================================
	// TutorialCloseAnim
	//===============================================================
	IEnumerator ieCloseTutorialEffect()
	{
		// Most steps restart time and tweens before the 0.5 s close wait, which needs time
		// running. The Account step instead turns the same window into the Last step and returns,
		// so that text is closed by a second tap. After the wait, OrderOffer freezes time again
		// because it opens over the order panel, which runs with time stopped.
		switch (openTutorialType) 
		{
		case "GuestComeWait":
		case "GuestSeat":
		case "OrderPopup":
		case "OrderOffer":
		case "Last":
		case "OutSideOpen":
			Time.timeScale = 1f;
			//再生中のDOTween再開
			DOTween.PlayAll ();
			break;
		case "Account":
			// 最後のチュートリアルへ切り替える
			openTutorialType = "Last";
			tutorialPlay.Last = true;
			tutorialLabel.text = "这里就要看你的水准了。 请参考正规价格， 决定要价。 无法开出比正规价格更低的价钱。 ";
			MyAudioManager.IS.Play ("SE_button");
			MyButtonManager.IS.SetUseState (true);
			yield return null;
			yield break;
		}

		MyAudioManager.IS.Play ("SE_cancel");
		tutorialWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale> ().PlayReverse ();

		yield return new WaitForSeconds (0.5f);
		tutorialWindow.SetActive(false);
		switch (openTutorialType) 
		{
		case "OrderOffer":
			Time.timeScale = 0f;
			break;
		}

		openTutorialType = null;
		MyButtonManager.IS.SetUseState (true);
	}

	//===============================================================
	// UPdate
	//===============================================================
	void Update ()
	{
		// The day's clock runs on scaled time from EndDayStart: the yandere may come from half of
		// the day, and at PlaySeconds the guests stop and the day closes.
		if (isStartEffectEnd && !IsGuestGenEnd) {
			_playTimer += Time.deltaTime;
			IsYandereAppearTime = _playTimer >= PlaySeconds / 2f;
			if (_playTimer >= PlaySeconds) {
				IsGuestGenEnd = true;
				// IsGuestGenEnd stops this branch, so PlayEndState runs once.
				PlayEndState ();
			}
		}

		// 営業終了演出の売上集計
		if (_isDayEnd && !_isAggregate) {
			// 正規売上の集計
			if (!_isDayEndRegular) {
				// 金額表示前の待機
				if (!_isEndLabelWait) {
					// A zero amount skips the count-up and goes straight to the pause before the
					// next label.
					if (_regularEarningVal == 0) {
						_tmpRegularEarningVal = _regularEarningVal;
						_isEndLabelWait = true;
						_aggregateTimer = 0f;
					} else {
						_endCoinSETimer += Time.deltaTime;
						// The coin sound repeats about every _endCoinSETime seconds while
						// counting.
						if (_endCoinSETimer == 0f || _endCoinSETimer >= _endCoinSETime) {
							MyAudioManager.IS.Play ("SE_coin");
							_endCoinSETimer = 0f;
						}
						_aggregateTimer += Time.deltaTime;
						// The shown value grows linearly over _aggregateSecounds: 30,000 shows
						// 15,000 after 1 s, and the stage ends on the first frame past 2 s,
						// clamped to the exact amount.
						_tmpRegularEarningVal = (int)Mathf.Floor (_aggregateTimer * (_regularEarningVal / _aggregateSecounds));
						if (_tmpRegularEarningVal > _regularEarningVal) {
							_tmpRegularEarningVal = _regularEarningVal;
							_isEndLabelWait = true;
							_aggregateTimer = 0f;
						}
					}
					_regularEarningUIL.text = _tmpRegularEarningVal.ToString ().JpDigit () + "円";
				} else {
					// 次計算の前の間隔
					_endLabelWaitTimer += Time.deltaTime;
					// After _endLabelWaitTime the next stage starts.
					if (_endLabelWaitTimer >= _endLabelWaitTime) {
						_endLabelWaitTimer = 0f;
						_isEndLabelWait = false;
						_isDayEndRegular = true;
					}
				}
			} 
			// ぼったくり売上
			else if (!_isDayEndScam) {
				if (!_isEndLabelWait) {
					if (_scamEarningVal == 0) {
						_tmpScamEarningVal = _scamEarningVal;
						_isEndLabelWait = true;
						_aggregateTimer = 0f;
					} else {
						_endCoinSETimer += Time.deltaTime;
						if (_endCoinSETimer == 0f || _endCoinSETimer >= _endCoinSETime) {
							MyAudioManager.IS.Play ("SE_coin");
							_endCoinSETimer = 0f;
						}
						_aggregateTimer += Time.deltaTime;
						_tmpScamEarningVal = (int)Mathf.Floor (_aggregateTimer * (_scamEarningVal / _aggregateSecounds));
						// The markup stage also ends when the counted value floors to 0, which
						// happens for small amounts, and then shows the full amount at once; 100
						// over 2 s grows by 50 per second, 0.8 on a 16 ms frame, floored to 0.
						if (_tmpScamEarningVal > _scamEarningVal || _tmpScamEarningVal == 0) {
							_tmpScamEarningVal = _scamEarningVal;
							_isEndLabelWait = true;
							_aggregateTimer = 0f;
						}
					}
					_scamEarningUIL.text = _tmpScamEarningVal.ToString ().JpDigit () + "円";
				} else {
					// 次計算の前の間隔
					_endLabelWaitTimer += Time.deltaTime;
					if (_endLabelWaitTimer >= _endLabelWaitTime) {
						_endLabelWaitTimer = 0f;
						_isEndLabelWait = false;
						_isDayEndScam = true;
					}
				}
			} 
			// 合計売上
			else if (!_isDayEndTotal) {
				// The total has no pause after it: finishing sets _isAggregate, ending the
				// count-up, and the end button's collider is enabled on every frame of this stage.
				if (_totalEarningVal == 0) {
					_tmpTotalEarningVal = _totalEarningVal;
					_isDayEndTotal = true;
					_isAggregate = true;
				} else {
					_endCoinSETimer += Time.deltaTime;
					if (_endCoinSETimer == 0f || _endCoinSETimer >= _endCoinSETime) {
						MyAudioManager.IS.Play ("SE_coin");
						_endCoinSETimer = 0f;
					}
					_aggregateTimer += Time.deltaTime;
					_tmpTotalEarningVal = (int)Mathf.Floor (_aggregateTimer * (_totalEarningVal / _aggregateSecounds));
					if (_tmpTotalEarningVal > _totalEarningVal) {
						_tmpTotalEarningVal = _totalEarningVal;
						_isDayEndTotal = true;
						_isAggregate = true;
					}
				}
				_totalEarningUIL.text = _tmpTotalEarningVal.ToString ().JpDigit () + "円";
				_panelDayEnd.transform.FindChild ("SalesFrame/BtnEnd").gameObject.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}

	//===============================================================
	// PausePlayEnd（プレイ終了）
	//===============================================================
	public void PausePlayEnd(string endType)
	{
		// Ends play for the given type: time and tweens restart so the 2.5 s fade and wait can
		// run, DayEnd first jumps any running count-up to its final values, and the data is saved
		// before the scene changes. The fade's second argument is 1 for DayEnd and 0 otherwise.
		Time.timeScale = 1f;
		//再生中のDOTween再開
		DOTween.PlayAll ();
		isOnPause = false;

		// フェード
		if (endType == "DayEnd") {
			this.EndMoneyLabelSkip ();
			MyEffect.FadeOutNGUI (2.5f, 1f);
		} else {
			MyEffect.FadeOutNGUI (2.5f, 0f);
		}

		// BGMもしくはSEをストップして効果音を鳴らす
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("SE_stop");

		// 保存
		savePlayData (endType);

		// 待機
		StartCoroutine (iePausePlayEnd(endType));
	}

	//===============================================================
	// PausePlayEnd（コルチン）
	//===============================================================
	IEnumerator iePausePlayEnd(string endType)
	{
		// After the fade, any type but Retire goes to Repayment the first time the tutorial
		// completes, which also marks it done, or when Day leaves remainder 1 by 5; savePlayData
		// has already advanced Day, so ending day 5 gives Day 6 and Repayment. All other cases
		// load Save.
		yield return new WaitForSeconds (2.5f);
		// ヘッダーをオンにする
		MyButtonManager.IS.SetUseState (true);
		if (endType != "Retire" && !AppDataManager.IS.User.TutorialPlay) 
		{
			//チュートリアルを踏んだこととする
			AppDataManager.IS.User.TutorialPlay = true;
			AppDataManager.IS.SaveUser ("TutorialPlay");

			// 返済シーンへ
			AppManager.IS.LoadScene("Repayment");
		} 
		else if(endType != "Retire" && AppDataManager.IS.User.Day % 5 == 1)
		{
			// 返済シーンへ
			AppManager.IS.LoadScene("Repayment");
		} 
		else 
		{
			// 街シーンへ
			AppManager.IS.LoadScene("Save");
		}
	}

	//===============================================================
	// PauseOut
	//===============================================================
	public void PauseContinue ()
	{
		// Undoes GoBackHome: time and tweens restart and isOnPause clears.
		Time.timeScale = 1f;
		//再生中のDOTween再開
		DOTween.PlayAll();
		isOnPause = false;
		_panelPause.SetActive (false);

		MyAudioManager.IS.Play ("SE_button");
		MyButtonManager.IS.SetUseState (true);
	}

	//===============================================================
	// PlayEndState（営業終了状態へ）
	//===============================================================
	public void PlayEndState ()
	{
		// With police active nothing happens here; the police scene ends the day. Otherwise play
		// is marked ended and inside guests get LeaveMoveStart, and the day-end scene opens at
		// once only if no unbilled table has a host and no bill is open; otherwise CloseAccount
		// opens it after the last bill.
		if (!_isPoliceAppear) {
			IsPlayEnd = true;
			_inSide.BroadcastMessage ("LeaveMoveStart", SendMessageOptions.DontRequireReceiver);

			// 接客中のお客さんがいなければ営業終了演出へ
			if (chkServiceInState () && !IsOnAccount) {
				openDayEnd ();
			}
		}
	}

	//===============================================================
	// EndMoneyLabelSkip
	//===============================================================
	public void EndMoneyLabelSkip()
	{
		// Jumps each unfinished count-up stage to its final amount and enables the end button;
		// finished stages are left as they are.
		if (!_isDayEndRegular) {
			_endLabelWaitTimer = 0f;
			_isEndLabelWait = false;
			_isDayEndRegular = true;
			_regularEarningUIL.text = _regularEarningVal.ToString ().JpDigit () + "円";
		}
		if (!_isDayEndScam) {
			_endLabelWaitTimer = 0f;
			_isEndLabelWait = false;
			_isDayEndScam = true;
			_scamEarningUIL.text = _scamEarningVal.ToString ().JpDigit () + "円";
		}
		if (!_isDayEndTotal) {
			_isDayEndTotal = true;
			_isAggregate = true;
			_totalEarningUIL.text = _totalEarningVal.ToString ().JpDigit () + "円";
			_panelDayEnd.transform.FindChild ("SalesFrame/BtnEnd").gameObject.GetComponent<BoxCollider> ().enabled = true;
		}
	}

	//===============================================================
	// openPolice
	//===============================================================
	private void openPolice()
	{
		// Starts the police scene: the police track and siren play, the panel spawns under Root,
		// and policeEffect1 runs.
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("BGM_police");
		MyAudioManager.IS.Play ("SE_siren");
		_policePanel = MyObjectNGUI.InstantiateNGUI ("Root", "Prefabs/Play/PoliceAppear");
		_policePanel.SetActive (true);
		StartCoroutine (policeEffect1 ());
	}
	private IEnumerator policeEffect1()
	{
		// After a scaled second the tables hide and everyone shows the exclamation tip; 3.5 s
		// later the announcement text appears.
		yield return new WaitForSeconds (1.0f);
		foreach (ServiceState _serviceState in _listServiceState) 
		{
			if (_serviceState.TapArea != null) 
			{
				_serviceState.TapArea.SetActive (false);
			}
			foreach (ServiceData _serviceData in _serviceState.listSeviceData) 
			{
				if (_serviceData.GuestObj != null) 
				{
					_serviceData.GuestObj.transform.FindChild ("TipIcons/ImgTipHost").gameObject.SetActive (false);
					_serviceData.GuestObj.transform.FindChild ("TipIcons/ImgTipHeart").gameObject.SetActive (false);
					_serviceData.GuestObj.transform.FindChild ("TipIcons/ImgTipExclamation").gameObject.SetActive (true);
				}
				if (_serviceData.HostObj != null) 
				{
					_serviceData.HostObj.transform.FindChild ("ImgTipExclamation").gameObject.SetActive (true);
				}
			}
		}

		MyAudioManager.IS.Play ("SE_bikkuri");
		_policePanel.transform.FindChild ("MCPanel/Bg").gameObject.SetActive (true);
		_policePanel.transform.FindChild ("MCPanel/RedFlush").gameObject.SetActive (true);
		yield return new WaitForSeconds (3.5f);
		_policePanel.transform.FindChild ("MCPanel/AllFadeMC/PoliceAppearText").gameObject.SetActive (true);
	}
	public void EndPoliceAppearTextEffect()
	{
		// Plays police step 0, enables the text's position tween and shows the police image.
		PoliceNext ();
		_policePanel.transform.FindChild ("MCPanel/AllFadeMC/PoliceAppearText").gameObject.GetComponent<TweenPosition> ().enabled = true;
		_policePanel.transform.FindChild ("MCPanel/AllFadeMC/ImgPolice").gameObject.SetActive (true);
	}
	public void EndPoliceImgAlpha()
	{
		// Shows the speech frame and the tap button that drives the next PoliceNext steps.
		MyAudioManager.IS.Play ("SE_stop");
		_policePanel.transform.FindChild ("LCPanel/AllFadeLC/FrameWord").gameObject.SetActive (true);
		_policePanel.transform.FindChild ("LCPanel/AllFadeLC/BtnTap").gameObject.SetActive (true);
	}
	public void PoliceNext()
	{
		// Plays the step in policeState and then advances it, so each call shows the next; calls
		// after step 6 only count up. Steps 0 to 2 set lines, step 3 hides the tap button and
		// shakes the screen for 1.5 s, step 4 fades both layers, step 5 shows the text frame and
		// step 6 shows the money result.
		string serifu = null;

		switch (policeState) 
		{
		case 0:
			serifu = "所有人不许动！举起手来！";
			_policePanel.transform.FindChild ("LCPanel/AllFadeLC/FrameWord/LabelWord").gameObject.GetComponent<UILabel>().text = serifu;
			break;
		case 1:
			serifu = "收到善良的一般市民通报了！";
			_policePanel.transform.FindChild ("LCPanel/AllFadeLC/FrameWord/LabelWord").gameObject.GetComponent<UILabel>().text = serifu;
			MyAudioManager.IS.Play ("SE_button");
			break;
		case 2:
			serifu = "现在要开始彻底调查这家店！ 做好觉悟吧！ ";
			_policePanel.transform.FindChild ("LCPanel/AllFadeLC/FrameWord/LabelWord").gameObject.GetComponent<UILabel>().text = serifu;
			MyAudioManager.IS.Play ("SE_button");
			break;
		case 3:
			serifu = "呜、呜哇啊啊啊啊啊！";
			_policePanel.transform.FindChild ("MCPanel/AllFadeMC/ImgPolice").gameObject.SetActive (false);
			_policePanel.transform.FindChild ("LCPanel/AllFadeLC/FrameWord/LabelWord").gameObject.GetComponent<UILabel>().text = serifu;
			GameObject.FindGameObjectWithTag("UCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
			GameObject.FindGameObjectWithTag("MCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
			GameObject.FindGameObjectWithTag("LCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
			GameObject.FindGameObjectWithTag("ForGrand").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
			// OnComplete calls PoliceNext, so step 4 follows the shake without a tap.
			_policePanel.transform.DOShakePosition (1.5f, 20, 50, 90, false).OnComplete (PoliceNext);

			_policePanel.transform.FindChild ("LCPanel/AllFadeLC/BtnTap").gameObject.SetActive (false);
			MyAudioManager.IS.Play ("SE_bossyuu");
			break;
		case 4:
			_policePanel.transform.FindChild ("MCPanel/AllFadeMC").gameObject.GetComponent<TweenAlpha> ().enabled = true;
			_policePanel.transform.FindChild ("LCPanel/AllFadeLC").gameObject.GetComponent<TweenAlpha> ().enabled = true;
			break;
		case 5:
			_policePanel.transform.FindChild ("MCPanel/BossyuuMC/TextFrame").gameObject.SetActive (true);
			break;
		case 6:
			int _regularEarning = 0;
			int _scamEarning = 0;
			// Step 6 shows HaveMoney and the day's bills from getDayEarning, regular plus markup,
			// each with an arrow toward the result.
			getDayEarning(ref _regularEarning, ref _scamEarning);
			
			GameObject labelFrameObj = _policePanel.transform.FindChild ("MCPanel/BossyuuMC/LabelFrame").gameObject;
			labelFrameObj.transform.FindChild ("Label/LabelHaveMoney").gameObject.GetComponent<UILabel> ().text = AppDataManager.IS.User.HaveMoney.ToString ().JpDigit () + "円→";
			labelFrameObj.transform.FindChild ("Label/LabelDaySale").gameObject.GetComponent<UILabel> ().text = (_regularEarning + _scamEarning).ToString ().JpDigit () + "円→";

			_policePanel.transform.FindChild ("MCPanel/BossyuuMC/TextFrame").gameObject.GetComponent<TweenPosition> ().enabled = true;

			// The movie-ad button shows when the 0..100 roll is at most policeMovieAdRate, for
			// example on 31 of the 101 possible rolls with a rate of 30.
			int _adRoll = PlayRandom (0, 100);

			if(_adRoll <= policeMovieAdRate)
			{
				_policePanel.transform.FindChild ("MCPanel/BossyuuMC/LabelFrame/BtnMovieAd").gameObject.SetActive (true);
			}

			labelFrameObj.SetActive (true);
			break;
		}

		policeState++;
		MyButtonManager.IS.SetUseState (true);
	}

	//===============================================================
	// genPolice（ポリスの生成）
	//===============================================================
	private void genPolice (bool isSound = true)
	{
		// The target police count is PolicePer / 10 truncated, so 37.5 gives 3. Missing officers
		// spawn outside, with the siren unless isSound is false as in Start; extras are removed
		// from the front of the list.
		int _policeNum = (int)(AppDataManager.IS.User.PolicePer / 10f);
		int _genNum = listPoliceGenObj.Count;
		if (_genNum < _policeNum) {
			GameObject _obj = null;
			for (int i = 0, iMax = _policeNum - _genNum; i < iMax; i++) {
				_obj = MyObjectNGUI.InstantiateNGUI (ref _outSide, "Prefabs/Play/PoliceOutParrent");
				_obj.GetComponent<PoliceOut> ().gcPlay = this;
				_obj.SetActive (true);
				listPoliceGenObj.Add (_obj);
				_obj = null;
			}
			if (isSound) {
				Debug.Log ("警铃");
				MyAudioManager.IS.Play ("SE_siren");
			}
		} else if (_genNum > _policeNum) {
			for (int i = 0, iMax = _genNum - _policeNum; i < iMax; i++) {
				Destroy (listPoliceGenObj [0]);
				listPoliceGenObj.RemoveAt (0);
			}
		}
	}

	//===============================================================
	// savePlayData（プレイデータの保存）
	//===============================================================
	private void savePlayData (string _typeString = null)
	{
		// Saves the day by end type. Police advances the day, empties HaveMoney, adds DayEarning
		// to TotalSales only and resets the gauge; PoliceRevival advances the day and resets the
		// gauge without touching money; Yandere injures the target host for three hours from now
		// and banks DayEarning; Retire restores the start-of-day user data but keeps the current
		// Debt and saves no products; any other type, such as DayEnd, banks DayEarning.
		switch (_typeString) {
		case "Police":
			AppDataManager.IS.User.Day++;
			AppDataManager.IS.User.HaveMoney = 0;
			AppDataManager.IS.User.TotalSales += (ulong)DayEarning;
			AppDataManager.IS.User.PolicePer = 0f;
			AppDataManager.IS.User.TutorialPoliceAppear = true;
			AppDataManager.IS.SaveUser (false);
			AppDataManager.IS.SaveProduct (false);
			break;
		case "PoliceRevival":
			AppDataManager.IS.User.Day++;
			AppDataManager.IS.User.PolicePer = 0f;
			AppDataManager.IS.User.TutorialPoliceAppear = true;
			AppDataManager.IS.SaveUser (false);
			AppDataManager.IS.SaveProduct (false);
			break;
		case "Yandere":
			HostData _hostData = AppDataManager.IS.GetHostData (_listYandereHostData [0].HostID);
			_hostData.InjuryDateTime = DateTime.Now.AddHours (3);
			_hostData.IsInjury = true;
			AppDataManager.IS.SaveHost (_hostData, false);
			AppDataManager.IS.User.Day++;
			AppDataManager.IS.User.HaveMoney += (ulong)DayEarning;
			AppDataManager.IS.User.TotalSales += (ulong)DayEarning;
			AppDataManager.IS.User.TutorialYandereAppear = true;
			AppDataManager.IS.SaveUser (false);
			AppDataManager.IS.SaveProduct (true);
			break;
		case "Retire":
			_userDataBefore.Debt = AppDataManager.IS.User.Debt;
			AppDataManager.IS.User = _userDataBefore;
			AppDataManager.IS.SaveUser (false);
			break;
		default:
			AppDataManager.IS.User.Day++;
			AppDataManager.IS.User.HaveMoney += (ulong)DayEarning;
			AppDataManager.IS.User.TotalSales += (ulong)DayEarning;
			AppDataManager.IS.SaveUser (false);
			AppDataManager.IS.SaveProduct (false);
			break;
		}
		// PlayerPrefs are written, then product and host data are reloaded so the in-memory lists
		// match what was saved.
		PlayerPrefs.Save ();

		// データを再読込
		AppDataManager.IS.SetProductData (ProductType.Drink);
		AppDataManager.IS.SetProductData (ProductType.Food);
		AppDataManager.IS.SetProductData (ProductType.Dessert);
		AppDataManager.IS.SetHostData ();

		// トップのインタースティシャル広告の表示カウント
		int _topInters = PlayerPrefs.GetInt ("TopInters", 0);
		// Counts saves toward the top-screen interstitial: the counter climbs to 1, 2 and 3, and
		// the next save, seeing 3, sets TopIntersAd and resets it to 0, so one save in four sets
		// it.
		if (_topInters % 3 == 0 && _topInters > 0) {
			AppManager.IS.TopIntersAd = true;
			PlayerPrefs.SetInt ("TopInters", 0);
		} else {
			_topInters++;
			PlayerPrefs.SetInt ("TopInters", _topInters);
		}
	}

	//===============================================================
	// getDayEarning
	//===============================================================
	private void getDayEarning (ref int _regularPrice, ref int _addScamPrice)
	{
		// 店の売上を取得する
		foreach (ServiceState _serviceState in _listServiceState) 
		{
			// Adds up ended tables only: charge plus RegularPrice into the regular sum and
			// AddScamPrice into the markup sum. Failed bills were zeroed, so they add nothing, and
			// both callers start the sums at 0.
			if (_serviceState.IsEnd) 
			{
				_regularPrice += _serviceState.Sale.RegularPrice + _serviceState.Sale.HostChargePrice;
				_addScamPrice += _serviceState.Sale.AddScamPrice;
			}
		}
	}

	//===============================================================
	// addDayEarning
	//===============================================================
	private void addDayEarning (int _earning)
	{
		// Adds a settled bill to DayEarning and shows the new day total in the header.
		DayEarning += _earning;
		_playHeader.transform.FindChild ("LabelDaySales").gameObject.GetComponent<UILabel> ().text = DayEarning.ToString ().JpDigit ();
	}

	//===============================================================
	// openDayEnd
	//===============================================================
	private void openDayEnd ()
	{
		// 売上取得
		int _regularEarning = 0;
		// Stores the three final amounts for the count-up in Update and resets the labels to 0.
		int _scamEarning = 0;
		getDayEarning (ref _regularEarning, ref _scamEarning);
		_regularEarningVal = _regularEarning;
		_scamEarningVal = _scamEarning;
		_totalEarningVal = _regularEarning + _scamEarning;

		// UILabelを取得
		_regularEarningUIL = _panelDayEnd.transform.FindChild ("SalesFrame/LabelRegularEarning").GetComponent<UILabel> ();
		_scamEarningUIL = _panelDayEnd.transform.FindChild ("SalesFrame/LabelScamEarning").GetComponent<UILabel> ();
		_totalEarningUIL = _panelDayEnd.transform.FindChild ("SalesFrame/LabelTotalEarning").GetComponent<UILabel> ();
		
		// labelを初期化
		_regularEarningUIL.text = "0円";
		_scamEarningUIL.text = "0円";
		_totalEarningUIL.text = "0円";

		// Sound
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play("SE_close");

		// パネルを開く
		_panelDayEnd.SetActive (true);

		// waitDayEnd shows the sales frame after 4 scaled seconds; the count-up itself waits for
		// the second dayEndAnimCheck.
		StartCoroutine (waitDayEnd ());
	}

	//===============================================================
	// WaitDayEnd（待機）
	//===============================================================
	IEnumerator waitDayEnd ()
	{
		yield return new WaitForSeconds (4.0f);
		_panelDayEnd.transform.FindChild ("ImgEndText").gameObject.GetComponent<TweenPosition> ().enabled = true;
		_panelDayEnd.transform.FindChild ("SalesFrame").gameObject.SetActive (true);
	}

	private int dayEndAnimChkCnt = 0;
	//===============================================================
	// DayEndAnimCheck
	//===============================================================
	public void dayEndAnimCheck()
	{
		// Counts calls; the second one starts the count-up in Update by setting _isDayEnd and
		// enables the sales frame's collider.
		dayEndAnimChkCnt++;
		if (dayEndAnimChkCnt >= 2) {
			_isDayEnd = true;
			_panelDayEnd.transform.FindChild ("SalesFrame").gameObject.GetComponent<BoxCollider> ().enabled = true;
		}

	}

	//===============================================================
	// BubbleCutInAppear（表示）
	//===============================================================
	void bubbleAppear()
	{
		// オブジェクト準備
		_bubbleModeObj.transform.FindChild ("Ball").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "bubble_object_off";
		// Shows the bubble object in its off state; after a scaled second ieBubbleCutIn stops the
		// music, spawns the cut-in and freezes time.
		_bubbleModeObj.SetActive (true);

		// 演出開始
		StartCoroutine(ieBubbleCutIn(1.0f));
	}

	//===============================================================
	// BubbleCutIn
	//===============================================================
	IEnumerator ieBubbleCutIn(float _waitTime)
	{
		yield return new WaitForSeconds (_waitTime);
		
		// サウンド
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("SE_shine");		

		// カットインオブジェクト
		bubbleCutInObj = MyObjectNGUI.InstantiateNGUI ("MCContainer1", "Prefabs/Play/BubbleCutInPanel");
		bubbleCutInObj.SetActive (true);
		Time.timeScale = 0f;

	}

	//===============================================================
	// EndBubbleCutIn（拡縮終わり）
	//===============================================================
	public void EndBubbleCutInScale()
	{
		// Spends the full bubble gauge: it returns to 0, the bubble track plays and the overlay
		// switches on, and the cut-in is told to finish.
		MyAudioManager.IS.Play ("BGM_bobble");
		AppDataManager.IS.User.BubblePer = 0f;
		SetGuage (displaySideType.In);

		_bubbleModeObj.transform.FindChild ("Bg").gameObject.SetActive (true);
		_bubbleModeObj.transform.FindChild ("Ball").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "bubble_object_on";
		_bubbleModeObj.transform.FindChild ("OnEffect").gameObject.SetActive (true);

		bubbleCutInObj.GetComponent<BubbleCutIn> ().FlushOK ();
		bubbleCutInObj = null;
	}

	//===============================================================
	// EndBubbleCutIn（終了）
	//===============================================================
	public void EndBubbleCutIn()
	{		
		// Restarts time and schedules stopBubble after _bubbleSeconds of scaled time.
		MyButtonManager.IS.SetUseState (true);
		Time.timeScale = 1f;

		Invoke ("stopBubble", _bubbleSeconds);
	}

	//===============================================================
	// stopBubble
	//===============================================================
	private void stopBubble()
	{
		// PlayBGM
		if (IsMadamAppearCount > 0) 
		{
			// Music falls back to BGM_special while the madam count is positive, else to the
			// current side's track unless police or the yandere is active, whose music is left
			// alone.
			MyAudioManager.IS.Stop (MyAudioType.Bgm);
			MyAudioManager.IS.Play ("BGM_special");
		} 
		else if (!_isPoliceAppear && !IsYandereAppear)
		{
			MyAudioManager.IS.Stop (MyAudioType.Bgm);
			switch (_displaySide) {
			case displaySideType.In:
				MyAudioManager.IS.Play ("BGM_bg1");
				break;
			case displaySideType.Out:
				MyAudioManager.IS.Play ("BGM_bg2");
				break;
			}
		}

		// Bubble mode ends: the overlay's background and effect hide and its position tween plays
		// back.
		IsBubbleMode = false;
		_bubbleModeObj.transform.FindChild ("Bg").gameObject.SetActive (false);
		_bubbleModeObj.transform.FindChild ("Ball").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "bubble_object_of";
		_bubbleModeObj.transform.FindChild ("OnEffect").gameObject.SetActive (false);
		_bubbleModeObj.GetComponent<TweenPosition> ().PlayReverse ();

		Resources.UnloadUnusedAssets ();
	}

	//===============================================================
	// countGuestSeating
	//===============================================================
	public void countGuestSeating (int addnum)
	{
		// Signed change to countSeating: +1 per reserved guest, -1 per billed guest.
		countSeating += addnum;
	}

	//===============================================================
	// genGuest（お客さんの生成）
	//===============================================================
	private void genGuest ()
	{

		// Runs by Invoke and reschedules itself; it stops for good once spawning has ended, the
		// yandere has appeared or police are active.
		if (IsGuestGenEnd || IsYandereAppear || _isPoliceAppear) {
			return;
		}

		// 入客するかを検証する
		bool _isIn = false;

		// 抽選（入客するかどうか）
		int _inProbRandom = PlayRandom (1, 100);
		// A group enters when the 1..100 roll is at most InRate, raised in bubble mode, and a solo
		// seat is available; otherwise the group only walks by outside.
		int _inRate = _gcStgSetting.InRate;
		if (IsBubbleMode) {
			_inRate = Mathf.FloorToInt (_inRate * _bubbleInUpRate);
		}

		// バルブモード発生中は、入客状態になる確率を上げる
		if (_inProbRandom <= _inRate && _isGenEnableSolo) {
			_isIn = true;
		}

		// 抽選（組合せ）
		int _combiProbValMax = _gcStgSetting.InSoloRate + _gcStgSetting.InDuoRate + _gcStgSetting.InTrioRate;
		int _combiProbValSolo = _gcStgSetting.InSoloRate;
		int _combiProbValDuo = _combiProbValSolo + _gcStgSetting.InDuoRate;
		// Group size is rolled over the summed weights: with rates 50, 30 and 20, rolls 1 to 50
		// give one guest, 51 to 80 two and 81 to 100 three.
		int _combiProbVal = PlayRandom (1, _combiProbValMax);

		// お客さんの生成データの準備
		if (_combiProbVal <= _combiProbValSolo) {
			// 単体
			genOutGuestExec (_isIn, CombiType.Solo);
		} else if (_combiProbValSolo < _combiProbVal && _combiProbVal <= _combiProbValDuo) {
			// 二人
			if (_isGenEnableDuo == false && _isIn) {
				// An entering group that cannot sit at its drawn size shrinks to the largest size
				// chkSeatState allows; a group that only walks by keeps the drawn size.
				genOutGuestExec (_isIn, CombiType.Solo);
			} else {
				genOutGuestExec (_isIn, CombiType.Duo);
			}
		} else if (_combiProbValDuo < _combiProbValMax) {
			// 三人
			if (_isGenEnableTrio == false && _isIn) {
				if (_isGenEnableDuo == false && _isIn) {
					genOutGuestExec (_isIn, CombiType.Solo);
				} else {
					genOutGuestExec (_isIn, CombiType.Duo);
				}
			} else {
				genOutGuestExec (_isIn, CombiType.Trio);
			}
		} else {
			// 単体（バグった場合の救済処理）
			genOutGuestExec (_isIn, CombiType.Solo);
		}

		// 状態チェック
		chkSeatState ();

		// 生成終了ならリターン
		if (IsPlayEnd || IsYandereAppear) {
			// The flags were refreshed just above, after genOutGuestExec reserved seats, so the
			// next call sees current seating; once play has ended or the yandere is out no further
			// call is scheduled.
			return;
		}

		// 次のお客さんを生成する
		Invoke ("genGuest", PlayRandom (_gcStgSetting.GuestCreateIntervalMin, _gcStgSetting.GuestCreateIntervalMax));
	}
	//===============================================================
	// judgeYandereRate
	//===============================================================
	private bool judgeYandereRate()
	{
		// 店が緑以上になった場合に判定する（6の倍数の日）
		if (AppDataManager.IS.User.ShopGrade >= 3 && AppDataManager.IS.User.Day % 6 == 0) {
			// 0~100までの値を導き出す
			int _jRandom = PlayRandom (0, 100);

			// 50以下だったら病み登場の確率が継続する
			if (_jRandom < 51) {
				// Only shops of grade 3 or more on days divisible by 6 roll; 0 to 50 of a 0..100
				// roll passes, 51 of 101 values.
				return true;
			}
		}
		return false;
	}
	//===============================================================
	// judgeYandereGen
	//===============================================================
	private bool judgeYandereGen()
	{
		// ヤンデレ判定があり、バブルモード中でなく、席についている牛郎がいる場合にヤンデレが出る
		if (IsYandereJudge && !IsBubbleMode && _listServiceInHostID.Count >= 1) {
			// Needs the day's roll, no bubble mode and at least one host in _listServiceInHostID.
			return true;
		}
		return false;
	}

	//===============================================================
	// genOutGuest（お客さんの生成）
	//===============================================================
	private void genOutGuestExec (bool _isIn, CombiType _combiType)
	{
		// ヤンデレ発生済みの場合はリターンする
		if (IsYandereAppear) {
			// Nothing spawns after the yandere has appeared.
			return;
		}

		// 緑時点で、2日目以上の場合にヤンデレが生成される（判事は2日目のタイミングで行われる）
		bool _isMadam = false;
		bool _isYandere = false;
		if (!IsOnAccount && IsYandereJudge && IsYandereAppearTime && judgeYandereGen()) {
			// The yandere takes priority: with no bill open, the day's roll passed, half the day
			// over and a host seated, buttons lock and this group becomes the single yandere.
			// Otherwise an entering group becomes a single madam guest while IsMadam is set.
			MyButtonManager.IS.SetUseState (false);
			IsYandereAppear = true;
			_isYandere = true;
			_combiType = CombiType.Solo;
		}
		// 貴婦人の判定
		else if (_isIn && IsMadam) {
			_isMadam = true;
			_combiType = CombiType.Solo;
		}

		ServiceData _sData = null;

		// 席ID参照
		int _seatNum = 0;
		int[] _seatNums = new int[0];
		if (_isIn) {
			// Seats are reserved first; -1 means nothing fits, and the group walks by instead of
			// entering.
			_seatNum = SeatEnsure (_combiType, ref _seatNums);
			if (_seatNum == -1) {
				_isIn = false;
			}

			// ServiceState予約
			if (_isIn) {
				// 入客だった場合、ServiceStateを生成する。
				_serviceStateID++;
				// The tap area is found by the name SeatTapArea, group type, underscore and
				// SeatEnsure's result plus 1: a solo guest at seat index 4 uses SeatTapAreaSolo_5,
				// the first pair combination SeatTapAreaDuo_1.
				ServiceState _servicestate = new ServiceState ( _serviceStateID, _combiType, _stgObj.transform.Find ("SeatTapArea" + _combiType.ToString () + "_" + (_seatNum + 1).ToString ()).gameObject);
				_listServiceState.Add (_servicestate);
			}
		}

		// 人数分の生成
		int _genNum = (int)_combiType;
		GameObject[] _generatedObj = new GameObject[_genNum];
		int _moveNum = -1;
		CharaDirectionOutType _direction = CharaDirectionOutType.Left;
		// Guest IDs are drawn from a copy of the stage's list without replacement, so members of
		// one group differ.
		List<int> _listGuestID = new List<int> (_gcStgSetting.ListGuestID);

		// 営業終了ならリターン
		if (IsPlayEnd) {
			return;
		}

		for (int _i = 0; _i < _genNum; _i++) {

			// Obj参照
			_generatedObj [_i] = MyObjectNGUI.InstantiateNGUI (ref _outSide, ref _guestOurPrefab);
			GuestOut _guestOut = _generatedObj [_i].GetComponent<GuestOut> ();

			// 移動パターン、お客の向きのセット
			if (_moveNum == -1) {
				// The first member picks the move pattern and facing for the whole group.
				_moveNum = PlayRandom (0, _guestOut.OutGuestMovePatterns.Length -1);
				_direction = (CharaDirectionOutType)PlayRandom (0, 1);
			}

			// お客ID参照
			int _guestListID = PlayRandom (0, _listGuestID.Count -1);
			int _guestID = _listGuestID[_guestListID];
			_listGuestID.RemoveAt (_guestListID);

			// 貴婦人判定がある場合は、お客のIDを変更する
			if (_isYandere) {
				_guestOut.IsYandere = true;
			} else if (_isMadam) {
				// The madam replaces the drawn ID with 99; the yandere keeps its ID and is flagged
				// instead.
				_guestID = 99;
			} 

			// 参照したデータを反映
			_guestOut.MovePatternID = _moveNum;
			_guestOut.CharaDirection = _direction;
			_guestOut.IsIn = _isIn;
			_guestOut.GuestID = _guestID;
			_guestOut.gcPlay = this;

			// 時間調整
			if (_i == 0) {
				_guestOut.WaitTime = 0f;
			} else {
				// Members start _combiWaitTime apart: 0, 1× and 2× for a group of three.
				_guestOut.WaitTime = _combiWaitTime * _i;
			}

			// サービスステートID
			if (_isIn) 
			{
				_guestOut.SSListID = _serviceStateID;

				// Each entering guest gets a ServiceData with its seat and member index and counts
				// toward countSeating; walkers get SSListID -1.
				_sData = new ServiceData (_guestID, _seatNums [_i], _i, null);
				ServiceState _serviceState = getServiceState (_serviceStateID);
				_serviceState.listSeviceData.Add (_sData);
				countGuestSeating (1);
			} 
			else 
			{
				_guestOut.SSListID = -1;
			}
		}

		for (int _i = 0; _i < _genNum; _i++) {
			// Objects are activated only after every member is configured.
			_generatedObj [_i].SetActive (true);
			_generatedObj [_i] = null;
		}

		// ヤンデレとオバサンの判定を取り消す
		if (!_isYandere && _isMadam) {
			// A spawned madam uses up IsMadam and empties the madam gauge.
			IsMadam = false;
			AppDataManager.IS.User.MadamPer = 0;
			SetGuage (displaySideType.Out);
		}
	}

	//===============================================================
	// GenInGuest（お客さんが入客した際の処理）
	//===============================================================
	public void GenInGuestExec (int _listID, int _guestID, bool _isYandere = false)
	{
		// 入客した際の設定
		GuestIn _inObj = _guestInPrefab.GetComponent<GuestIn> ();

		// ヤンデレのデータを変更
		ServiceData _sData = null;
		// Fields are set on the GuestIn of _guestInPrefab itself, before the instance is made from
		// that prefab. A table guest waits by member index and follows its seat's move pattern;
		// the yandere starts at once on pattern 0, with the music stopped.
		if (!_isYandere) {
			_sData = getServiceData (_listID, _guestID);
			_inObj.WaitTime = _sData.ElementNum * _combiWaitTime;
			_inObj.MovePattern = _gcStgSetting.InGuestMovePatterns [_sData.SeatID];
		} else {
			// 病みモードの場合はサウンドを変更する
			MyAudioManager.IS.Stop (MyAudioType.Bgm);
			MyAudioManager.IS.Play ("SE_stop2");
			_inObj.WaitTime = 0f;
			_inObj.MovePattern = _gcStgSetting.InGuestMovePatterns [0];
		}

		_inObj.GuestID = _guestID;
		_inObj.StartEndPos = _gcStgSetting.startEndPosition;
		_inObj.LeaveWaitPos = _gcStgSetting.leaveDoorWaitPosition;
		_inObj.SSListID = _listID;
		_inObj.gcPlay = this;
		_inObj.IsYandere = _isYandere;

		// 作成したプロフィールを格納
		if (!_isYandere) {
			// The table guest's object is kept in its ServiceData, where HostSeating and
			// CloseAccount find it; the yandere's goes to _objYandereChara.
			_sData.GuestObj = MyObjectNGUI.InstantiateNGUI (ref _inSide, ref _guestInPrefab);
			_sData.GuestObj.SetActive (true);
		} else {
			_objYandereChara = MyObjectNGUI.InstantiateNGUI (ref _inSide, ref _guestInPrefab);
			_objYandereChara.SetActive (true);
		}
	}

	//===============================================================
	// GenInMoveStart（お客さんが入客した際の移動をスタートさせる）
	//===============================================================
	public void GenInMoveStart (int _listID, int _guestID,bool _isYandere)
	{
		// ヤンデレの場合は別処理
		if (_isYandere) 
		{
			// 登場モーション再生
			_objYandereChara.GetComponent<GuestIn> ().ComeMoveStart ();
		} 
		else 
		{
			// お客さんデータ参照
			ServiceData _sData = getServiceData (_listID, _guestID);
			// A table guest's object is reached through its ServiceData.
			_sData.GuestObj.GetComponent<GuestIn> ().ComeMoveStart ();
		}
	}

	//===============================================================
	// GenMadam（貴婦人の降臨）
	//===============================================================
	public void GenMadam ()
	{
		// Arms the next entering group to be a madam; genOutGuestExec consumes it.
		IsMadam = true;
	}

	//===============================================================
	// SelectHostIcon
	//===============================================================
	public void SelectHostIcon (int _hostID)
	{
		// 席についてるかどうかをチェック
		int _seatedHostID = _listServiceInHostID.FirstOrDefault (i => i == _hostID);
		// FirstOrDefault on ints gives 0 when absent, so any other result means the host is
		// already seated and the tap is ignored.
		if (_seatedHostID != 0) {
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
			return;
		}

		// 選択中の牛郎アイコンの選択を解除する
		int _selectedHostID = SelectHostID;
		// Any current pick is cleared first, and a failed clear stops here.
		if (SelectHostID != 0 && !chgSelectHostIcon (SelectHostID, false)) {
				MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
				return;
		}

		// 終了演出の場合リターン
		if (IsPlayEnd) {
			// After play has ended the old pick is cleared but no new one is made.
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
			return;
		}

		// Tapping a different host picks it and shows the host tips on the seats; tapping the
		// picked host again leaves it cleared and hides them.
		if (_hostID != _selectedHostID) {
			// アイコンを設定
			chgSelectHostIcon (_hostID, true);

			// 席タップ演出
			_inSide.BroadcastMessage ("TipIconHostOn", SendMessageOptions.DontRequireReceiver);
		} else {
			// 席タップ演出を終了
			_inSide.BroadcastMessage ("TipIconHostOff", SendMessageOptions.DontRequireReceiver);
		}

		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
	}
	//===============================================================
	// chgSelectHostIcon
	//===============================================================
	private bool chgSelectHostIcon (int _hostID, bool _isSelect, bool _isRelease = false)
	{
		// Finds the icon named HostIcon plus the ID.
		GameObject _obj = _hostIconParrentObj.transform.Find ("HostIcon" + _hostID.ToString ()).gameObject;
		if (_obj == null) {
			return false;
		}

		// タッチエリアをオン・オフする
		GameObject[] _tapAreaObjs = GameObject.FindGameObjectsWithTag ("StgTapArea");
		
		// Picking raises the icon to y 20, shows its frame and turns off every seat tap area so a
		// tap cannot open an order meanwhile. Clearing lowers it, turns back on only tap areas
		// whose tip icon shows, and with _isRelease also undoes the grey a seated host's icon
		// carries.
		if (_isSelect) {
			// ホストを選択した場合
			SelectHostID = _hostID;
			_obj.transform.FindChild ("IconSelect").gameObject.SetActive (true);
			_obj.transform.SetLocalPositionY (20f);

			foreach (GameObject _tapAreaObj in _tapAreaObjs) {
				_tapAreaObj.GetComponent<BoxCollider> ().enabled = false;
			}

			MyAudioManager.IS.Play ("SE_host");
		} else {
			// 選択解除を行った場合
			SelectHostID = 0;
			_obj.transform.FindChild ("IconSelect").gameObject.SetActive (false);
			_obj.transform.SetLocalPositionY (0f);

			// 座っているときに選択を切った際、色を戻す
			if (_isRelease) {
				_obj.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 1f);
			}

			foreach (GameObject _tapAreaObj in _tapAreaObjs) {
				if (_tapAreaObj.transform.FindChild ("TipIcon").gameObject.activeSelf) {
					_tapAreaObj.GetComponent<BoxCollider> ().enabled = true;
				}
			}

			MyAudioManager.IS.Play ("SE_cancel");
		}

		return true;
	}

	//===============================================================
	// HostSeating（ホストの着席）
	//===============================================================
	public void HostSeating (string _argString)
	{
		// _argStringで渡された値をインデックス化
		//	0：ServiceStateのID
		//	1：お客さんのID
		string[] _ids = _argString.Split (',');
		// The argument is table ID and guest ID joined by a comma, for example 3,12 for guest 12
		// at table 3.
		int _serviceStateID = int.Parse (_ids [0]);
		int _guestID = int.Parse (_ids [1]);

		// ホストを席に割り当てる
		ServiceData _sData = getServiceData (_serviceStateID, _guestID);
		HostSitdownPosition _posData = _gcStgSetting.HostSitdownPositions [_sData.SeatID];
		// The picked host is bound to the guest and listed as seated, so SelectHostID must be
		// non-zero on entry.
		_sData.HostID = SelectHostID;
		_listServiceInHostID.Add (SelectHostID);

		// キャラを生成
		GameObject _obj = MyObjectNGUI.InstantiateNGUI (ref _inSide, ref _HostCharaParrent);
		_obj.transform.FindChild ("ImgHost").gameObject.GetComponent<UISprite> ().spriteName = "host" + SelectHostID.ZeroFill() + "_front";
		_obj.transform.localPosition = _posData.SitdownPositonData;
		// FrontRight seats mirror the host with a -180 Y rotation.
		switch (_posData.CharaDirection)
		{
		case CharaDirectionInType.FrontRight:
			_obj.transform.FindChild ("ImgHost").gameObject.transform.SetLocalRotationY (-180);
			break;
		default:
			_obj.transform.FindChild ("ImgHost").gameObject.transform.SetLocalRotationY (0);
			break;
		}
		_obj.SetActive (true);
		_sData.HostObj = _obj;

		// TipIconをオフにする
		_inSide.BroadcastMessage ("TipIconHostOff", SendMessageOptions.DontRequireReceiver);
		
		// お客さんのハートアイコンを表示
		_sData.GuestObj.GetComponent<GuestIn> ().TipIconHeartOn ();

		// 席予約で、ChargePriceを取得する
		SaleData _sales = getSaleData (_serviceStateID);
		// The charge is recomputed from all hosts at the table, so a second host adds to it.
		_sales.HostChargePrice = calcHostChargePrice (_serviceStateID);

		// _hostIconParrentObj内のゲームObjを参照
		GameObject _hostIcon = _hostIconParrentObj.transform.Find ("HostIcon" + SelectHostID.ToString ()).gameObject;
		
		// 乗せていたアイコンの位置を元に戻す
		_hostIcon.transform.SetLocalPositionY (0f);
		_hostIcon.transform.FindChild ("IconSelect").gameObject.SetActive (false);
		// The icon stays greyed while the host sits; CloseAccount restores it.
		_hostIcon.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);

		// お客さんを着席画像にし、他のホストが既についているかをチェックする
		_sData.GuestObj.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest" + _sData.GuestID.ZeroFill() + "_front_sit1";
		ServiceState _serviceState = getServiceState (_serviceStateID);
		bool _isOtherHostSeated = false;
		foreach (ServiceData _serviceData in _serviceState.listSeviceData) 
		{
			// Only the first host at a table shows the tap area and starts orders; a later host
			// only adds charge and order draws.
			if (_serviceData.HostID != 0 && _serviceData.HostID != SelectHostID)
			{
				_isOtherHostSeated = true;
				break;

			}
		}
		if (!_isOtherHostSeated)
		 {
			SetTapSeatArea (_serviceStateID, true);

			// 注文表示の開始
			StartOrderMenu (_serviceStateID);
		}

		// タップ可能オブジェクトのＢｏｘを有効化する
		GameObject[] _tapAreaObjs = GameObject.FindGameObjectsWithTag ("StgTapArea");
		// Seat tap areas turned off during the pick come back where their tip shows, and
		// SelectHostID is cleared directly, leaving the icon grey and silent rather than going
		// through chgSelectHostIcon.
		foreach (GameObject _tapAreaObj in _tapAreaObjs) {
			if (_tapAreaObj.transform.FindChild ("TipIcon").gameObject.activeSelf) {
				_tapAreaObj.GetComponent<BoxCollider> ().enabled = true;
			}
		}

		// SelectHostIDをクリア
		SelectHostID = 0;

		// サウンドを鳴らす
		MyAudioManager.IS.Play("SE_hostguest");

		// ヘッダーをオンにする
		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);

		// チュートリアルの開始
		if(!ChkTutorialState("OrderPopup"))
			OpenTutoriai ("OrderPopup");
	}

	//===============================================================
	// カットイン
	//===============================================================
	private void cutinHost (int hostID, int itemNo = 0)
	{
		// 停止
		Time.timeScale = 0;

		// オブジェクト参照
		hostCutInObj = MyObjectNGUI.InstantiateNGUI ("MCContainer1", "Prefabs/Play/HostCutInPanel");
		// Freezes time and spawns the cut-in panel; its move and zoom children are cached for the
		// following steps.
		hostCutInMoveObj = hostCutInObj.transform.FindChild ("MoveObj").gameObject;
		hostCutInZoomObj = hostCutInObj.transform.FindChild ("ZoomObj").gameObject;

		// 画像をセット
		hostCutInMoveObj.transform.FindChild ("ImgHost").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill();
		hostCutInZoomObj.transform.FindChild ("ImgHost").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill();

		// A non-zero itemNo marks an item cut-in: the item text, item image and effect layer show,
		// and hostCutInItemNo keeps it for cutinHostEnd; otherwise the host's own text image is
		// used.
		if (itemNo != 0) {
			hostCutInItemNo = itemNo;
			hostCutInMoveObj.transform.FindChild ("ImgItemText").gameObject.SetActive (true);
			hostCutInZoomObj.transform.FindChild ("ImgItemText").gameObject.SetActive (true);
			hostCutInMoveObj.transform.FindChild ("ImgBottakuri").gameObject.GetComponent<UISprite> ().spriteName = "cutin_bottakuri" + hostCutInItemNo.ToString ();
			hostCutInMoveObj.transform.FindChild ("ImgBottakuri").gameObject.SetActive (true);
			hostCutInZoomObj.transform.FindChild ("ImgBottakuri").gameObject.GetComponent<UISprite> ().spriteName = "cutin_bottakuri" + hostCutInItemNo.ToString ();
			hostCutInZoomObj.transform.FindChild ("ImgBottakuri").gameObject.SetActive (true);
			hostCutInObj.transform.FindChild ("ItemEffect").gameObject.SetActive (true);
		} else {
			hostCutInMoveObj.transform.FindChild ("ImgText").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill() + "_text";
			hostCutInMoveObj.transform.FindChild ("ImgText").gameObject.SetActive (true);
			hostCutInZoomObj.transform.FindChild ("ImgText").gameObject.GetComponent<UISprite> ().spriteName = "cutin_host" + hostID.ZeroFill() + "_text";
			hostCutInZoomObj.transform.FindChild ("ImgText").gameObject.SetActive (true);
		}

		// SE
		MyAudioManager.IS.Stop (MyAudioType.Bgm);
		MyAudioManager.IS.Play ("SE_cutin");

		// アニメ開始
		hostCutInMoveObj.SetActive (true);
		// SetUpdate(true) lets these tweens run on unscaled time while timeScale is 0. The chain
		// slides in over 0.5 s, zooms to double over 1 s, slides out to x 1040 over 0.5 s, then
		// calls cutinHostEnd.
		hostCutInMoveObj.transform.DOLocalMoveX (0f, 0.5f).SetEase (Ease.InOutSine).OnComplete (cutinHostZoom).SetUpdate (true);
	}

	//===============================================================
	// カットイン（拡大）
	//===============================================================
	private void cutinHostZoom ()
	{
		hostCutInZoomObj.SetActive (true);
		hostCutInZoomObj.transform.DOScale (new Vector3(2f, 2f, 1f), 1f).SetEase (Ease.InOutSine).OnComplete (cutinHostOut).SetUpdate (true);
		MyAudioManager.IS.Play ("SE_dotti");
	}

	//===============================================================
	// カットイン（アウト）
	//===============================================================
	private void cutinHostOut ()
	{
		hostCutInZoomObj.SetActive (false);
		hostCutInMoveObj.transform.DOLocalMoveX (1040f, 0.5f).SetEase (Ease.InOutSine).OnComplete (cutinHostEnd).SetUpdate (true);
		// The item effect fades out with the slide.
		if (hostCutInItemNo != 0) {
			hostCutInObj.transform.FindChild ("ItemEffect").gameObject.GetComponent<TweenAlpha> ().PlayReverse ();
		}
	}

	//===============================================================
	// カットイン（終了）
	//===============================================================
	private void cutinHostEnd ()
	{
		// お客さん参照破棄
		hostCutInMoveObj = null;
		// References are dropped, the panel destroyed and the cut-in sound stopped.
		hostCutInZoomObj = null;

		// オブジェクト破棄
		Destroy (hostCutInObj);
		hostCutInObj = null;

		// メモリを開放
		Resources.UnloadUnusedAssets ();

		// サウンドを鳴らす
		MyAudioManager.IS.Stop ("SE_cutin");
		// Music returns for bubble mode, a positive madam count or an order cut-in; an item cut-in
		// otherwise leaves the bill without music.
		if (IsBubbleMode) {
			MyAudioManager.IS.Play ("BGM_bobble");
		} else if (IsMadamAppearCount > 0) {
			MyAudioManager.IS.Play ("BGM_special");
		} else if(hostCutInItemNo == 0){
			MyAudioManager.IS.Play("BGM_bg1");
		}

		// 注文によるカットインかアイテム使用によるカットインかで分ける
		if (hostCutInItemNo == 0) {
			OpenOrderExec ();
		} else {
			itemUseCutInEnd (hostCutInItemNo);
		}
		// Reset last, after the music choice and the route have read it.
		hostCutInItemNo = 0;
	}
}
