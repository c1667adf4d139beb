/*
 * Drives a guest walking past the front of the shop, from one side of a chosen OutGuestMovePattern
 * to the other, and destroys it at the far end. A guest flagged IsIn that reaches the entrance
 * trigger instead walks to a pause point, opens the door and asks the play scene to create its
 * inside counterpart, then walks to the entrance goal once the door is open. Arriving there closes
 * the door and destroys the object. A yandere guest skips the street walk and goes straight to the
 * entrance pause with forced values, and it never looks up its character sprite. AddMadamGuage
 * flies the sparkle effect to the madam gauge and raises the user's gauge value.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

/// <summary>
/// 客OUT用機能コンポーネント
/// </summary>
public class GuestOut : MonoBehaviour
{ 
    #region パブリック・プライベートフィールド
    /// <summary>エントランス一時停止ポジション</summary>
    [SerializeField]
    private Vector2 entrancePausePosition;
    /// <summary>エントランス目標ポジション</summary>
    [SerializeField]
    private Vector2 entranceGoalPosition;

    /// <summary>エフェクトオブジェクト</summary>
    private GameObject effectObj;
    /// <summary>エフェクトトランスフォーム</summary>
    private Transform effectTRS;
    /// <summary>キャラトランスフォーム</summary>
    private Transform charaTRS;
    /// <summary>キャラスプライト</summary>
    private UISprite charaUIS;
    /// <summary>キャラアニメーション</summary>
    private UISpriteAnimation charaSPA;

    /// <summary>移動終了ポジション</summary>
    private Vector2 moveEndPosition;
    /// <summary>移動までの時間</summary>
    private float moveDuration;

    /// <summary>侵入判定</summary>
    [HideInInspector]
    public bool IsIn;
    /// <summary>席ステータスリストインデックス番号</summary>
    [HideInInspector]
    public int SSListID;
    /// <summary>エントランス放送フラグ</summary>
    private bool isBroadcast;
    /// <summary>移動パターン</summary>
    [HideInInspector]
    public int MovePatternID;
    /// <summary>キャラ向き</summary>
    [HideInInspector]
    public CharaDirectionOutType CharaDirection;
    /// <summary>開始待ち時間</summary>
    [HideInInspector]
    public float WaitTime;
    /// <summary>客ID</summary>
    [HideInInspector]
    public int GuestID;

    /// <summary>実行クラス</summary>
    [HideInInspector]
    public PlayScene gcPlay;
    /// <summary>病み状態</summary>
    [HideInInspector]
    public bool IsYandere;

    /// <summary>
    /// MovePatternID indexes this array, so it must hold an entry at that index; LeftPosition and
    /// RightPosition are the two ends of a street walk.
    /// </summary>
    public OutGuestMovePattern[] OutGuestMovePatterns = new OutGuestMovePattern[0];

    /// <summary>一時停止判定</summary>
    private bool isEntrancePause;
    #endregion

    #region イベントメソッド
    void OnDestroy()
    {
        // The effect's fly-to-gauge tweens target effectTRS, so they are stopped when the guest
        // goes.
        DOTween.Kill(this.effectTRS);
    }

    void OnApplicationPause(bool isPause)
    {

        if (isPause)
        {
            // charaSPA stays null for yandere guests, because Awake returns before looking it up.
            if (this.charaSPA != null)
            {
                this.charaSPA.enabled = false;
            } 
        }
        else
        {

            if (this.charaSPA != null)
            {
                this.charaSPA.enabled = true;
            } 
        }
    }

    void Awake()
    {
        // The scene manager is looked up by tag only when no one assigned gcPlay.
        if (this.gcPlay == null)
        {
            this.gcPlay = GameObject.FindWithTag("SceneManager").gameObject.GetComponent<PlayScene>();
        }

        // Outside bubble mode, guest 99 counts a madam appearance and restarts the BGM as
        // BGM_special.
        if( !this.gcPlay.IsBubbleMode )
        {
            if (this.GuestID == 99)
            {
                this.gcPlay.IsMadamAppearCount++;

                MyAudioManager.IS.Stop(MyAudioType.Bgm, false);
                MyAudioManager.IS.Play("BGM_special");
            }
        }

        this.effectObj = this.transform.FindChild("ImgGuest/Effect").gameObject;
        this.effectTRS = this.effectObj.transform;
        // Random.Range on integers excludes its upper bound, so the effect plays at 5 to 10 frames
        // per second.
        this.effectTRS.GetComponent<UISpriteAnimation>().framesPerSecond = Random.Range(5, 11);

        // A yandere guest is fixed as guest 98 on seat index -100, marked as entering, and sent
        // straight to entrancePause. The sprite lookups below are skipped, so later code has to
        // avoid the character fields for it.
        if (this.IsYandere)
        {
            effectObj.SetActive(false);
            this.CharaDirection = CharaDirectionOutType.Right;
            this.GuestID = 98;
            this.SSListID = -100;
            this.IsIn = true;
            this.entrancePause();
            return;
        }

        this.charaTRS = this.transform.FindChild("ImgGuest").gameObject.transform;
        this.charaUIS = this.charaTRS.GetComponent<UISprite>();
        this.charaSPA = this.charaTRS.GetComponent<UISpriteAnimation>();

        switch (this.CharaDirection)
        {
            // Left starts at LeftPosition and walks to RightPosition on back frames, mirrored;
            // Right walks the opposite way on front frames, unmirrored.
            case CharaDirectionOutType.Left:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk1";

                this.charaTRS.SetLocalRotationY(180f);
                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";

                this.transform.SetLocalPosition(this.OutGuestMovePatterns[this.MovePatternID].LeftPosition.x, this.OutGuestMovePatterns[this.MovePatternID].LeftPosition.y, 0f);
                this.moveEndPosition = this.OutGuestMovePatterns[this.MovePatternID].RightPosition;
                this.moveDuration = AppManager.IS.CalcGuestMoveSpeed(this.OutGuestMovePatterns[this.MovePatternID].LeftPosition, this.OutGuestMovePatterns[this.MovePatternID].RightPosition, this.gcPlay.CharaMoveSpeed);
                break;
            case CharaDirectionOutType.Right:

                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_front_walk1";

                this.charaTRS.SetLocalRotationY(0f);
                this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_front_walk";

                this.transform.SetLocalPosition(this.OutGuestMovePatterns[this.MovePatternID].RightPosition.x, this.OutGuestMovePatterns[this.MovePatternID].RightPosition.y, 0f);
                this.moveEndPosition = this.OutGuestMovePatterns[this.MovePatternID].LeftPosition;
                this.moveDuration = AppManager.IS.CalcGuestMoveSpeed(this.OutGuestMovePatterns[this.MovePatternID].RightPosition, this.OutGuestMovePatterns[this.MovePatternID].LeftPosition, this.gcPlay.CharaMoveSpeed);
                break;
        }

        // Position, sprite and duration are all set here, and the walk itself starts after
        // WaitTime.
        StartCoroutine(this.ieMoveGuest());
    }

    private IEnumerator ieMoveGuest()
    {

        yield return new WaitForSeconds(this.WaitTime);

        // A guest that never turns in is destroyed when it reaches the far end.
        this.transform.DOLocalMove(this.moveEndPosition, this.moveDuration)
                      .SetEase(Ease.Linear)
                      .OnComplete(this.guestDestroy);
    }
    #endregion
    #region パブリックメソッド
    
    /// <summary>
    /// エントランス通過イベント
    /// </summary>
    public void TriggerDetectionEntrance()
    {
        // Once play has ended, guests no longer turn in and simply finish their street walk.
        if (this.IsIn && !this.gcPlay.IsPlayEnd)
        {
            // Killing the street tween also drops its guestDestroy callback, so the guest is not
            // destroyed on the way to the door.
            this.transform.DOKill(false); // キャラアニメーションをキャンセル

            this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk1";
            this.charaTRS.SetLocalRotationY(0f);
            this.charaSPA.namePrefix = "guest" + this.GuestID.ZeroFill(2) + "_back_walk";

            this.moveDuration = AppManager.IS.CalcGuestMoveSpeed(this.transform.localPosition, this.entrancePausePosition, this.gcPlay.CharaMoveSpeed);

            this.transform.DOLocalMove(this.entrancePausePosition, this.moveDuration)
                          .SetEase(Ease.Linear)
                          .OnComplete(this.entrancePause);
        }
    }
    /// <summary>
    /// エントランス待機
    /// </summary>
    private void entrancePause()
    {

        // Play may end during the walk to the pause point; the guest is then removed instead of
        // opening the door.
        if (this.gcPlay.IsPlayEnd)
        {
            this.guestDestroy();
            return;
        }

        this.gcPlay.DoorOpen();
        this.isEntrancePause = true;

        // The inside guest is requested with this guest's seat index and ID, which for a yandere
        // guest are -100 and 98.
        this.gcPlay.GenInGuestExec(this.SSListID, this.GuestID, IsYandere);

        // If the door is not open yet, a normal guest stands on a still back frame; otherwise it
        // moves on at once.
        if (!this.gcPlay.chkOutDoorOpen())
        {
            if (!this.IsYandere)
            {
                this.charaUIS.spriteName = "guest" + this.GuestID.ZeroFill(2) + "_back_walk4";
                this.charaSPA.enabled = false;
            }
        }
        else
        {
            this.MoveEntranceGoal();
        }

    }

    /// <summary>
    /// エントランス目標地点へ移動
    /// </summary>
    public void MoveEntranceGoal()
    {
        // The move to the goal runs only for an entering guest that is already paused at the
        // entrance, and only once.
        if (!this.IsIn || !this.isEntrancePause || this.isBroadcast)
            return;

        if (!this.IsYandere)
        {
            this.isBroadcast = true;

            // The walk animation follows whether this component itself is enabled.
            this.charaSPA.enabled = this.enabled;
            this.moveDuration = AppManager.IS.CalcGuestMoveSpeed(this.transform.localPosition, this.entranceGoalPosition, this.gcPlay.CharaMoveSpeed);
            // The walk to the goal starts after a delay of WaitTime.
            this.transform.DOLocalMove(this.entranceGoalPosition, this.moveDuration)
                         .SetEase(Ease.Linear)
                         .OnComplete(this.entranceGoal)
                         .SetDelay(this.WaitTime);
        }
        else
        {
            // A yandere guest has no character sprite to walk, so it is removed here; Unity
            // destroys objects at the end of the frame, so the GenInMoveStart call below still
            // runs.
            guestDestroy();
        }

        this.gcPlay.GenInMoveStart(this.SSListID, this.GuestID, IsYandere);

    }

    private void entranceGoal()
    {
        this.gcPlay.DoorClose();

        this.guestDestroy();
    }

    /// <summary>
    /// 扉中央の深度入れ替えイベント
    /// </summary>
    public void TriggerDetectionDepth()
    {
        if (this.IsIn)
        {
            this.gameObject.GetComponent<DepthAdjustParrent>().enabled = false;
            // The fixed depth takes over from the depth adjuster; the effect is set one higher so
            // it stays drawn over the character.
            this.charaUIS.depth = -10010;
            if (this.effectObj != null)
            {
                this.effectObj.GetComponent<UISprite>().depth = -10009;
            }
        }
    }
    /// <summary>
    /// マダムゲージを増やす
    /// </summary>
    public void AddMadamGuage()
    {
        MyAudioManager.IS.Play("SE_kira");

        Sequence _myseq = DOTween.Sequence();
        // DOMove works in world space, so the effect travels to the gauge's world position while
        // shrinking to nothing over the same 0.7 seconds.
        _myseq.Append(this.effectTRS.DOMove(this.gcPlay.MadamGuageTRS.position, 0.7f));
        _myseq.Join(this.effectTRS.DOScale(0f, 0.7f).SetEase(Ease.InSine));
        _myseq.OnComplete(this.effectDestroy);
        StartCoroutine(this.audioSESyurin());    

        // While madam mode is active the gauge value is left alone. Otherwise it is capped: for
        // example, 95 plus an AddMadamPer of 10 gives 105, which is stored as 100 and triggers
        // GenMadam.
        if (!this.gcPlay.IsMadam)
        {
            AppDataManager.IS.User.MadamPer += this.gcPlay.AddMadamPer;
            if (AppDataManager.IS.User.MadamPer >= 100f)
            {
                AppDataManager.IS.User.MadamPer = 100f;
                //マダムゲージMax呼出
                this.gcPlay.GenMadam();
            }
        }

        // The gauge display is refreshed in every case.
        this.gcPlay.SetGuage(displaySideType.Out);
    }

    private IEnumerator audioSESyurin()
    {

        yield return new WaitForSeconds(0.3f);

        MyAudioManager.IS.Play("SE_syuin");
    }

    private void effectDestroy()
    {
        // The references are cleared so TriggerDetectionDepth's null check skips the destroyed
        // effect.
        this.effectTRS = null;
        Destroy(this.effectObj);
        this.effectObj = null;
    }

    private void guestDestroy()
    {
        Destroy(this.gameObject);
    }
    #endregion
}

/// <summary>
/// Serializable so Unity can store and edit instances as fields in the Inspector; it pairs a
/// guest's facing and place with a position.
/// </summary>
[System.Serializable]
public class HeartStartPosition
{
    public CharaDirectionInType GuestDirection;
    public CharaPlacePosition GuestPlace;
    public Vector2 HPosition;
}
