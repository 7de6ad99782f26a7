/*
 * Starts playback on the acceptor's MusicControlor; acceptors without one are skipped silently.
 */
using UnityEngine;

public class Action_AudioPlay : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        MusicControlor music = acceptor.GetComponent<MusicControlor>();
        if (music != null)
        {
            music.Play();
        }
    }
}
