/*
 * Slides a two-leaf door open and closed by tweening its left and right halves between
 * Inspector-set start and end local positions, and tracks progress in doorState. Either request
 * can interrupt the other mid-motion: the running tweens are killed and the halves head back from
 * where they stand. Only a finished opening is reported to the play scene, through
 * DoorOpenMessage.
 */
using UnityEngine;
using DG.Tweening;
using EasyEditor;

/// <summary>
/// 扉コンポーネント
/// </summary>
public class Door : MonoBehaviour
{

    #region パブリック・プライベートフィールド
    /// <summary>実行クラス</summary>
    [SerializeField]
    private PlayScene gcPlay;
    /// <summary>扉左トランスフォーム</summary>
    [Inspector(group = "Door Left")]
    [SerializeField]
    private Transform doorLTRS;
    /// <summary>扉左トランスフォーム開始ポジション</summary>
    [SerializeField]
    private Vector2 doorLStartPos;
    /// <summary>扉左トランスフォーム終了ポジション</summary>
    [SerializeField]
    private Vector2 doorLEndPos;

    /// <summary>扉右トランスフォーム</summary>
    [Inspector(group = "Door Right")]
    [SerializeField]
    private Transform doorRTRS;
    /// <summary>扉右トランスフォーム開始ポジション</summary>
    [SerializeField]
    private Vector2 doorRStartPos;
    /// <summary>扉右トランスフォーム終了ポジション</summary>
    [SerializeField]
    private Vector2 doorREndPos;

    /// <summary>扉の状態</summary>
    [HideInInspector]
    public doorStateType doorState;
    #endregion
    #region イベントメソッド

    void Awake()
    {
        // Both halves begin at their start positions, the same points CloseDoorExec returns them
        // to.
        this.doorLTRS.localPosition = this.doorLStartPos;
        this.doorRTRS.localPosition = this.doorRStartPos;
    }

    #endregion
    #region パブリックメソッド

    public void OpenDoorExec()
    {

        if (this.doorState == doorStateType.Close || this.doorState == doorStateType.CloseAct)
        {

            if (this.doorState == doorStateType.CloseAct)
            {
                // Killing the closing tweens also drops their endDoorClose callback, which would
                // otherwise set doorState back to Close after this opening has begun.
                this.killTween();
            }

            this.doorState = doorStateType.OpenAct;

            // The duration is measured from the left half's current position only and reused for
            // the right half, so both halves arrive together, and an interrupted close reopens
            // over just the remaining distance.
            float durationTotal = AppManager.IS.CalcGuestMoveSpeed((Vector2)this.doorLTRS.localPosition, this.doorLEndPos, 5f);

            this.doorLTRS.DOLocalMove(this.doorLEndPos, durationTotal)
                       .SetEase(Ease.Linear);

            // Only the right half carries the completion callback; with equal durations it marks
            // the end of the whole motion.
            this.doorRTRS.DOLocalMove(this.doorREndPos, durationTotal)
                        .SetEase(Ease.Linear)
                        .OnComplete(this.endDoorOpen);

        }

    }

    private void endDoorOpen()
    {

        this.doorState = doorStateType.Open;
        this.gcPlay.DoorOpenMessage();
    }

    public void CloseDoorExec()
    {

        if (this.doorState == doorStateType.Open || this.doorState == doorStateType.OpenAct)
        {

            if (this.doorState == doorStateType.OpenAct)
            {
                this.killTween();
            }

            this.doorState = doorStateType.CloseAct;

            float durationTotal = AppManager.IS.CalcGuestMoveSpeed((Vector2)this.doorLTRS.localPosition, this.doorLStartPos, 5f);

            this.doorLTRS.DOLocalMove(this.doorLStartPos, durationTotal)
                       .SetEase(Ease.Linear);

            this.doorRTRS.DOLocalMove(this.doorRStartPos, durationTotal)
                        .SetEase(Ease.Linear)
                        .OnComplete(this.endDoorClose);
        }

    }

    private void killTween()
    {
        DOTween.Kill(this.doorLTRS);
        DOTween.Kill(this.doorRTRS);
    }

    private void endDoorClose()
    {

        // Closing finishes without notifying the play scene, unlike endDoorOpen.
        this.doorState = doorStateType.Close;
    }
    #endregion

}
