/*
 * Plays the yandere event, which ends the day's business. StartYandere stops every tween, closes
 * any open order, hides the tables and picks a random seated host as the target, and YandereSerifu
 * steps through the lines on each tap. After the last line the yandere walks the target's seat
 * path in a DOTween sequence, turning at each point, and yandereBlood shows the damage panel whose
 * button ends play as Yandere, where savePlayData injures the same host. _yandereMoveNum tracks
 * the path point across the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using DG.Tweening;

public partial class PlayScene
{
    //===============================================================
    // ヤンデレモード
    //===============================================================
    public void StartYandere (GameObject _objTarget)
    {
        // The view is forced to the inside, where the tables are, with its header.
        _displaySide = displaySideType.In;
        _playSide.transform.SetLocalPositionX (0);
        _hostIconPanel.SetActive (true);
        setPlayHeader ();

        // KillAll ends every running DOTween tween so nothing keeps moving behind the event.
        DOTween.KillAll ();

        // 注文中の場合は強制終了する
        if (_openOrderListID != 0) {
            // An open order is closed normally, which resumes time and books what was served.
            CloseOrder ();
        }

        // InSideの各席の挙動を変更する
        System.Collections.Generic.List<YandereHostData> _yandereHosts = new System.Collections.Generic.List<YandereHostData> ();
        // Tap areas hide and every guest and host shows the exclamation tip; each table entry with
        // a host object becomes a candidate holding its host and seat IDs.
        foreach (ServiceState _ss in _listServiceState) 
        {
            if (_ss.TapArea != null) {
                _ss.TapArea.SetActive (false);
            }

            foreach (ServiceData _sd in _ss.listSeviceData) 
            {
                if (_sd.GuestObj != null) 
                {
                    _sd.GuestObj.transform.FindChild ("TipIcons/ImgTipHost").gameObject.SetActive (false);
                    _sd.GuestObj.transform.FindChild ("TipIcons/ImgTipHeart").gameObject.SetActive (false);
                    _sd.GuestObj.transform.FindChild ("TipIcons/ImgTipExclamation").gameObject.SetActive (true);
                }
                if (_sd.HostObj != null) 
                {
                    _sd.HostObj.transform.FindChild ("ImgTipExclamation").gameObject.SetActive (true);
                    YandereHostData _yanData = new YandereHostData ();
                    _yanData.HostID = _sd.HostID;
                    _yanData.SeatID = _sd.SeatID;
                    _yandereHosts.Add (_yanData);
                }
            }
        }

        MyAudioManager.IS.Play ("SE_bikkuri");

        // 席についているホストをランダムに並べ替える
        // Shuffled so the target is random. Entry 0 is used here and by savePlayData.
        _listYandereHostData = _yandereHosts.ToArray ().Shuffle ().ToList ();

        // 病んでオブジェクトをセットする
        _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().enabled = false;
        // The yandere character, made by GenInGuestExec, is set to a still front frame with no
        // collider while the lines run.
        _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest98_front_walk2";
        _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (0);
        _objYandereChara.GetComponent<BoxCollider> ().enabled = false;

        // フレーム
        _yanderePanelGenObj = MyObjectNGUI.InstantiateNGUI (ref _inSide, "Prefabs/Play/YanderePanel");

        // 文章のセット
        _yanderePanelGenObj.transform.FindChild ("Serifu/LabelSerifu").gameObject.GetComponent<UILabel> ().text = "「喂， 为什么……你不是说过爱我的吗……」";
        _yanderePanelGenObj.transform.FindChild ("Serifu/ImgYandere").gameObject.SetActive (false);
        _yanderePanelGenObj.transform.FindChild ("Serifu/BtnTap").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "YandereSerifu", MyButtonArgumentType.Int, null, 1);

        // 再表示
        _yanderePanelGenObj.transform.FindChild ("Serifu").gameObject.SetActive (true);
        _yanderePanelGenObj.transform.FindChild ("Bg").gameObject.SetActive (true);
        _yanderePanelGenObj.SetActive (true);

        MyAudioManager.IS.Play ("BGM_enemy");
        MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
    }
    public void YandereSerifu (int _serifuID)
    {
        MyAudioManager.IS.Play ("SE_button");
        switch (_serifuID) {
        case 1:
            _yanderePanelGenObj.transform.FindChild ("Serifu/LabelSerifu").gameObject.GetComponent<UILabel> ().text = "「你身边为什么会有其他女人……？ 为什么……？ 」";
            _yanderePanelGenObj.transform.FindChild ("Serifu/ImgYandere").gameObject.GetComponent<UISprite> ().spriteName = "enemy_1";
            _yanderePanelGenObj.transform.FindChild ("Serifu/ImgYandere").gameObject.SetActive (true);
            _yanderePanelGenObj.transform.FindChild ("Serifu/BtnTap").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "YandereSerifu", MyButtonArgumentType.Int, null, 2);

            MyButtonManager.IS.SetUseState (false);
            MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
            break;
        case 2:
            _yanderePanelGenObj.transform.FindChild ("Serifu/LabelSerifu").gameObject.GetComponent<UILabel> ().text = "「为什么…！！」";
            _yanderePanelGenObj.transform.FindChild ("Serifu/ImgYandere").gameObject.GetComponent<UISprite> ().spriteName = "enemy_2";
            _yanderePanelGenObj.transform.FindChild ("Serifu/BtnTap").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "YandereSerifu", MyButtonArgumentType.Int, null, 3);

            MyButtonManager.IS.SetUseState (false);
            MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
            break;
        case 3:
            _yanderePanelGenObj.transform.FindChild ("Serifu/LabelSerifu").gameObject.GetComponent<UILabel> ().text = "「不原谅…不原谅…绝不原谅绝不原谅…！ ！ ！ ！ 」";
            _yanderePanelGenObj.transform.FindChild ("Serifu/ImgYandere").gameObject.GetComponent<UISprite> ().spriteName = "enemy_3";
            _yanderePanelGenObj.transform.FindChild ("Serifu/BtnTap").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "YandereSerifu", MyButtonArgumentType.Int, null, 4);

            GameObject.FindGameObjectWithTag("UCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
            GameObject.FindGameObjectWithTag("MCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
            GameObject.FindGameObjectWithTag("LCContainer1").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
            GameObject.FindGameObjectWithTag("ForGrand").gameObject.transform.DOShakePosition (1.5f, 20, 50, 90, false);
            _yanderePanelGenObj.transform.DOShakePosition (1.5f, 20, 50, 90, false).OnComplete (yurusenaiShakeEnd);
            break;
        default:
            _yanderePanelGenObj.transform.FindChild ("ImgFlash").gameObject.SetActive (true);
            MyAudioManager.IS.Play ("SE_don");
            StartCoroutine (ieYandereFlashEnd ());
            _yanderePanelGenObj.transform.FindChild ("Serifu/BtnTap").gameObject.GetComponent<BoxCollider> ().enabled = false;
            MyButtonManager.IS.SetUseState (false);
            MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
            break;
        }
    }
    void yurusenaiShakeEnd ()
    {
        MyButtonManager.IS.SetUseState (false);
        MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
    }
    /// <summary>
    /// Waits half a scaled second for the flash, then hides the panel and starts the walk.
    /// </summary>
    IEnumerator ieYandereFlashEnd ()
    {
        yield return new WaitForSeconds (0.5f);
        _yanderePanelGenObj.SetActive (false);
        moveYandereHost ();
    }
    /// <summary>
    /// Builds the walk to the target seat at ten times CharaMoveSpeed with the sprite animation at
    /// double rate. Each leg is timed from its own endpoints: the first from the current position
    /// to path point 0, middle ones between consecutive points, and the last from the second-last
    /// point to YandereFinishPositionData instead of the final point.
    /// </summary>
    void moveYandereHost ()
    {
        _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().enabled = true;
        _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().framesPerSecond *= 2;

        GuestMovePattern _gPattern = _gcStgSetting.InGuestMovePatterns [_listYandereHostData [0].SeatID];

        // 移動のシークエンス準備
        Sequence _seq = DOTween.Sequence ();

        float _charaMoveSpeed = CharaMoveSpeed * 10f;

        // シークエンスを登録
        for (int i = 0, _pMax = _gPattern.MovePathPattern.Length; i < _pMax; i++) {
            float _time = 0;
            if (i == 0) {
                _time = AppManager.IS.CalcGuestMoveSpeed (_objYandereChara.transform.localPosition, _gPattern.MovePathPattern [i].PositonData, _charaMoveSpeed); 
            } else if (i == _pMax - 1) {
                _time = AppManager.IS.CalcGuestMoveSpeed (_gPattern.MovePathPattern [i - 1].PositonData, _gPattern.YandereFinishPositionData, _charaMoveSpeed);
            } else {
                _time = AppManager.IS.CalcGuestMoveSpeed (_gPattern.MovePathPattern [i - 1].PositonData, _gPattern.MovePathPattern [i].PositonData, _charaMoveSpeed);
            }

            if (i == _pMax - 1) {
                // OnComplete here attaches to the sequence that Append returns, so lastYandereMove
                // runs after the whole walk; every other leg calls chgYandereDirection when it
                // ends.
                _seq.Append(_objYandereChara.transform.DOLocalMove(_gPattern.YandereFinishPositionData, _time).SetEase(Ease.Linear)).OnComplete (lastYandereMove);
            } else {
                _seq.Append (_objYandereChara.transform.DOLocalMove (_gPattern.MovePathPattern [i].PositonData, _time).SetEase (Ease.Linear).OnComplete (chgYandereDirection));
            }
        }
    }
    /// <summary>
    /// Sets the walking direction after a leg from path point _yandereMoveNum: front or back
    /// sprites, with a Y rotation of 180 for the right-hand directions, then moves on to the next
    /// point.
    /// </summary>
    void chgYandereDirection ()
    {
        GuestMovePattern _gPattern = _gcStgSetting.InGuestMovePatterns [_listYandereHostData [0].SeatID];
        switch(_gPattern.MovePathPattern[_yandereMoveNum].ComeDirection)
        {
        case CharaDirectionInType.FrontLeft:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "guest98_front_walk";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (0);
            break;
        case CharaDirectionInType.FrontRight:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "guest98_front_walk";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (180);
            break;
        case CharaDirectionInType.BackLeft:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "guest98_back_walk";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (0);
            break;
        case CharaDirectionInType.BackRight:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().namePrefix = "guest98_back_walk";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (180);
            break;
        }
        _yandereMoveNum++;
    }
    /// <summary>
    /// Stops the animation and shows the still frame for YandereFinishDirection, mirrored the same
    /// way, then starts yandereBlood.
    /// </summary>
    void lastYandereMove ()
    {
        GuestMovePattern _gPattern = _gcStgSetting.InGuestMovePatterns [_listYandereHostData [0].SeatID];
        // 終了時は立ち絵に設定する
        _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISpriteAnimation> ().enabled = false;
        switch (_gPattern.YandereFinishDirection) {
        case CharaDirectionInType.FrontLeft:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest98_front_walk2";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (0);
            break;
        case CharaDirectionInType.FrontRight:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest98_front_walk2";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (180);
            break;
        case CharaDirectionInType.BackLeft:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest98_back_walk2";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (0);
            break;
        case CharaDirectionInType.BackRight:
            _objYandereChara.transform.FindChild ("ImgGuest").gameObject.GetComponent<UISprite> ().spriteName = "guest98_back_walk2";
            _objYandereChara.transform.FindChild ("ImgGuest").transform.SetLocalRotationY (180);
            break;
        }
        StartCoroutine (yandereBlood ());
    }
    IEnumerator yandereBlood ()
    {
        // After a second the lines hide and a red flash plays from the start of its alpha tween;
        // half a second later the music drops to 0.3 and the damage panel shows the target host's
        // thumbnail and name. Its button calls PausePlayEnd with Yandere.
        yield return new WaitForSeconds (1f);
        MyAudioManager.IS.Play ("SE_bossyuu");

        _yanderePanelGenObj.transform.FindChild ("Serifu").gameObject.SetActive (false);
        _yanderePanelGenObj.transform.FindChild ("Bg").gameObject.SetActive (false);

        // 血しぶきInit
        _yanderePanelGenObj.transform.FindChild ("ImgFlash").GetComponent<UISprite> ().color = new Color (1f, 0f, 0f, 1f);
        _yanderePanelGenObj.transform.FindChild ("ImgFlash").GetComponent<TweenAlpha> ().ResetToBeginning ();
        _yanderePanelGenObj.transform.FindChild ("ImgFlash").gameObject.SetActive (true);
        _yanderePanelGenObj.transform.FindChild ("ImgFlash").GetComponent<TweenAlpha> ().PlayForward ();
        _yanderePanelGenObj.SetActive (true);

        yield return new WaitForSeconds (0.5f);
        MyAudioManager.IS.SetVolume ("BGM_enemy", 0.3f);
        MyAudioManager.IS.Play ("SE_stop2");
        _yanderePanelGenObj.transform.FindChild ("ImgFlash").gameObject.SetActive (false);
        _yanderePanelGenObj.transform.FindChild ("Bg").gameObject.SetActive (true);

        // 必要なデータを参照
        _yanderePanelGenObj.transform.FindChild ("Damage/HostIcon").gameObject.GetComponent<UISprite> ().spriteName = "host_thumb_" + _listYandereHostData [0].HostID.ZeroFill();
        HostData _hostData = AppDataManager.IS.GetHostData (_listYandereHostData [0].HostID);
        _yanderePanelGenObj.transform.FindChild ("Damage/LabelWord").gameObject.GetComponent<UILabel> ().text = "由于病娇来袭，\n「" + _hostData.HostName + "」受到了损失……\n店里今天无法继续营业。 ";
        _yanderePanelGenObj.transform.FindChild ("Damage").gameObject.SetActive (true);
        _yanderePanelGenObj.transform.FindChild ("Damage/BtnTop").gameObject.GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "PausePlayEnd", MyButtonArgumentType.String, "Yandere");

        MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
    }
    //===============================================================
    // getProfitUnit（正規売上の取得）
    //===============================================================
    int getProfitUnit (int _listID)
    {
        // Returns the table's RegularPrice alone, without the host charge or markup.
        SaleData _saleData = getSaleData (_listID);

        return _saleData.RegularPrice;
    }
}
