/*
 * Hosts the sport-injury walkthrough: it finds the narration player among its children, wires the
 * quit button, enters the starting state and ticks whichever state is current each frame. Each
 * step makes itself current in its own OnEnter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CKSportInjuryMgr : MonoBehaviour
{
    [SerializeField]
    private Button btnQuit;

    [FormerlySerializedAs("_ckSportAudioPlay")]
    public CKSportAudioPlay audioPlay;

    public CKSportState curState;

    private void Awake()
    {
        // Inactive children are skipped, and the result replaces any inspector value, so the audio
        // player must be active when Awake runs.
        audioPlay = GetComponentInChildren<CKSportAudioPlay>(false);
    }

    void Start()
    {
        btnQuit.onClick.AddListener(Utils.Quit);

        curState.OnEnter();
    }

    void Update()
    {
        // Ticking stops only if curState is null; a step that exits without a successor stays
        // current.
        if (curState != null)
        {
            curState.Tick();
        }
    }
}
