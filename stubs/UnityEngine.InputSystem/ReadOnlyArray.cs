// Stand-in for Unity Input System's UnityEngine.InputSystem.Utilities.ReadOnlyArray<T> (package not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] m_Array;
        public ReadOnlyArray(TValue[] array) { m_Array = array; }
        public int Count => m_Array == null ? 0 : m_Array.Length;
        /// <summary>
        /// On a default value this throws NullReferenceException, where the Input System throws
        /// ArgumentOutOfRangeException for a bad index.
        /// </summary>
        public TValue this[int index] => m_Array[index];
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(m_Array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
