using UnityEngine;
using Cinemachine;

//CMManager

public class CMManager : MonoBehaviour
{
    CinemachineVirtualCamera myCinemachine;
    PlayerController playerController;
    // Start is called before the first frame update
    void Start()
    {
        myCinemachine = GetComponent<CinemachineVirtualCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        // A follow target is searched for every frame until a PlayerController exists, for example
        // after the player spawns late.
        if(myCinemachine.m_Follow == null)
        {
            playerController = FindObjectOfType<PlayerController>();
            if (playerController != null)
            {
                myCinemachine.m_Follow = playerController.gameObject.transform;
            }
        }
    }
}
