/*
 * Polls its AudioSource every frame. Once playback has stopped, it removes the source from the
 * context's running list and despawns this object through the prefab pool.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtMethods;

namespace OBDEZA.Mumbler
{
    public class AutoRelease_AudioSource : MonoBehaviour
    {
        //state

        protected AudioSource _as;
        /// <summary>
        /// Must be assigned before the first Update in which the source is not playing, since
        /// Update dereferences it.
        /// </summary>
        protected SpeakContext _ctx;

        public SpeakContext ctx { get => _ctx; set => _ctx = value; }

        //monos

        void Awake()
        {
            _as = this.AssertGetComponent<AudioSource>();
        }

        void Update()
        {
            // The source must already be playing by the first Update after spawning, or it is
            // released at once.
            if (!_as.isPlaying)
            {
               _ctx.runningSources.Remove(_as);
               OBDEZA.PrefabPool.DespawnPrefab(this.gameObject, true);
            }
        }
    }
}
