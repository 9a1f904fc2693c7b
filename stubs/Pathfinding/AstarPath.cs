// Stand-in for the A* Pathfinding Project's AstarPath and GraphUpdateObject (asset not available here): no nodes, only the areas of graphs of their own; updates are recorded.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool updatePhysics = true;
        public GraphUpdateObject(Bounds b) { bounds = b; }
    }
}

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public readonly List<Pathfinding.GraphUpdateObject> graphUpdates = new List<Pathfinding.GraphUpdateObject>();
    // Areas laid out as graphs of their own (a place away from the street); outside them everything is walkable.
    public readonly List<Bounds> graphs = new List<Bounds>();

    void Awake() { active = this; }
    void OnDestroy() { if (active == this) active = null; }

    public void UpdateGraphs(Pathfinding.GraphUpdateObject ob) { graphUpdates.Add(ob); }
}
