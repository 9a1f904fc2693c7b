/*
 * Moves the virtual camera's framing screen Y to 0.14 for farming and restores the value saved on
 * show; the flag keeps a repeated show from overwriting the saved value and makes hide do nothing
 * unless a show came first.
 */
using Cinemachine;
using UnityEngine;

public class FarmingCameraManager : MonoBehaviour
{
    public float ScreenY = 0.14f;
    private float OldScreenY;
    private bool isShowingFarmingCamera;
    public void ShowFarmingCamera()
    {
        if (!isShowingFarmingCamera)
        {
            isShowingFarmingCamera = true;

            OldScreenY = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY;
            GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY = 0.14f;
        }
    }

    public void HideFarmingCamera()
    {
        if (isShowingFarmingCamera)
        {
            isShowingFarmingCamera = false;
            GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY = OldScreenY;
        }

    }
}
