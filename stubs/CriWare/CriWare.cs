// Stand-in for CRIWARE ADX2 (CriWare): cue sheets read from the placeholder files in
// StreamingAssets (a cue name, its length in seconds, and "loop" for a track that loops, a line
// each, in cue-list order), players that keep what they play (Dispose stops it), playbacks that are
// Playing until stopped or their cue's length has passed, category volumes and AISAC values. A
// playback takes its player's envelope release time at its start and at each Update or UpdateAll,
// and keeps the one that it was stopped with as its fade-out. No sound is made: each start prints
// "[sound] SHEET CUE".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;

namespace CriWare
{
    public static class CriAtom
    {
        static readonly Dictionary<string, CriAtomExAcb> sheets = new Dictionary<string, CriAtomExAcb>();
        internal static Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
        /// <summary>Every playback started since the last reset, in order.</summary>
        internal static List<CriAtomExPlayback.State> started = new List<CriAtomExPlayback.State>();

        internal static double Now => Engine.frameCount * 0.02;

        internal static void Reset()
        {
            categoryVolumes = new Dictionary<string, float>();
            started = new List<CriAtomExPlayback.State>();
        }

        public static CriAtomExAcb GetAcb(string acbName)
        {
            if (sheets.TryGetValue(acbName, out CriAtomExAcb acb)) return acb;
            var cues = new List<CriAtomEx.CueInfo>();
            string path = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", acbName + ".txt");
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 2 || f[0].StartsWith("#")) continue;
                cues.Add(new CriAtomEx.CueInfo
                {
                    name = f[0], length = double.Parse(f[1], CultureInfo.InvariantCulture),
                    loop = f.Length > 2 && f[2] == "loop"
                });
            }
            return sheets[acbName] = new CriAtomExAcb(acbName, cues.ToArray());
        }

        public static void SetCategoryVolume(string name, float volume) => categoryVolumes[name] = volume;
    }

    public static class CriAtomEx
    {
        public struct CueInfo
        {
            public string name;
            internal double length;
            internal bool loop;
        }
    }

    public sealed class CriAtomExAcb
    {
        internal readonly string sheet;
        readonly CriAtomEx.CueInfo[] cues;

        internal CriAtomExAcb(string sheet, CriAtomEx.CueInfo[] cues)
        {
            this.sheet = sheet;
            this.cues = cues;
        }

        public CriAtomEx.CueInfo[] GetCueInfoList() => (CriAtomEx.CueInfo[])cues.Clone();

        internal CriAtomEx.CueInfo? Find(string name)
        {
            foreach (CriAtomEx.CueInfo c in cues)
                if (c.name == name) return c;
            return null;
        }
    }

    public struct CriAtomExPlayback
    {
        public enum Status
        {
            Prep,
            Playing,
            Removed,
        }

        internal sealed class State
        {
            public string sheet;
            public CriAtomEx.CueInfo cue;
            public double startedAt;
            public bool stopped;
            public CriAtomExPlayer player;
            public float releaseTime, fadeOut;

            public void Stop()
            {
                if (!stopped) fadeOut = releaseTime;
                stopped = true;
            }

            public bool Playing => !stopped && (cue.loop || CriAtom.Now - startedAt < cue.length);
        }

        internal State state;

        /// <summary>
        /// Unlike the real library, a playback never reports Prep in this stub: it reports Playing
        /// from the frame it starts. The real library reports Prep while its data is still being
        /// made ready.
        /// </summary>
        public Status GetStatus() => state != null && state.Playing ? Status.Playing : Status.Removed;

        public void Stop() => state?.Stop();
    }

    public sealed class CriAtomExPlayer
    {
        public enum Status
        {
            Stop,
            Prep,
            Playing,
            PlayEnd,
            Error,
        }

        CriAtomExAcb acb;
        CriAtomEx.CueInfo? cue;
        readonly List<CriAtomExPlayback.State> playbacks = new List<CriAtomExPlayback.State>();
        internal readonly Dictionary<string, float> aisac = new Dictionary<string, float>();
        internal float attackTime, releaseTime;

        public void SetCue(CriAtomExAcb acb, string name)
        {
            this.acb = acb;
            cue = acb.Find(name);
            if (cue == null) Debug.LogError("[CRIWARE] cue '" + name + "' is not in cue sheet " + acb.sheet);
        }

        public CriAtomExPlayback Start()
        {
            if (cue == null) return default;
            var s = new CriAtomExPlayback.State { sheet = acb.sheet, cue = cue.Value, startedAt = CriAtom.Now, player = this, releaseTime = releaseTime };
            playbacks.Add(s);
            CriAtom.started.Add(s);
            Console.WriteLine("[sound] " + acb.sheet + " " + cue.Value.name);
            return new CriAtomExPlayback { state = s };
        }

        public void Stop()
        {
            foreach (CriAtomExPlayback.State s in playbacks) s.Stop();
        }

        /// <summary>
        /// In this stub Dispose only stops the playbacks, so the player stays usable. The real
        /// Dispose also frees the player's native handle, and the player must not be used after
        /// that.
        /// </summary>
        public void Dispose() => Stop();

        /// <summary>
        /// Unlike the real library, a player in this stub never reports Prep or Error. The real
        /// player passes through Prep after Start.
        /// </summary>
        public Status GetStatus()
        {
            if (playbacks.Exists(p => p.Playing)) return Status.Playing;
            return playbacks.Count > 0 ? Status.PlayEnd : Status.Stop;
        }

        public void SetAisacControl(string controlName, float value) => aisac[controlName] = value;
        public void SetEnvelopeAttackTime(float ms) => attackTime = ms;
        public void SetEnvelopeReleaseTime(float ms) => releaseTime = ms;
        public void UpdateAll() => playbacks.ForEach(s => s.releaseTime = releaseTime);

        public void Update(CriAtomExPlayback playback)
        {
            if (playback.state != null) playback.state.releaseTime = releaseTime;
        }
    }
}
