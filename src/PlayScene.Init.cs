/*
 * Keeps the scene's host-icon, order, account, yandere and stage fields and the helpers other
 * parts use to reach table data and the shop layout. Tables live in _listServiceState as
 * ServiceState objects keyed by ID; getServiceState returns null for an unknown ID, while
 * getServiceData, getSaleData and getOrderData dereference their lookup. Seat flags and the
 * seated-guest count feed chkSeatState, which sets the solo, duo and trio spawn flags genGuest
 * uses, and SeatEnsure reserves seats for an entering group. Door counters open and close both
 * doors for arriving and leaving guests, and the side switch, gauges, tap areas, service end and
 * pause button are handled here too.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using DG.Tweening;

public partial class PlayScene
{
    // 牛郎アイコン
    [SerializeField, EasyEditor.Inspector(group = "Host Content")]
    private GameObject _hostIconPanel;
    [SerializeField]
    private GameObject _hostIconParrentObj;
    [SerializeField]
    private GameObject _baseHostIconObj;
    /// <summary>
    /// Template HostSeating instantiates for a seated host's character.
    /// </summary>
    [SerializeField]
    private GameObject _HostCharaParrent;
    /// <summary>
    /// ID of the host icon currently picked, 0 for none; chgSelectHostIcon sets and clears it, and
    /// HostSeating clears it once the host sits.
    /// </summary>
    [HideInInspector]
    public int SelectHostID = 0;

    // Order
    [SerializeField, EasyEditor.Inspector(group = "Order Content")]
    private GameObject _orderPanel;
    /// <summary>
    /// Scaled seconds CloseOrder waits, through ieOrderExec, before a table can be tapped for its
    /// next order.
    /// </summary>
    [SerializeField]
    private float _orderIntervalBase;
    /// <summary>
    /// Limit on distinct product lines in one order; createOrder drops new products past it but
    /// still raises the count of lines already present.
    /// </summary>
    [SerializeField]
    private int _orderListMaxnum;
    /// <summary>
    /// ID of the table whose order or bill is open, 0 when none; the account and order methods find
    /// the table only through it, and OnApplicationPause keeps time frozen while it is set.
    /// </summary>
    private int _openOrderListID = 0;
    /// <summary>
    /// True from OpenAccount until the bill closes; blocks the yandere in genOutGuestExec and the
    /// immediate day end in PlayEndState.
    /// </summary>
    [HideInInspector, EasyEditor.Inspector(group = "Account Content"
    )]
    public bool IsOnAccount = false;
    [SerializeField]
    private GameObject _accountPanel;
    /// <summary>
    /// Current bill content object; setAcountContent replaces it and CloseAccount destroys it.
    /// </summary>
    private GameObject _accountGenObj;
    /// <summary>
    /// Dialled bill in units of 10,000, kept within 0..9999 by AddScamPrice.
    /// </summary>
    private int _scamPrice = 0;
    /// <summary>
    /// True while the fail or regular-price animation runs with time started; OnApplicationPause
    /// then resumes time even though a bill is open.
    /// </summary>
    private bool isFailAccountAnim;
    /// <summary>
    /// Rolled once in Start by judgeYandereRate; with it, genOutGuestExec can turn a group into the
    /// yandere once IsYandereAppearTime is set and a host is seated.
    /// </summary>
    [HideInInspector]
    public bool IsYandereJudge = false;
    /// <summary>
    /// Set by Update once half of PlaySeconds has passed.
    /// </summary>
    [HideInInspector]
    public bool IsYandereAppearTime = false;
    /// <summary>
    /// Set when the yandere group is made; it stops further guest spawning and leaves the police
    /// and bubble music untouched in stopBubble.
    /// </summary>
    [HideInInspector]
    public bool IsYandereAppear = false;
    private GameObject _objYandereChara;
    private GameObject _yanderePanelGenObj;
    /// <summary>
    /// Index of the next path point chgYandereDirection reads; it only counts up.
    /// </summary>
    private int _yandereMoveNum = 0;
    /// <summary>
    /// Guests counted as seated or reserved: +1 per entering guest in genOutGuestExec, -1 per
    /// billed guest in CloseAccount; chkSeatState compares it with EnableHostNum.
    /// </summary>
    private int countSeating = 0;
    //ステージ
    private GameObject _stgObj;
    /// <summary>
    /// Stage component of the Stg prefab, the source of seat combinations, seat positions, move
    /// patterns and spawn rates.
    /// </summary>
    private StgSetting _gcStgSetting;
    /// <summary>
    /// Last ServiceState ID handed out; it is incremented before use, so the first table gets 1 and
    /// 0 stays free to mean no table.
    /// </summary>
    private int _serviceStateID = 0;

    //接客状態リスト・解放商品リスト
    private List<ServiceState> _listServiceState = new List<ServiceState>();
    /// <summary>
    /// Released products sorted by SellPrice, highest first, and their count; getReleaseProductData
    /// fills both, and createOrder cuts the list from the cheap end.
    /// </summary>
    private int _releaseProductCount = 0;
    private ProductData[] _releaseProducts = new ProductData[0];
    [HideInInspector]
    public bool IsGuestGenEnd;

    /// <summary>
    /// Shows an interstitial on every nth switch to the outside view; 0 turns it off.
    /// </summary>
    [SerializeField, EasyEditor.Inspector(group = "Ads Content"), Tooltip("0の場合非表示")]
    private int intersAdOutSideFrequency = 0;
    /// <summary>
    /// Counts switches to the outside view for that frequency.
    /// </summary>
    private int dispOutSideCount = 0;

    //チュートリアルGUI
    [SerializeField, EasyEditor.Inspector(group = "Tutorial Content")]
    private GameObject tutorialWindow;
    [SerializeField]
    private UILabel tutorialLabel;
    /// <summary>
    /// Flags of tutorial steps already shown in this scene, read by ChkTutorialState and set by
    /// OpenTutoriai, CloseAccount and ieCloseTutorialEffect.
    /// </summary>
    private TutorialPlayState tutorialPlay = new TutorialPlayState();

    //開始前のユーザーデータとスタート演出終了の確認
    private UserData _userDataBefore;
    /// <summary>
    /// Set by EndDayStart; the day timer in Update and the resume in OnApplicationPause wait for
    /// it.
    /// </summary>
    private bool isStartEffectEnd;

    public void DebugPoliceAdRate()
    {
        // A rate of 100 makes every 0..100 roll in PoliceNext pass, so the movie-ad button always
        // appears.
        policeMovieAdRate=100;
        MyButtonManager.IS.SetUseState(true);

    }

    //===============================================================
    // EndDayStart（開始演出終了）
    //===============================================================
    public void EndDayStart()
    {
        // Called when the start effect ends: time starts, the day timer in Update begins and the
        // inside track plays. A bubble gauge already full from earlier bills starts bubble mode
        // with the buttons locked until EndBubbleCutIn; otherwise the first tutorial step may
        // open.
        _dayStartObj.SetActive (false);
        Time.timeScale = 1f;
        isStartEffectEnd = true;
        MyAudioManager.IS.Play ("BGM_bg1");

        // BGM
        if (AppDataManager.IS.User.BubblePer >= 100f) {
            // バブルモード判定
            IsBubbleMode = true;
            MyButtonManager.IS.SetUseState (false);
            bubbleAppear ();
        }
        else if (!ChkTutorialState ("GuestComeWait")) 
        {
            // チュートリアルの開始
            OpenTutoriai ("GuestComeWait");
        }

    }

    //===============================================================
    // 牛郎アイコンの生成
    //===============================================================
    void genHostIcon ()
    {
        // 表示データの抽出、数をカウントしておく
        HostData[] _datas = AppDataManager.IS.ListHost.Where (data => data.IsEmployment).ToArray ();
        // Only employed hosts get icons, one per host, built from the last entry of the array to
        // the first; each icon is named HostIcon plus the ID, the key chgSelectHostIcon and
        // HostSeating look up.
        int _iconNum = _datas.Length;
        // 生成
        for (int i = _iconNum - 1; i >= 0; i--) {

            GameObject _hostIcon = MyObjectNGUI.InstantiateNGUI (ref _hostIconParrentObj, ref _baseHostIconObj);

            // 少なかったらスクロールさせない
            if (_iconNum <= 4) {
                // With four or fewer icons the drag-scroll is switched off so the row does not
                // scroll.
                _hostIcon.GetComponent<UIDragScrollView> ().enabled = false;
            }

            _hostIcon.GetComponent<UISprite> ().spriteName = "host_thumb_" + _datas [i].ID.ZeroFill();
            _hostIcon.transform.FindChild ("LabelLv").gameObject.GetComponent<UILabel> ().text = "Lv" + _datas [i].Lv.ToString ();
            // A tap calls SelectHostIcon with this host's ID.
            _hostIcon.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "SelectHostIcon", MyButtonArgumentType.Int, null, _datas [i].ID);
            // 名前変更
            _hostIcon.name = "HostIcon" + _datas [i].ID.ToString ();

            // 怪我判定を含む処理
            if (_datas [i].IsInjury) {
                // Injured hosts stay visible but greyed and without a collider, so they cannot be
                // picked.
                _hostIcon.GetComponent<BoxCollider> ().enabled = false;
                _hostIcon.transform.FindChild ("Injury").gameObject.SetActive (true);
                _hostIcon.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);
            }

            // 表示
            _hostIcon.SetActive (true);
        }

        // 表示
        _hostIconParrentObj.SetActive (true);
        _hostIconPanel.SetActive (true);
    }

    public void MoveSide()
    {
        // Fades out over 0.25 s and swaps the view 0.35 s later in ieMoveSide, so the swap happens
        // under the fade.
        MyEffect.FadeOutNGUI (0.25f);
        StartCoroutine (ieMoveSide());
        MyAudioManager.IS.Play ("SE_button");
    }
    System.Collections.IEnumerator ieMoveSide()
    {
        yield return new WaitForSeconds (0.35f);
        // Inside to outside slides _playSide by -1280 and hides the host icons; outside to inside
        // puts it back at 0 and shows them.
        switch (_displaySide) 
        {

        case displaySideType.In:
            _displaySide = displaySideType.Out;
            _playSide.transform.SetLocalPositionX (-1280);
            _hostIconPanel.SetActive (false);

            // 音楽を変える
            if (!IsBubbleMode && IsMadamAppearCount <= 0)
            {
                // The track follows the side only when neither bubble mode nor a madam count is
                // active; otherwise that music keeps playing and only the bubble overlay is hidden
                // while outside.
                MyAudioManager.IS.Stop (MyAudioType.Bgm);
                MyAudioManager.IS.Play ("BGM_bg2");
            } else {
                _bubbleModeObj.SetActive (false);
            }
            // Counts outside visits for the interstitial frequency below.
            dispOutSideCount++;

            break;

        case displaySideType.Out:
            _displaySide = displaySideType.In;
            _playSide.transform.SetLocalPositionX (0);
            _hostIconPanel.SetActive (true);
            // Back inside, the bubble overlay returns if bubble mode is on.
            if (IsBubbleMode) {
                _bubbleModeObj.SetActive (true);
            }
            else if (!IsBubbleMode && IsMadamAppearCount <= 0)
            {
                MyAudioManager.IS.Stop (MyAudioType.Bgm);
                MyAudioManager.IS.Play ("BGM_bg1");
            }
            break;
        }

        // ヘッダーをセット
        setPlayHeader ();
        MyEffect.FadeOutReverseNGUI (0.25f);
        MyButtonManager.IS.SetUseState (true, MyButtonType.UI);

        // チュートリアルチェック
        if (!ChkTutorialState ("OutSideOpen")) {
            // While the OutSideOpen step has not been shown it opens shortly after the fade-in;
            // once it has, every intersAdOutSideFrequency-th switch to the outside view shows an
            // interstitial, so a frequency of 3 shows it on the 3rd, 6th and 9th outside visits.
            yield return new WaitForSeconds (0.26f);
            OpenTutoriai ("OutSideOpen");
        } else if (intersAdOutSideFrequency != 0 && _displaySide == displaySideType.Out && (dispOutSideCount % intersAdOutSideFrequency) == 0)
        {
            AdsManager.instance.ctrlShowInters (true, 9999.0f);
        }
    }

    //===============================================================
    // ゲージをセットする
    //===============================================================
    private void setGuage ()
    {
        // Same as SetGuage but for the side on view: bubble gauge inside, madam gauge outside.
        switch (_displaySide) {
        case displaySideType.In:
            _playHeader.transform.FindChild ("GuageBubble/ImgGuage").gameObject.GetComponent<UISprite> ().fillAmount = AppDataManager.IS.User.BubblePer / 100f;
            break;
        case displaySideType.Out:
            _playHeader.transform.FindChild ("GuageMadam/ImgGuage").gameObject.GetComponent<UISprite> ().fillAmount = AppDataManager.IS.User.MadamPer / 100f;
            break;
        }
    }

    //===============================================================
    // ゲージをセットする
    //===============================================================
    public void SetGuage (displaySideType sideType)
    {
        // A gauge's fill is its percent over 100, so 75 fills three quarters; SetGuage updates the
        // named side even while it is hidden.
        switch (sideType) {
        case displaySideType.In:
            _playHeader.transform.FindChild ("GuageBubble/ImgGuage").gameObject.GetComponent<UISprite> ().fillAmount = AppDataManager.IS.User.BubblePer / 100f;
            break;
        case displaySideType.Out:
            _playHeader.transform.FindChild ("GuageMadam/ImgGuage").gameObject.GetComponent<UISprite> ().fillAmount = AppDataManager.IS.User.MadamPer / 100f;
            break;
        }
    }

    //===============================================================
    // ServiceStateからオブジェクト情報を取ってくる
    //===============================================================
    public ServiceState getServiceState (int _listID)
    {
        // First table with the ID, or null when none matches.
        return _listServiceState.FirstOrDefault (_data => _data.ID == _listID);
    }
    public ServiceData getServiceData (int _listID, int _guestID)
    {
        // Finds a guest inside a table by GuestID; the first guest with that ID is returned, and a
        // table ID with no state throws at the dereference instead of returning null.
        return _listServiceState.FirstOrDefault (_data => _data.ID == _listID).listSeviceData.FirstOrDefault (_data2 => _data2.GuestID == _guestID);
    }

    //===============================================================
    // ServiceStateからSaleDataを取ってくる
    //===============================================================
    public SaleData getSaleData (int _listID)
    {
        // お客さん
        return _listServiceState.FirstOrDefault (_serviceState => _serviceState.ID == _listID).Sale;
    }

    //===============================================================
    // ServiceStateから注文状態を取ってくる
    //===============================================================
    public OrderData getOrderData (int _listID)
    {
        // 現在の注文対象
        return _listServiceState.FirstOrDefault (_serviceState => _serviceState.ID == _listID).Sale.listOrder.LastOrDefault (_orderData => _orderData != null);
    }
    /// <summary>
    /// With false this gives the order still open, the last one not yet ended; the overload without
    /// the flag gives the last order of any kind.
    /// </summary>
    public OrderData getOrderData (int _listID, bool _isEnd)
    {
        // 注文が終了してない一番最後のものが、注文が出来るもの
        return _listServiceState.FirstOrDefault (_serviceState => _serviceState.ID == _listID).Sale.listOrder.LastOrDefault (_orderData => _orderData.IsEnd == _isEnd);
    }

    //===============================================================
    // ステージズ設定
    //===============================================================
    private void chkSeatState ()
    {
        // 単体チェック
        bool _isSoloFlg = false;
        // Recomputes the spawn flags in steps, each needing the one before: solo needs a free seat
        // and countSeating below EnableHostNum, duo a free pair from TwoSeatCombi with room for
        // one more, trio a free triple from ThreeSeatCombi with room for two more. With
        // EnableHostNum 4 and countSeating 2, solo passes (2 < 4), duo passes (3 < 4) if a pair is
        // free, and trio fails because 4 < 4 is false.
        foreach (bool _isUse in _isUseSeats) {
            if (_isUse == false && countSeating < AppDataManager.IS.EnableHostNum) {
                _isGenEnableSolo = true;
                _isSoloFlg = true;
                break;
            }
        }

        // 単体フラグが建っていない場合はリターン
        if (!_isSoloFlg) {
            _isGenEnableSolo = false;
            _isGenEnableDuo = false;
            _isGenEnableTrio = false;
            return;
        }

        // 二人チェック
        bool _isDuoFlg = false;
        string[] _seats = new string[0];
        for (int i = 0; i < _gcStgSetting.TwoSeatCombi.Length; i++) {
            // Combinations are comma-separated seat indices into _isUseSeats.
            _seats = _gcStgSetting.TwoSeatCombi [i].Split (',');
            if (!_isUseSeats [int.Parse (_seats [0])] && !_isUseSeats [int.Parse (_seats [1])]
                && countSeating + 1 < AppDataManager.IS.EnableHostNum) {
                _isGenEnableDuo = true;
                _isDuoFlg = true;
                break;
            }
        }

        // DUOチェックが建っていない場合はリターン
        if (!_isDuoFlg) {
            _isGenEnableDuo = false;
            _isGenEnableTrio = false;
            return;
        }

        // 三人チェック
        bool _isTrioFlg = false;
        for (int i = 0; i < _gcStgSetting.ThreeSeatCombi.Length; i++) {
            _seats = _gcStgSetting.ThreeSeatCombi [i].Split (',');
            if (!_isUseSeats [int.Parse (_seats [0])] && !_isUseSeats [int.Parse (_seats [1])]
                && !_isUseSeats [int.Parse (_seats [2])] && countSeating + 2 < AppDataManager.IS.EnableHostNum) {
                _isGenEnableTrio = true;
                _isTrioFlg = true;
                break;
            }
        }

        if (!_isTrioFlg) {
            _isGenEnableTrio = false;
            return;
        }
    }

    //===============================================================
    // SeatEnsure（席の空き状態を参照）
    //===============================================================
    private int SeatEnsure (CombiType combitype, ref int[] SeatNums)
    {
        // Reserves seats for a group and returns a number used to name its tap area: for a pair or
        // triple, the index of the first combination in stage order whose seats are all free, with
        // SeatNums set to those seats; for one guest, a random free seat index, with SeatNums
        // holding only it. Reserved seats are marked taken at once. It returns -1 when nothing
        // fits, leaving SeatNums empty for a pair or triple.
        int _status = -1;
        string[] _combis = new string[0];
        switch (combitype) {
        case CombiType.Solo:
            break;
        case CombiType.Duo:
            _combis = _gcStgSetting.TwoSeatCombi;
            break;
        case CombiType.Trio:
            _combis = _gcStgSetting.ThreeSeatCombi;
            break;
        }

        // Solo以外
        if (combitype == CombiType.Duo || combitype == CombiType.Trio) {
            for (int _i = 0, _iMax = _combis.Length; _i < _iMax; _i++) {
                // Each combination string is parsed into seat numbers before they are checked.
                SeatNums = Array.ConvertAll (_combis [_i].Split (','), s => int.Parse (s));
                bool _isAllFree = true;
                foreach (var _item in SeatNums.Select((val, index) => new { val, index })) {
                    if (_isUseSeats [SeatNums [_item.index]]) {
                        _isAllFree = false;
                        break;
                    }
                }
                if (_isAllFree) {
                    foreach (var _item2 in SeatNums.Select((val, index) => new { val, index })) {
                        _isUseSeats [SeatNums [_item2.index]] = true;
                    }
                    _status = _i;
                    break;
                } else {
                    // A blocked combination clears SeatNums so a failed search never hands back a
                    // partial set.
                    SeatNums = new int[0];
                }
            }
        }
        // Solo
        else {
            List<int> _list = new List<int> ();
            int[] _nums = new int[0];
            for (int i = 0; i < _isUseSeats.Length; i++) {
                if (_isUseSeats [i] == false) {
                    _list.Add (i);
                }
            }
            if (_list.Count != 0) {
                _nums = _list.ToArray ();
                // Shuffling the free seats and taking the first picks a random free seat.
                _nums = _nums.Shuffle<int> ();
                _isUseSeats [_nums [0]] = true;
                SeatNums = new int[]{ _nums [0] };
                _status = _nums [0];
            }
        }
        return _status;
    }

    //===============================================================
    // DoorOpen（ドアを開く）
    //===============================================================
    public void DoorOpen ()
    {
        // _outGuestWait counts guests heading in from outside; each call opens both doors, and
        // DoorClose shuts them only when the count returns to 0, so overlapping arrivals keep them
        // open.
        _outGuestWait++;
        doorCtrl (true);
        MyAudioManager.IS.Play ("SE_door");
    }

    //===============================================================
    // DoorOpenLeave（ドアを開いて送る。出客時）
    //===============================================================
    public void DoorOpenLeave ()
    {
        // _inGuestLeaveWait counts leaving guests the same way, with DoorCloseLeave closing at 0;
        // if the outside door is already open, the waiting guests are messaged instead of opening
        // it again.
        _inGuestLeaveWait++;

        if (!chkOutDoorOpen ()) {
            doorCtrl (true);
            MyAudioManager.IS.Play ("SE_door");
        } else {
            DoorOpenMessage ();
        }
    }
    public void DoorCloseLeave ()
    {
        _inGuestLeaveWait--;
        if (_inGuestLeaveWait == 0) {
            doorCtrl (false);
        }
    }

    //===============================================================
    // DoorOpenMessage（Doorにメッセージを送る）
    //===============================================================
    public void DoorOpenMessage ()
    {
        // During the day the outside guests get MoveEntranceGoal; after play ends the inside
        // guests get MoveEntranceGoalLeave. Objects without that method are ignored.
        if (!IsPlayEnd) {
            _outSide.BroadcastMessage ("MoveEntranceGoal", SendMessageOptions.DontRequireReceiver);
        } else {
            _inSide.BroadcastMessage ("MoveEntranceGoalLeave", SendMessageOptions.DontRequireReceiver);
        }
    }

    //===============================================================
    // chkOutDoorOpen（ドアが開いているかを判定する）
    //===============================================================
    public bool chkOutDoorOpen ()
    {
        if (_doorOutSide.doorState == doorStateType.Open) {
            return true;
        }
        return false;
    }

    //===============================================================
    // DoorOpenState の操作
    //===============================================================
    public void DoorClose ()
    {
        _outGuestWait--;
        if (_outGuestWait == 0) {
            doorCtrl (false);
        }
    }

    //===============================================================
    // doorCtrl
    //===============================================================
    void doorCtrl (bool isOpen)
    {
        if (isOpen) {
            _doorOutSide.OpenDoorExec ();
            _doorInSide.OpenDoorExec ();
        } else {
            _doorOutSide.CloseDoorExec ();
            _doorInSide.CloseDoorExec ();
        }
    }

    //===============================================================
    // タップエリアをオンにする
    //===============================================================
    public void SetTapSeatArea (int _listID, bool _isShow)
    {
        // Shows or hides a table's tap area and always resets its tip to the ordering sprite.
        // Showing also binds the tap to OpenOrder for this table and restarts the service gauge at
        // full for (int)CType times _serviceTimeBaseSecounds, so larger groups are served longer;
        // a base of 20 gives 60 s to a group counted as 3.
        ServiceState _serviceState = getServiceState (_listID);
        _serviceState.TapArea.transform.FindChild ("TipIcon").gameObject.GetComponent<UISprite> ().spriteName = "tip_buying";
        if (_isShow) {
			_serviceState.TapArea.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "OpenOrder", MyButtonArgumentType.Int, null, _listID);
            _serviceState.TapArea.transform.FindChild ("GuageBg/Guage").gameObject.GetComponent<UISprite> ().fillAmount = 1f;
			_serviceState.TapArea.transform.FindChild ("GuageBg/Guage").gameObject.GetComponent<ServiceTimeGuage> ().serviceTimeSeconds = (int)_serviceState.CType * _serviceTimeBaseSecounds;
            _serviceState.TapArea.transform.FindChild ("GuageBg/Guage").gameObject.GetComponent<ServiceTimeGuage> ().gcPlay = this;
            _serviceState.TapArea.transform.FindChild ("GuageBg/Guage").gameObject.GetComponent<ServiceTimeGuage> ().ListID = _listID;
            _serviceState.TapArea.transform.FindChild ("GuageBg/Guage").gameObject.GetComponent<ServiceTimeGuage> ().initSet ();
        }
        _serviceState.TapArea.SetActive (_isShow);
    }
    /// <summary>
    /// Enables or disables a table's tap collider and tip icon together; the tip icon's active
    /// state is what chgSelectHostIcon and HostSeating check when they turn colliders back on.
    /// </summary>
    public void SetTapSeatAreaButton (int _listID, bool _isOn)
    {
        ServiceState _serviceState = getServiceState (_listID);
        if (_serviceState == null) {
            Debug.Log ("_serviceState is Null!! ListID:" + _listID);
        }
        if (_serviceState.TapArea == null) {
            Debug.Log ("_serviceState TapArea is Null!! ListID:" + _listID);
        }
        _serviceState.TapArea.GetComponent<BoxCollider> ().enabled = _isOn;
        _serviceState.TapArea.transform.FindChild ("TipIcon").gameObject.SetActive (_isOn);
    }

    //===============================================================
    // EndService（サービス終了）
    //===============================================================
    public void EndService (int _listID)
    {
        // お客と牛郎の状態を取得
        ServiceState _serviceState = getServiceState (_listID);
        // Marks the table's service finished and turns its tip into the bill icon; the next tap
        // reaches OpenOrder, which sees IsEnd and opens the bill instead of an order.
        _serviceState.IsEnd = true;
        _serviceState.TapArea.transform.FindChild ("TipIcon").gameObject.GetComponent<UISprite> ().spriteName = "tip_account";

        // アイコン化をオンに
        SetTapSeatAreaButton (_listID, true);

        // チュートリアルの開始 
        if (!ChkTutorialState ("Account"))
            OpenTutoriai ("Account");
    }

    //===============================================================
    // GoBackHome
    //===============================================================
    public void GoBackHome ()
    {
        // 一時停止
        Time.timeScale = 0f;
        // Freezes scaled time and every DOTween tween, and isOnPause stops OnApplicationPause from
        // resuming them; PauseContinue or PausePlayEnd undo it.
        DOTween.PauseAll ();

        _panelPause.SetActive (true);
        MyAudioManager.IS.Play ("SE_button");
        MyButtonManager.IS.SetUseState (true, MyButtonType.UI);
        isOnPause = true;
    }
}
