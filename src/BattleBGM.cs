/*
 * Starts a CRI Atom BGM cue when the scene begins, and lets other code move it to its next block
 * exactly once.
 */
using UnityEngine;

public class BattleBGM : MonoBehaviour
{



    public CriWare.CriAtomSource source_BGM;

    public CriWare.CriAtomExPlayer exPlayer
    { get; set; }
    public CriWare.CriAtomExPlayback exPlayback
    { get; set; }

    bool didChangeBGM;


    private void Start()
    {
        exPlayer = new CriWare.CriAtomExPlayer(true);
        exPlayer.SetCue(CriWare.CriAtom.GetAcb("HugeHandHero_BGM"), 1);
        exPlayback = exPlayer.Start();
    }

    void Update()
    {

    }
    public void SetBlockPlay()
    {
        // didChangeBGM makes every call after the first return without touching the playback.
        if (didChangeBGM) { return; }

        didChangeBGM = true;

        exPlayback.SetNextBlockIndex(1);
    }

    // シーンを抜ける時にBGMを止めてプレイヤーを破棄する
    private void OnDestroy()
    {
        // The player created in Start is disposed here, so exPlayback must not be used afterwards.
        exPlayer.Dispose();
    }

    
}
