/*
 * Plays the acceptor's VideoControlor in full, or between begin and end when PlayPieces is set,
 * with no completion callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_VideoPlay : IResponse
{
    public bool PlayPieces;
    public float begin;
    public float end;

    public List<GameObject> sourecAction = new List<GameObject>();

    protected override void ActionImplement(GameObject acceptor)
    {
        VideoControlor video = acceptor.GetComponent< VideoControlor >();
        if (video != null)
        {
            if (!PlayPieces)
            {
                video.Play(null);
            }
            else
            {
                video.Play(begin, end , null);
            }
        }
    }
    /// <summary>
    /// Calls OnResponse on every IResponse of each object in sourecAction; the finished controller
    /// it receives is not read.
    /// </summary>
    void OnPlayFinish(VideoControlor videoControlor)
    {
        IResponse[] newResponses;
        foreach (GameObject go in sourecAction)
        {
            newResponses = go.GetComponents<IResponse>();
            foreach (IResponse newResponse in newResponses)
            {
                newResponse.OnResponse ();
            }
        }
    }
}
