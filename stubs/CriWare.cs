// Stand-in for the CRI ADX2 audio library (namespace CriWare). The sound banks are missing art: the
// start registers placeholder cue sheets, and each play, stop, pause and block change prints a line.
using System.Linq;
using UnityEngine;

namespace CriWare
{
    public static class CriAtomEx
    {
        public struct CueInfo
        {
            public int id;
            public string name;
        }
    }

    public class CriAtomExAcb
    {
        internal string sheet;
        internal CriAtomEx.CueInfo[] cues;
        public CriAtomEx.CueInfo[] GetCueInfoList() => cues;
    }

    public class CriAtomCueSheet
    {
        public string name;
        public CriAtomExAcb acb;
    }

    public class CriAtom : MonoBehaviour
    {
        public CriAtomCueSheet[] cueSheets = new CriAtomCueSheet[0];

        /// <summary>Stand-in only: a placeholder sheet whose cue names are their ids.</summary>
        public void AddCueSheet(string sheetName, int cueCount)
        {
            var cues = Enumerable.Range(0, cueCount).Select(i => new CriAtomEx.CueInfo { id = i, name = i.ToString() }).ToArray();
            var sheet = new CriAtomCueSheet { name = sheetName, acb = new CriAtomExAcb { sheet = sheetName, cues = cues } };
            cueSheets = cueSheets.Append(sheet).ToArray();
        }

        /// <summary>The sheet of that name; a project's bank name ending in "_" and a sheet's name gets that placeholder.</summary>
        public static CriAtomExAcb GetAcb(string cueSheetName)
        {
            var atom = FindObjectOfType<CriAtom>();
            return atom?.cueSheets.FirstOrDefault(s => s.name == cueSheetName || cueSheetName.EndsWith("_" + s.name))?.acb;
        }
    }

    public class CriAtomSource : MonoBehaviour
    {
        public string cueSheet = "";
        public string cueName = "";
        public float volume = 1f;

        string playing;

        public void Play() => Engine.Log("[sound] " + cueSheet + " " + (playing = cueName));
        public void Play(int cueId) => Engine.Log("[sound] " + cueSheet + " " + (playing = cueId.ToString()));
        public void Stop() => Engine.Log("[sound] stop " + cueSheet + " " + (playing ?? cueName));
        public void Pause(bool sw) => Engine.Log("[sound] " + (sw ? "pause " : "resume ") + cueSheet + " " + (playing ?? cueName));
    }

    public class CriAtomExPlayback
    {
        internal string sheet;
        internal int cue;
        public void SetNextBlockIndex(int index) => Engine.Log("[sound] " + sheet + " " + cue + " next block " + index);
        public void Stop() => Engine.Log("[sound] stop " + sheet + " " + cue);
    }

    public class CriAtomExPlayer
    {
        CriAtomExAcb acb;
        int cue;
        public CriAtomExPlayer() { }
        public CriAtomExPlayer(bool enableAudioSyncedTimer) { }
        public void SetCue(CriAtomExAcb acb, int id) { this.acb = acb; cue = id; }

        public CriAtomExPlayback Start()
        {
            string sheet = acb?.sheet ?? "(no sheet)";
            Engine.Log("[sound] " + sheet + " " + cue);
            return new CriAtomExPlayback { sheet = sheet, cue = cue };
        }

        /// <summary>Releases the player, which stops what it plays.</summary>
        public void Dispose() => Engine.Log("[sound] stop " + (acb?.sheet ?? "(no sheet)") + " " + cue);
    }
}
