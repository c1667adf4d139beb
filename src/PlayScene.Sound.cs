using UnityEngine;

public partial class PlayScene
{
}
