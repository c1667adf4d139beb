/*
 * Holds the serialized bubble-mode overlay and duration and the IsBubbleMode flag that guest
 * spawning, ordering and music consult while bubble mode runs.
 */
using UnityEngine;

public partial class PlayScene
{
    // バブル
    [SerializeField, EasyEditor.Inspector(group = "Bubble Content")]
    private GameObject _bubbleModeObj;
    /// <summary>
    /// Seconds that EndBubbleCutIn waits, through Invoke on scaled time, before stopBubble ends the
    /// mode.
    /// </summary>
    [SerializeField]
    private float _bubbleSeconds;
    [HideInInspector]
    public bool IsBubbleMode;
    private float _beforeOrderIntervalBase;
    private float _beforeGuestCreateIntervalMin;
    private float _beforeGuestCreateIntervalMax;
}
