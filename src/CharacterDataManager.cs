/*
 * Saves and restores one character's position and route state through its CharacterController.
 * GetCharacterData copies the fields into a serializable CharacterData. SetCharacterData writes
 * them back, picks the matching waypoint as the target and moves the AIPath agent to the saved
 * position.
 */
using Pathfinding;
using UnityEngine;

public class CharacterDataManager : MonoBehaviour
{
    /// <summary>
    /// Key sent with CharacterController's onDayLocationReached event.
    /// </summary>
    public int SaveId;

    public CharacterData GetCharacterData()
    {
        CharacterController characterController = GetComponent<CharacterController>();
        AIDestinationSetter destinationSetter = GetComponent<AIDestinationSetter>();

        return new CharacterData
        {
            X = gameObject.transform.position.x,
            Y = gameObject.transform.position.y,
            selected = characterController.GetSelected(),
            isGoingToWork = characterController.isGoingToWork,
            isAtDayLocation = characterController.isAtDayLocation,
            isAtNightLocation = characterController.isAtNightLocation,

            HasLeftDayLocation = characterController.HasLeftDayLocation

        };
    }
    public void SetCharacterData(CharacterData characterData)
    {

        CharacterController characterController = GetComponent<CharacterController>();
        AIDestinationSetter destinationSetter = GetComponent<AIDestinationSetter>();
        bool isDebug = characterController.isDebug;

        characterController.isGoingToWork = characterData.isGoingToWork;
        int selected = characterData.selected;
        characterController.SetSelected(selected);
        characterController.isAtDayLocation = characterData.isAtDayLocation;
        characterController.isAtNightLocation = characterData.isAtNightLocation;
        characterController.HasLeftDayLocation = characterData.HasLeftDayLocation;


        // A character saved while resting at either end point is put on the last index of its
        // current route. For example, going to work with five day destinations gives selected 4,
        // so the arrival branch fires again after loading.
        if (characterData.isAtDayLocation || characterData.isAtNightLocation)
        {
            selected = characterData.isGoingToWork ? characterController.multipleDayDestinations.Length - 1 : characterController.multipleNightDestinations.Length - 1;
            characterController.SetSelected(selected);
        }


        if (isDebug)
        {
            Debug.Log("Load: Is Goint to work: " + characterData.isGoingToWork.ToString());
            Debug.Log("Load: selected: " + selected.ToString());
        }
        // The saved isGoingToWork decides which array selected indexes.
        Transform targetDestination = characterData.isGoingToWork ? characterController.multipleDayDestinations[selected] : characterController.multipleNightDestinations[selected];

        if (isDebug)
        {
            Debug.Log("Load: Setting target to " + (characterData.isGoingToWork ? ("characterController.multipleDayDestinations[" + selected.ToString() + "]") : ("characterController.multipleNightDestinations[" + selected.ToString() + "]")));
        }
        destinationSetter.target = targetDestination;


        AIPath _aIPath = GetComponent<AIPath>();


        if (_aIPath.enabled)
        {
            if (_aIPath != null)
            {
                // Only X and Y are saved, so z is restored as 0; a fresh path search then starts
                // from that spot.
                _aIPath.Teleport(new Vector3(characterData.X, characterData.Y, 0));
                _aIPath.SearchPath();
            }



            // A character with no day restriction that still has no path is moved straight onto
            // its target.
            if (!characterController.AvailableOnlyOnCertainDays && !_aIPath.hasPath)
            {
                _aIPath.Teleport(targetDestination.position);
            }
        }

    }




}

[System.Serializable]
public class CharacterData
{
    public float X;
    public float Y;
    public bool isGoingToWork;
    public int selected;
    public bool isAtDayLocation;
    public bool isAtNightLocation;
    public bool HasLeftDayLocation;
}
