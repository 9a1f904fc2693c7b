/*
 * Picks intonation changes for a sequence of segments. Each Calc call may add Up or Down to the
 * accumulated eFlag and reports that choice for the current index. Index 0 rolls for a starting
 * tone, and later indices may add a mid change. Reset clears the accumulation, and it must be
 * called before reuse because index 0 ORs into eFlag rather than replacing it.
 */
using System;


namespace OBDEZA.Mumbler
{
    public class IntonCtrl
    {
        /// <summary>
        /// this is for general flags
        /// </summary>
        public EIntonFlag eFlag;

        public void Calc(int idx, SpeakContext ctx, out EIntonFlag eThisFlag)
        {
            var sp = ctx.speaker;
            eThisFlag = EIntonFlag.None;
            if(idx == 0)
            {
                float rnd = UnityEngine.Random.value;
                // One roll covers both start chances. With Up at 0.2 and Down at 0.3, rnd below
                // 0.2 gives Up, 0.2 to 0.5 gives Down, and anything else gives no tone.
                if(rnd < sp.chanceStartToneUp)
                {
                    eFlag |= EIntonFlag.Up;
                    eThisFlag = EIntonFlag.Up;
                    return;
                }

                if(rnd < sp.chanceStartToneUp + sp.chanceStartToneDown)
                {
                    eFlag |= EIntonFlag.Down;
                    eThisFlag = EIntonFlag.Down;
                    return;
                }
            }
            else if(!eFlag.HasFlag(EIntonFlag.UpDown) && UnityEngine.Random.value < sp.chanceMidToneChange)
            {
                // Up is preferred, so after a starting Up the next mid change is Down.
                if(!eFlag.HasFlag(EIntonFlag.Up))
                {
                    eFlag |= EIntonFlag.Up;
                    eThisFlag = EIntonFlag.Up;
                }
                else if(!eFlag.HasFlag(EIntonFlag.Down))
                {
                    eFlag |= EIntonFlag.Down;
                    eThisFlag = EIntonFlag.Down;
                }
            }
        }

        public void Reset()
        {
            eFlag = EIntonFlag.None;
        }
    }
}
