/*
 * Wraps an equality delegate and an optional hash delegate as an IEqualityComparer<T>, so custom
 * equality can be passed inline. Either delegate can be replaced later through the setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OBDEZA
{
    /// <summary>
    /// IEqualityComparer with a func to do the comparing instead of creating a whole class for it
    /// https://stackoverflow.com/a/5524595
    /// </summary>
    public class FuncEqualityComparer<T> : IEqualityComparer<T>
    {
        private Func<T, T, bool> _comparer;
        private Func<T, int>     _hash    ;

        public FuncEqualityComparer(Func<T, T, bool> comparer)
            : this(comparer, null)
        {
        }

        public FuncEqualityComparer(Func<T, T, bool> comparer, Func<T, int> hash)
        {
            _comparer = comparer;
            _hash = hash;
        }

        /// <summary>
        /// Replacing the delegates while a hash set or dictionary already holds items changes how
        /// those existing entries are matched.
        /// </summary>
        public void SetComp(Func<T, T, bool> cp) { _comparer = cp; }
        public void SetHash(Func<T, int> h) { _hash = h; }

        public bool Equals(T x, T y)
        {
            return _comparer(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Without a hash delegate the object's own GetHashCode is used, so items equal under
            // _comparer are only found in hash collections if their default hashes also match.
            if (_hash != null) return _hash(obj);
            return obj.GetHashCode();
        }
    }
}
