/*
 * Stops playback on the acceptor's MusicControlor; acceptors without one are left untouched.
 */
using UnityEngine;

public class Action_AudioStop : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        MusicControlor music = acceptor.GetComponent<MusicControlor>();
        if (music != null)
        {
            music.Stop();
        }
    }

}
