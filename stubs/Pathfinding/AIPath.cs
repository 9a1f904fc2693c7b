// Stand-in for the A* Pathfinding Project's AIPath (asset not available here): moves straight toward its destination, stopping endReachedDistance short; an agent inside an area laid out as a graph of its own (AstarPath.graphs) stays in it.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float endReachedDistance = 0.2f;

        public float maxSpeed = 1f;
        public bool canMove = true;
        public Vector3 destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        public Vector3 velocity { get; private set; }
        public bool hasPath { get; private set; }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : float.PositiveInfinity; } }
        public bool reachedDestination { get { return hasPath && remainingDistance <= endReachedDistance; } }

        // Takes the destination from an AIDestinationSetter with a target; a path exists while the destination is finite.
        public void SearchPath()
        {
            var setter = GetComponent<AIDestinationSetter>();
            if (setter != null && setter.target != null) destination = OnOwnGraph(setter.target.position);
            hasPath = !float.IsInfinity(destination.x) && !float.IsInfinity(destination.y);
        }

        // A path ends at the node of the agent's own graph nearest the target: an agent in a graph's area stays in it.
        Vector3 OnOwnGraph(Vector3 target)
        {
            if (AstarPath.active != null)
                foreach (Bounds area in AstarPath.active.graphs)
                    if (area.Contains(transform.position))
                        return new Vector3(Mathf.Clamp(target.x, area.min.x, area.max.x), Mathf.Clamp(target.y, area.min.y, area.max.y), target.z);
            return target;
        }

        public void Teleport(Vector3 position, bool clearPath = true)
        {
            transform.position = position;
            velocity = Vector3.zero;
            if (clearPath) hasPath = false;
        }

        void Update()
        {
            SearchPath();
            if (!canMove || !hasPath || Time.deltaTime <= 0f) { velocity = Vector3.zero; return; }
            Vector3 before = transform.position;
            // It stops endReachedDistance short of the destination.
            float step = Mathf.Min(maxSpeed * Time.deltaTime, remainingDistance - endReachedDistance);
            transform.position = step > 0f ? Vector3.MoveTowards(before, destination, step) : before;
            velocity = (transform.position - before) / Time.deltaTime;
        }
    }
}
