/*
 * Two share-button handlers: one hands off to SocialManager's default call, the other opens the
 * URL held in LINEURL; both re-enable buttons afterwards.
 */
using UnityEngine;

public partial class PlayScene
{
    //===============================================================
    // twitterMove（Twitterへ移動）
    //===============================================================
    void twitterMove ()
    {
        SocialManager.Instance.call_SNS_Default();
        MyButtonManager.IS.SetUseState (true);
    }

    //===============================================================
    // lineMove（LINEへ移動）
    //===============================================================
    void lineMove ()
    {
        Application.OpenURL (LINEURL);
        MyButtonManager.IS.SetUseState (true);
    }
}
