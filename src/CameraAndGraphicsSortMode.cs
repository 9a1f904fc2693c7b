/*
 * Makes the main camera sort transparent sprites by their Y position from the first frame.
 */
using UnityEngine;

public class CameraAndGraphicsSortMode : MonoBehaviour
{
    public Camera mainCamera;

    void Start()
    {
        mainCamera.transparencySortMode = TransparencySortMode.CustomAxis;
        mainCamera.transparencySortAxis = new Vector3(0.0f, 1.0f, 0.0f);
    }
}
