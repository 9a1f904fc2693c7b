/*
 * When a built object is destroyed, this finds its entry in the Placement's builtGameObjects by
 * instance ID. It then asks the Placement to free its grid area using the stored X, Y, Width and
 * Height, logging any exception instead of letting it propagate.
 */
using UnityEngine;

public class PlacementTableItemDestroy : MonoBehaviour
{
    public Placement placement;
    public int X;
    public int Y;

    public int Height;
    public int Width;

    public int index;

    private void OnDestroy()
    {
        int i = 0;
        try
        {
            foreach (BuiltGameObject builtGameObject in placement.builtGameObjects)
            {
                if (builtGameObject.gm.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    placement.RemoveBuildGameObjects(X, Y, Width, Height, i);
                }
                i++;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("KV Error -> " + e.Message);
        }
        
    }
}
