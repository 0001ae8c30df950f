// Stand-in for PlayMaker, which can't be had here: Chess only holds a state machine.
namespace HutongGames.PlayMaker
{
    public class PlayMakerFSM : UnityEngine.MonoBehaviour
    {
    }
}
