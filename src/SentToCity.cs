using UnityEngine;

/// <summary>
/// Back from the forest (dungeon) to the city: the player walks into this trigger, or a
/// destination's onReachingDestination calls Send. Switches the music back, blocks attacking,
/// hides the attack prompt (AttackPanelManager) and counts the trip for the dungeon achievements.
/// </summary>
public class SentToCity : MonoBehaviour
{
    public delegate void OnAttackDisabled(bool canAttack);
    public static event OnAttackDisabled onAttackDisabled;

    public void Send()
    {
        BackgroundMusic backgroundMusic = FindObjectOfType<BackgroundMusic>();
        // ChangeAudio sets MusicType at once, so BlockAttack below (which reads it) sees "bg".
        if (backgroundMusic != null) backgroundMusic.ChangeAudio("bg");
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController != null && backgroundMusic != null) playerController.BlockAttack();
        onAttackDisabled?.Invoke(false);
        AchievementTracker achievementTracker = FindObjectOfType<AchievementTracker>();
        if (achievementTracker != null) achievementTracker.HandleSendToCity();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) Send();
    }
}
