namespace OBDEZA.Mumbler
{
    public class PropMem : IMemento
    {
        /// <summary>
        /// Bit flags, so setting both gives PITCH | VOLUME = 3.
        /// </summary>
        private enum     EAffect
        {
            NONE   = 0     ,
            PITCH  = 1 << 0,
            VOLUME = 1 << 1,
        }

        /// <summary>
        /// Each setter marks its property, so Undo restores only what was recorded.
        /// </summary>
        public float pitch 
        { 
            get => _pitch;
            set
            {
                _pitch  = value;
                _eAffect |= EAffect.PITCH;
            }
        }

        public float volume 
        { 
            get => _volume; 
            set
            {
                _volume = value;
                _eAffect |= EAffect.VOLUME;
            }
        }

        /// <summary>
        /// use properties to set value, since you are recording the value
        /// before you modify if you use direct assignment it will just
        /// always undo to the value before call to undo
        /// </summary>
        public static PropMem Alloc(SpeakContext ctx)
        {
            var a = Mem.New<PropMem>();
            a.ctx = ctx;
            return a;
        }

        /// <summary>
        /// Only the flags are cleared. Stale values stay but are ignored.
        /// </summary>
        public void Release()
        {
            _eAffect = EAffect.NONE;
        }

        /// <summary>
        /// Example: pitch recorded as 1.0, then ctx raised to 1.5. Undo sets curModPitch back to
        /// 1.0 and leaves the volume alone.
        /// </summary>
        public void Undo()
        {
            if((_eAffect & EAffect.PITCH)  != 0)
            { ctx.curModPitch  = _pitch ; }

            if((_eAffect & EAffect.VOLUME) != 0)
            { ctx.curModVolume = _volume; }

            // Clearing the flags makes a repeated Undo do nothing.
            Release();
        }

        SpeakContext ctx;

        EAffect _eAffect;
        float _pitch;
        float _volume;
    }
}
