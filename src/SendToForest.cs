using UnityEngine;

/// <summary>
/// Entering the forest (dungeon): the player walks into this trigger, or a destination's
/// onReachingDestination calls Send. Switches the music to the dungeon clip, allows attacking and
/// tells the HUD (AttackPanelManager) to show the attack prompt.
/// </summary>
public class SendToForest : MonoBehaviour
{
    public delegate void OnAttackEnabled(bool canAttack);
    public static event OnAttackEnabled onAttackEnabled;

    public void Send()
    {
        BackgroundMusic backgroundMusic = FindObjectOfType<BackgroundMusic>();
        if (backgroundMusic != null) backgroundMusic.ChangeAudio("dungeon");
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController != null) playerController.UnBlockAttack();
        onAttackEnabled?.Invoke(true);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) Send();
    }
}
