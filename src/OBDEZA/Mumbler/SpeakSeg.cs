/*
 * A pooled text, sound-name or empty segment that copies the context's current modified pitch and
 * volume when allocated, so later context changes leave existing segments unaltered.
 */
using UnityEngine;

namespace OBDEZA.Mumbler
{
    public class SpeakSeg
    {
        public enum     EType
        { 
            Text      , 
            SoundName , 
            Empty     , 
        }

        static public SpeakSeg Alloc(SpeakContext ctx, EType tp)
        {
            var a        = Mem.New<SpeakSeg>();
            a.eType      = tp;
            a.basePitch  = ctx.curModPitch ;
            a.baseVolume = ctx.curModVolume;
            return a;
        }

        public void Release()
        {
            // The fields return to their defaults after the instance is handed back. Alloc sets
            // the type, pitch and volume again but leaves text empty for the caller to fill.
            Mem.Del<SpeakSeg>(this);
            text       = string.Empty;
            basePitch  = 0;
            baseVolume = 0;
            eType      = EType.Text;
        }

        public EType  eType      ;
        public string text       ;
        public float  basePitch  ; //where the pitch started
        public float  baseVolume ;
    }
}
