/*
 * Swaps the police result frame for its revival frame, writes the player's current HaveMoney into
 * it and re-enables the buttons.
 */
using UnityEngine;

public partial class PlayScene
{
    public void PoliceMovieAdReward()
    {
        _policePanel.transform.FindChild ("MCPanel/BossyuuMC/LabelFrame").gameObject.SetActive (false);
        _policePanel.transform.FindChild ("MCPanel/BossyuuMC/LabelFrameRevival/Label/LabelHaveMoney").GetComponent<UILabel> ().text = " → " + AppDataManager.IS.User.HaveMoney.ToString ().JpDigit () + "円";
        _policePanel.transform.FindChild ("MCPanel/BossyuuMC/LabelFrameRevival").gameObject.SetActive (true);
        MyButtonManager.IS.SetUseState (true);
    }
}
