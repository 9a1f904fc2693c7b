using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide list of quest objects, quest markers, quest arrows and dumpsters whose state is
/// saved and loaded by position (SaveHandler, LoadGame).
/// </summary>
public class QuestTracker : MonoBehaviour
{
    public List<GameObject> GameObjects = new List<GameObject>();
    public List<MarkerHandler> markerHandlers = new List<MarkerHandler>();
    public List<TargetObjects> arrowTargets = new List<TargetObjects>();
    public List<DumpsterTracker> dumpsterTrackers = new List<DumpsterTracker>();
}
