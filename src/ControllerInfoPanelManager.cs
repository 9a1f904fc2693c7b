/*
 * Shows a panel naming which controller family was connected or disconnected, with a matching
 * picture, and slides it in or out through an Animator bool. A caller passes a lowercase key
 * ("xbox", "playstation" or "nintendo") to HandleConnected or HandleDisconnected, then calls Show
 * and later Hide; playSound plays the attached AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerInfoPanelManager : MonoBehaviour {

    public Sprite XboxController;
    public Sprite PlaystationController;
    public Sprite NintendoController;

    public Text InfoText;
    public Image ControllerImage;

    private Animator animator;
    void Start() {
        animator = GetComponent<Animator>();
    }

    public void HandleConnected(string name) {
        string controllerType = "";
        switch (name) {
            case "xbox":
                controllerType = "XBox Controller";
                ControllerImage.sprite = XboxController;
                break;
            case "playstation":
                controllerType = "PlayStation Controller";
                ControllerImage.sprite = PlaystationController;
                break;
            case "nintendo":
                controllerType = "Nintendo Switch Controller";
                ControllerImage.sprite = NintendoController;
                break;
            // Any other key keeps the previous sprite, and the text becomes " Connected" with a
            // leading space and no controller name.
            default:
                break;
        }
        InfoText.text = controllerType + " Connected";
    }

    public void HandleDisconnected(string name) {
        string controllerType = "";
        switch (name) {
            case "xbox":
                controllerType = "XBox Controller";
                ControllerImage.sprite = XboxController;
                break;
            case "playstation":
                controllerType = "PlayStation Controller";
                ControllerImage.sprite = PlaystationController;
                break;
            case "nintendo":
                controllerType = "Nintendo Switch Controller";
                ControllerImage.sprite = NintendoController;
                break;
            default:
                break;
        }
        InfoText.text = controllerType + " Disconnected";
    }

    public void Hide() {
        // Fetching the Animator again lets Hide and Show work even if they are called before Start
        // has run.
        animator = GetComponent<Animator>();
        // "show" must match a bool parameter in this object's Animator controller.
        animator.SetBool("show", false);
    }

    public void Show() {
        animator = GetComponent<Animator>();
        animator.SetBool("show", true);
    }

    public void playSound() {
        // Needs an AudioSource on the same GameObject, or the null result throws here.
        GetComponent<AudioSource>().Play();
    }

}
