/*
 * On Start, pushes its type and placement into the referenced RandomTree, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TreeManager : MonoBehaviour
{
    public RandomTree randomTree;
    public TreeType treeType;
    public TreePlacement treePlacement;

    private void Start()
    {
        randomTree.ShowUpdatedTree(treeType, treePlacement);
    }
}
