/*
 * Drives a guest inside the shop: it walks from StartEndPos along the points of MovePattern to its
 * seat, sits and registers with the play scene, then walks the same points in reverse to
 * LeaveWaitPos. There it waits for the play scene to open the door, walks out to StartEndPos, asks
 * for the door to close and destroys itself. The flags isSeating, isLeave, isLeaveDoorWait and
 * isBroadcast record how far the guest has got, and they gate the trigger handlers and the public
 * entry points so each step runs once and in order. A guest marked IsYandere is stopped at the
 * seating trigger and handed to the play scene.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

/// <summary>
/// 客IN用機能コンポーネント
/// </summary>
public class GuestIn : MonoBehaviour
{

    #region パブリック・プライベートフィールド
    /// <summary>席ステータスリストインデックス番号</summary>
    [HideInInspector]
    public int SSListID;
    /// <summary>客ID</summary>
    [HideInInspector]
    public int GuestID;
    /// <summary>開始終了ポジション</summary>
    [HideInInspector]
    public Vector2 StartEndPos;
    /// <summary>退店待ちポジション</summary>
    [HideInInspector]
    public Vector2 LeaveWaitPos;
    /// <summary>移動パターン</summary>
    [HideInInspector]
    public GuestMovePattern MovePattern;
    /// <summary>開始待ち時間</summary>
    [HideInInspector]
    public float WaitTime;

    /// <summary>実行クラス</summary>
    [HideInInspector]
    public PlayScene gcPlay;
    /// <summary>病み状態</summary>
    [HideInInspector]
    public bool IsYandere;

    /// <summary>深度調整コンポーネント</summary>
    [SerializeField]
    private DepthAdjustParrent depthAdjustParrent;

    /// <summary>キャラオブジェクト</summary>
    [SerializeField]
    private GameObject charaObj;
    /// <summary>キャラトランスフォーム</summary>
    private Transform charaTRS;
    /// <summary>キャラスプライト</summary>
    private UISprite charaUIS;
    /// <summary>キャラアニメーション</summary>
    private UISpriteAnimation charaSPA;

    /// <summary>着席判定</summary>
    private bool isSeating;
    /// <summary>退出判定</summary>
    private bool isLeave;
    /// <summary>ドアオープンウェイト</summary>
    private bool isLeaveDoorWait;
    /// <summary>侵入判定</summary>
    private bool isInCheck;
    /// <summary>離脱判定</summary>
    private bool isOutCheck;

    /// <summary>座る前移動カウント</summary>
    private int moveComeNum;
    /// <summary>座った後移動カウント</summary>
    private int moveLeaveNum;

    /// <summary>出口放送フラグ</summary>
    private bool isBroadcast;

    /// <summary>Tipハートフラグ</summary>
    private bool isHeart;
    #endregion
    #region イベントメソッド

    /// <summary>
    /// Both branches match colliders by name, and the check flags make each branch run at most once
    /// per guest.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        // 着席ポジションに入った
        if (!this.isSeating && !this.isInCheck && collider.name == "InJudgeCorider")
        {
            this.isInCheck = true;
            this.depthAdjustParrent.enabled = true;
            // A yandere guest never gets the timer-based sitDownExec call, so stopping the tweens
            // here is how it is kept from sitting.
            if (this.IsYandere)
            {
                this.transform.DOKill(false); // 座りを拒否
                this.gcPlay.StartYandere(this.gameObject);
            }
        }
        // 退出判定Colliderに入った
        else if (this.isLeave && this.isBroadcast && !this.isOutCheck && collider.name == "OutJudgeCorider")
        {
            this.isOutCheck = true;
            this.depthAdjustParrent.enabled = false;
            // This fixed depth replaces the depth adjuster's value from here on; GuestOut uses the
            // same value when its guest passes the door.
            this.charaUIS.depth = -10010;
        }
    }

    void OnApplicationPause(bool isPause)
    {

        if(isPause)
        {
            this.charaSPA.enabled = false;
        }
        else
        {
            // On resume the walk animation comes back only while the guest is walking in (not yet
            // seated) or leaving; a seated guest keeps its still sitting frame.
            if(!this.isSeating || this.isLeave)
            {
                this.charaSPA.enabled = true;
            }
        }
    }

    void Awake()
    {

        // Awake reads GuestID and gcPlay, so both must already hold values when it runs. Guest 99
        // switches the BGM to BGM_special outside bubble mode, unless that track is already
        // playing.
        if (!this.gcPlay.IsBubbleMode && this.GuestID == 99 && !MyAudioManager.IS.PlayChk("BGM_special"))
        {
            MyAudioManager.IS.Stop(MyAudioType.Bgm, false);
            MyAudioManager.IS.Play("BGM_special");
        }

        this.transform.localPosition = this.StartEndPos;

        this.charaTRS = this.transform.FindChild("ImgGuest").gameObject.transform;
        this.charaUIS = this.charaTRS.GetComponent<UISprite>();
        this.charaSPA = this.charaTRS.GetComponent<UISpriteAnimation>();

        // The front walk frames face one way; later direction changes use rotation Y 180 to mirror
        // the sprite for the other side.
        string spritename = "guest" + this.GuestID.ZeroFill(2);
        this.charaUIS.spriteName = spritename + "_front_walk2";
        this.charaSPA.namePrefix = spritename + "_front_walk";

        this.charaTRS.SetLocalRotationY(0f);
    }

    private void Start()
    {
        // The character is shown only after Awake has set its position, sprite and facing.
        this.charaObj.SetActive(true);
    }
   #endregion
    #region パブリックメソッド
    /// <summary>
    /// 着席移動開始
    /// </summary>
    public void ComeMoveStart()
    {
        // Once the guest is seated, the same call starts the walk out instead.
        if (this.isSeating)
        {
            this.LeaveMoveStart();
            return;
        }
        StartCoroutine(this.ieComeMoveStart());
    }

    private IEnumerator ieComeMoveStart()
    {

        // WaitTime staggers guests; the walk starts only after it.
        yield return new WaitForSeconds(this.WaitTime);

        // Stops any tween on this transform that would otherwise fight the new path sequence.
        this.transform.DOKill(false); // キャラアニメーションをキャンセル

        Sequence _myseq = DOTween.Sequence();

        float durationTotal = 0f;

        // Segment i runs from point i-1 (or from StartEndPos when i is 0) to point i, so the path
        // has as many segments as points.
        int count = this.MovePattern.MovePathPattern.Length;

        for (int i = 0; i < count; i++)
        {

            float duration = 0f;

            if (i == 0)
            {
                duration = AppManager.IS.CalcGuestMoveSpeed(this.StartEndPos, this.MovePattern.MovePathPattern[i].PositonData, this.gcPlay.CharaMoveSpeed);
            }
            else
            {
                duration = AppManager.IS.CalcGuestMoveSpeed(this.MovePattern.MovePathPattern[i - 1].PositonData, this.MovePattern.MovePathPattern[i].PositonData, this.gcPlay.CharaMoveSpeed);
            }

            durationTotal += duration;

            // The first segment keeps the facing set in Awake; every later segment calls
            // chgComeDirection as it starts.
            if (i == 0)
            {
                // 最初のポジション設定
                _myseq.Append(this.transform.DOLocalMove(this.MovePattern.MovePathPattern[i].PositonData, duration).SetEase(Ease.Linear).SetAutoKill());
            }
            else if (i == count - 1)
            {
                // With a single-point path the i == 0 branch is taken instead, so that segment has
                // no sitDownExec callback and sitting relies on ieSitDownCall.
                _myseq.Append(this.transform.DOLocalMove(this.MovePattern.MovePathPattern[i].PositonData, duration)
                               .SetEase(Ease.Linear)
                               .OnStart(this.chgComeDirection)
                               .OnComplete(this.sitDownExec));
            }
            else
            {
                _myseq.Append(this.transform.DOLocalMove(this.MovePattern.MovePathPattern[i].PositonData, duration)
                               .SetEase(Ease.Linear)
                               .OnStart(this.chgComeDirection));
            }
        }

        // durationTotal is the sum of all segment times, e.g. segments of 1.2, 0.8 and 1.5 seconds
        // give 3.5 seconds, so the timer fires as the last segment ends.
        if (!this.IsYandere)
        {
            StartCoroutine(this.ieSitDownCall(durationTotal));
        }
    }

    private IEnumerator ieSitDownCall(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        this.sitDownExec();
    }

    /// <summary>
    /// moveComeNum counts the calls, so the first call (starting segment 1, point 0 to point 1)
    /// reads ComeDirection of point 0: each point's entry gives the facing for the walk that leaves
    /// it.
    /// </summary>
    private void chgComeDirection()
    {

        CharaDirectionInType direction = this.MovePattern.MovePathPattern[this.moveComeNum].ComeDirection;

        switch (direction)
        {
            case CharaDirectionInType.FrontLeft:

                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_front_walk";
                this.charaTRS.SetLocalRotationY(0f);
                break;
            case CharaDirectionInType.FrontRight:

                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_front_walk";
                this.charaTRS.SetLocalRotationY(180f);
                break;
            case CharaDirectionInType.BackLeft:

                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";
                this.charaTRS.SetLocalRotationY(0f);
                break;
            case CharaDirectionInType.BackRight:

                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";
                this.charaTRS.SetLocalRotationY(180f);
                break;
        }

        this.moveComeNum++;
    }

    private void sitDownExec()
    {

        // sitDownExec can be reached from the sequence's last OnComplete or from ieSitDownCall,
        // and it first stops whatever tween is still moving the guest.
        this.transform.DOKill(false);

        this.charaSPA.enabled = false;

        // The animation is stopped and the guest snapped to the seat position, so the sitting
        // frame appears exactly there.
        this.transform.localPosition = this.MovePattern.SitdownPositonData;

        this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_sit2";


        // Only FrontLeft keeps rotation 0; every other direction is mirrored.
        if( this.MovePattern.SitdownDirection == CharaDirectionInType.FrontLeft )
        {
            this.charaTRS.SetLocalRotationY(0f);
        }
        else
        {
            this.charaTRS.SetLocalRotationY(180f);
        }


        // isSeating is set before TipIconHostOn, which shows nothing until the guest is seated.
        this.isSeating = true;

        ServiceData SSData = this.gcPlay.getServiceData(this.SSListID, this.GuestID);
        SSData.SitFlg = true;

        this.TipIconHostOn();

        // The GuestSeat tutorial opens the first time a guest sits, while its tutorial state is
        // not yet set.
        if (!this.gcPlay.ChkTutorialState("GuestSeat"))
        {
            this.gcPlay.OpenTutoriai("GuestSeat");
        }
    }

    public void LeaveMoveStart()
    {

        // The guest may not leave while any entry for this seat still has a host assigned (HostID
        // other than 0); the call then returns with nothing changed.
        ServiceState SS = this.gcPlay.getServiceState(this.SSListID);
        foreach (ServiceData SS_data in SS.listSeviceData)
        {
            if (SS_data.HostID != 0)
            {
                return;
            }
        }

        SS.TapArea.SetActive(false);

        // The host icon is hidden here before isSeating is forced true below, so it is only hidden
        // for a guest that had actually sat.
        this.TipIconHostOff();

        this.transform.DOKill(false);
        // Setting isSeating and isInCheck keeps the seating trigger from firing again on the way
        // out, and isLeave enables the exit trigger.
        this.isSeating = true;
        this.isInCheck = true;
        this.isLeave = true;

        // The path must have at least one point. With 3 points moveLeaveNum becomes 1, and the
        // loop builds point 2 to 1, point 1 to 0, then point 0 to LeaveWaitPos.
        this.moveLeaveNum = this.MovePattern.MovePathPattern.Length - 1;

        this.moveLeaveNum--;
        // The still frame and facing come from the last point's ReturnDirection, since the
        // animation stays off until the first chgLeaveDirection call.
        switch (this.MovePattern.MovePathPattern[this.moveLeaveNum + 1].ReturnDirection)
        {
            case CharaDirectionInType.FrontLeft:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_walk2";

                this.charaTRS.SetLocalRotationY(0f);
                break;
            case CharaDirectionInType.FrontRight:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_walk2";

                this.charaTRS.SetLocalRotationY(180f);
                break;
            case CharaDirectionInType.BackLeft:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";

                this.charaTRS.SetLocalRotationY(0f);
                break;
            case CharaDirectionInType.BackRight:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";

                this.charaTRS.SetLocalRotationY(180f);
                break;
        }

        // The guest is snapped from the seat position back onto the last path point, where the
        // return walk starts.
        this.transform.localPosition = this.MovePattern.MovePathPattern[this.moveLeaveNum + 1].PositonData;

        Sequence _myseq = DOTween.Sequence();

        float durationTotal = 0f;
        for (int i = this.moveLeaveNum; i >= -1; i--)
        {

            float duration = 0f;

            // i == -1 is the extra final segment from point 0 to LeaveWaitPos.
            if (i == -1)
            {
                duration = AppManager.IS.CalcGuestMoveSpeed(this.MovePattern.MovePathPattern[i + 1].PositonData, this.LeaveWaitPos, this.gcPlay.CharaMoveSpeed);
                _myseq.Append(this.transform.DOLocalMove(this.LeaveWaitPos, duration)
                               .SetEase(Ease.Linear)
                               .OnStart(this.chgLeaveDirection));
            }
            else
            {
                duration = AppManager.IS.CalcGuestMoveSpeed(this.MovePattern.MovePathPattern[i + 1].PositonData, this.MovePattern.MovePathPattern[i].PositonData, this.gcPlay.CharaMoveSpeed);

                _myseq.Append(this.transform.DOLocalMove(this.MovePattern.MovePathPattern[i].PositonData, duration)
                               .SetEase(Ease.Linear)
                               .OnStart(this.chgLeaveDirection));
            }

            durationTotal += duration;
        }

        // durationTotal is the whole return walk, so the door wait begins as the guest reaches
        // LeaveWaitPos.
        this.doorOpenWaitLeave(durationTotal);
    }

    private void chgLeaveDirection()
    {
        // Each call uses moveLeaveNum and then decreases it, matching the order in which the
        // segments start; the -1 call covers the walk to LeaveWaitPos, which always faces back and
        // is mirrored.
        if (this.moveLeaveNum == -1)
        {
            this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";
            this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";
            this.charaTRS.SetLocalRotationY(180f);
        }
        else
        {

            CharaDirectionInType direction = this.MovePattern.MovePathPattern[this.moveLeaveNum].ReturnDirection;

            switch (direction)
            {
                case CharaDirectionInType.FrontLeft:
                    this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_walk2";
                    this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_front_walk";
                    this.charaTRS.SetLocalRotationY(0f);
                    break;
                case CharaDirectionInType.FrontRight:
                    this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_walk2";
                    this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_front_walk";
                    this.charaTRS.SetLocalRotationY(180f);
                    break;
                case CharaDirectionInType.BackLeft:
                    this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";
                    this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";
                    this.charaTRS.SetLocalRotationY(0f);
                    break;
                case CharaDirectionInType.BackRight:
                    this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";
                    this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";
                    this.charaTRS.SetLocalRotationY(180f);
                    break;
            }

        }

        this.charaSPA.enabled = true;

        this.moveLeaveNum--;
    }

    private void doorOpenWaitLeave(float waitTime)
    {
        StartCoroutine(this.ieDoorOpenWaitLeave(waitTime));
    }

    private IEnumerator ieDoorOpenWaitLeave(float waitTime)
    {

        // After the return walk the guest stands on a still back frame, and the play scene is
        // asked to open the door.
        yield return new WaitForSeconds(waitTime);

        ServiceData _tmpServiceData = this.gcPlay.getServiceData(this.SSListID, this.GuestID);
        Debug.Log("doorOpenWaitLeave 客ID:" + this.GuestID);
        this.isLeaveDoorWait = true;

        this.charaSPA.enabled = false;

        this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk2";

        this.gcPlay.DoorOpenLeave();

    }

    public void MoveEntranceGoalLeave()
    {

        // The walk to the exit runs only once, and only after the return walk has finished and the
        // door wait has begun.
        if (!this.isLeave || this.isBroadcast || !this.isLeaveDoorWait)
            return;

        // isBroadcast also enables the exit trigger in OnTriggerEnter.
        this.isBroadcast = true;

        float durationTotal = AppManager.IS.CalcGuestMoveSpeed((Vector2)this.transform.localPosition, this.StartEndPos, this.gcPlay.CharaMoveSpeed);

        this.charaSPA.enabled = true;

        this.transform.DOLocalMove(this.StartEndPos, durationTotal)
                    .SetEase(Ease.Linear)
                    .OnComplete(this.leaveEnd);
    }

    private void leaveEnd()
    {
        // The door is asked to close as the guest reaches StartEndPos, and then the object is
        // destroyed.
        this.transform.DOKill(false);
        this.gcPlay.DoorCloseLeave();
        Destroy(this.gameObject);
    }

    #region TipIconControl
    public void TipIconHostOn()
    {
        if (!this.isSeating)
        {
            return;
        }
        // The icon appears only while the play scene has a host selected (SelectHostID other than
        // 0) and that host is not yet seated with this guest.
        if (this.gcPlay.SelectHostID != 0 && !this.gcPlay.ChkHostSeating(this.SSListID, this.GuestID))
        {
            MyButton _myButton = this.transform.FindChild("TipIcons/ImgTipHost").gameObject.GetComponent<MyButton>();
            // The tapped icon calls HostSeating on the scene manager with the string
            // "SSListID,GuestID", for example "3,12" for seat list index 3 and guest 12.
            _myButton.SetMethod(MyButtonTargetType.SceneManager, null, "HostSeating", MyButtonArgumentType.String, this.SSListID.ToString() + "," + this.GuestID.ToString(), 0);
            this.transform.FindChild("TipIcons/ImgTipHost").gameObject.SetActive(true);
        }
    }

    public void TipIconHostOff()
    {
        if (!this.isSeating)
        {
            return;
        }
        this.transform.FindChild("TipIcons/ImgTipHost").gameObject.SetActive(false);
    }

    public void TipIconHeartOn()
    {
        if (!this.isHeart)
        {
            this.isHeart = true;
            this.transform.FindChild("TipIcons/ImgTipHeart").gameObject.SetActive(true);
        }
    }

    public void TipIconHeartOff()
    {
        // isHeart stays set after hiding, so a later TipIconHeartOn does nothing for this guest.
        if (this.isHeart)
        {
            this.transform.FindChild("TipIcons/ImgTipHeart").gameObject.SetActive(false);
        }
    }

    #endregion
    #endregion
}
