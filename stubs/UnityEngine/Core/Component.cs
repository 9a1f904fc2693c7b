// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.CompareTag(t);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
        internal bool awoken, started;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner != null && owner.activeInHierarchy && awoken && !EngineHost.Deferring) EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, null, routine);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, null, null);
    }

    /// <summary>
    /// ScriptableObject here adds nothing to Object. It has no CreateInstance, which Unity's has,
    /// and it never gets Awake, OnEnable or OnDestroy, because the loop here calls messages only on
    /// components.
    /// </summary>
    public class ScriptableObject : Object { }
}
