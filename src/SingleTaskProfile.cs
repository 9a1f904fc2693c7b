/*
 * Serializable state of one task by id: done, visible, tracked.
 */
using UnityEngine;
[System.Serializable]
public class SingleTaskProfile 
{
    public string id;
    public bool isDone;
    public bool isVisible;
    public bool isTracked;
}
