using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Picks the key icon for the current platform and updates it whenever the platform changes while
/// enabled.
/// </summary>
public class KeyTypeConverter : MonoBehaviour
{
    //this script is used to swap key sprites based on the platform
    [Header("KeyName")]
    public string KeyName; //key naming utilized in input system asset, used for respective platform branches like Touch etc.
    [Header("Key Sprites")]
    public Sprite PCKey;
    public Sprite MacKey;
    public Sprite NintendoSwitchKey;
    public Sprite XBoxKey;
    public Sprite PSKey;
    public Sprite TouchKey;
    Image image;
    SpriteRenderer spriteRenderer;

    private void PlatformDetector_onPlatformChanged()
    {
        UpdateKeySprite();
    }

    /// <summary>
    /// Subscribes on enable and unsubscribes on disable, so inactive icons take no updates but
    /// refresh as soon as they are shown again.
    /// </summary>
    private void OnEnable()
    {
        PlatformDetector.onPlatformChanged += PlatformDetector_onPlatformChanged;
        UpdateKeySprite();
    }

    private void OnDisable()
    {
        PlatformDetector.onPlatformChanged -= PlatformDetector_onPlatformChanged;
    }

    public void UpdateKeySprite()
    {
        // Looked up on every update so the same script works on a UI Image or a SpriteRenderer,
        // whichever is present.
        image = GetComponent<Image>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        switch (PlatformManager.Platform)
        {
            case PlatformManager.Platforms.Windows:// PC mouse/keys
                if (image != null) { image.sprite = PCKey; } // for sprites under UI panels
                if (spriteRenderer != null) { spriteRenderer.sprite = PCKey; } // for sprite renderers when sprites are separately instantiated game objects instead of under UI
                break;
            // Mac shares the PC key sprite; MacKey is not used by this switch.
            case PlatformManager.Platforms.Mac:// PC mouse/keys
                if (image != null) { image.sprite = PCKey; }
                if (spriteRenderer != null) { spriteRenderer.sprite = PCKey; }
                break;
            case PlatformManager.Platforms.Switch:// Nintendo Switch pro gamepad
                if (image != null) { image.sprite = NintendoSwitchKey; }
                if (spriteRenderer != null) { spriteRenderer.sprite = NintendoSwitchKey; }
                break;
            case PlatformManager.Platforms.PlayStation://PS controller
                if (image != null) { image.sprite = PSKey; }
                if (spriteRenderer != null) { spriteRenderer.sprite = PSKey; }
                break;
            case PlatformManager.Platforms.Xbox: //Xbox controller
                if (image != null) { image.sprite = XBoxKey; }
                if (spriteRenderer != null) { spriteRenderer.sprite = XBoxKey; }
                break;
            case PlatformManager.Platforms.AndroidTouch://APK/IOS - Touch capability
                if (image != null) { image.sprite = TouchKey; }
                if (spriteRenderer != null) { spriteRenderer.sprite = TouchKey; }
                break;

        }
    }

}
