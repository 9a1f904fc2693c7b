/*
 * Picks a tree sprite from a type and a placement, and does so in edit mode as well as play mode
 * because of ExecuteInEditMode. The sprite is set on Start and again whenever ShowUpdatedTree or
 * ResetToRandom changes the type. City placement also disables the sibling CraftingItem component,
 * which requires that component to be present.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomTree : MonoBehaviour
{
    public Sprite GreenTreeSprite;
    public Sprite RedTreeSprite;
    public Sprite BlueTreeSprite;

    public Sprite GreenTreeCitySprite;
    public Sprite RedTreeCitySprite;
    public Sprite BlueTreeCitySprite;

    public TreeType treeType;
    public TreePlacement treePlacement;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = GetTreeSprite();

        if (treePlacement == TreePlacement.City)
        {
            HandleMarkers();
        }
    }

    public void ShowUpdatedTree(TreeType _treeType, TreePlacement _treePlacement)
    {
        treeType = _treeType;
        treePlacement = _treePlacement;

        GetComponent<SpriteRenderer>().sprite = GetTreeSprite();
        if (treePlacement == TreePlacement.City)
        {
            HandleMarkers();
        }
    }

    /// <summary>
    /// Ruins placement selects the plain sprites and every other placement selects the city
    /// sprites; a type outside the three cases falls back to GreenTreeSprite.
    /// </summary>
    private Sprite GetTreeSprite()
    {
        if (treePlacement == TreePlacement.Ruins)
        {
            switch (treeType)
            {
                case TreeType.Green:
                    return GreenTreeSprite;

                case TreeType.Red:
                    return RedTreeSprite;

                case TreeType.Blue:
                    return BlueTreeSprite;
            }
        }
        else
        { // city
            switch (treeType)
            {
                case TreeType.Green:
                    return GreenTreeCitySprite;

                case TreeType.Red:
                    return RedTreeCitySprite;

                case TreeType.Blue:
                    return BlueTreeCitySprite;
            }
        }

        return GreenTreeSprite;
    }

    private void HandleMarkers()
    {
        GetComponent<CraftingItem>().enabled = false;
    }

    public void ResetToRandom()
    {
        // Random.Range with int bounds excludes the upper bound, so idx is 0, 1 or 2 and is cast
        // to TreeType by its underlying value. Placement is left unchanged and HandleMarkers is
        // not called.
        int idx = Random.Range(0, 3);

        treeType = (TreeType)idx;

        GetComponent<SpriteRenderer>().sprite = GetTreeSprite();
    }
}
