// Stand-in for the A* Pathfinding Project's AIDestinationSetter (asset not available here): AIPath reads its target.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }
}
