/*
 * Undo helpers in which recording does nothing and destruction calls Object.Destroy directly, so
 * no undo history is kept.
 */
using System;
using UnityEngine;

namespace OBDEZA
{
    public  class     MUndo
    {
        public static void RecordObject(UnityEngine.Object o, string name) { }
        public static void RecordObjects(UnityEngine.Object[] os, string name) { }
        public static void DestroyObj(UnityEngine.Object o)
        {
            UnityEngine.Object.Destroy(o);
        }
    }
}
