/*
 * Ends a replay on any key press. In multiplayer it tells GameController the replay is done, sends
 * targetMessage to targetListener if one is set, then removes this component so it runs only once.
 */
using UnityEngine;

public class EndOfReplay : MonoBehaviour
{
    public GameObject targetListener;
    public string     targetMessage;

    private void Update()
    {
        if( Input.anyKey )
        {
            Skip();
        }
    }

    public void Skip()
    {
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            GameController.GetInstance().SendReplayDoneRequest();
        }

        if( targetListener)
        {
            targetListener.SendMessage(targetMessage);
        }
        Destroy(this);
    }
}
