/*
 * Shows or hides a list of box stock piles by how many are available, and copies their box state
 * to and from save profiles. UpdateBoxStockPileAvailability chooses which piles are active, and a
 * coroutine applies each change one frame later. GetBoxData takes a snapshot of each pile as a
 * profile. LoadFromSave restores the counts, applies availability again, then copies matching
 * profiles back onto the piles by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxStockPileCollection : MonoBehaviour
{
    public List<BoxStockPileManager> boxStockPileManagers;
    public int TotalAvailable;
    public int AlreadySubmitted;
    

    /// <summary>
    /// Only counts 0, 1, 3, 5, 9 and 12 change anything; any other TotalAvailable leaves every pile
    /// as it is. For a listed count n, the first n piles in list order are shown and the rest
    /// hidden. For example, with TotalAvailable 3 and five piles, indices 0 to 2 turn on and 3 to 4
    /// turn off.
    /// </summary>
    public void UpdateBoxStockPileAvailability()
    {
        switch (TotalAvailable)
        {
            case 0:
                foreach(BoxStockPileManager boxStockPileManager in boxStockPileManagers)
                {
                   StartCoroutine(UpdateBoxStockPileAvailabilitySlowly(boxStockPileManager, false));
                }
                break;
            case 1:
            case 3:
            case 5:
            case 9:
            case 12:
                int i = 0;
                foreach (BoxStockPileManager boxStockPileManager in boxStockPileManagers)
                {
                    if (i < TotalAvailable)
                    {
                        StartCoroutine(UpdateBoxStockPileAvailabilitySlowly(boxStockPileManager, true));
                        
                    }
                    else
                    {
                        StartCoroutine(UpdateBoxStockPileAvailabilitySlowly(boxStockPileManager, false));
                    }
                    i++;
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Waits one frame before setting the pile's active state, so the change lands on the next
    /// frame rather than during the caller's frame.
    /// </summary>
    IEnumerator UpdateBoxStockPileAvailabilitySlowly(BoxStockPileManager boxStockPileManager, bool isActive)
    {
        yield return null;
        boxStockPileManager.gameObject.SetActive(isActive);
    }

    public List<BoxStockPileManagerProfile> GetBoxData()
    {
        List<BoxStockPileManagerProfile> boxStockPileManagerProfiles = new List<BoxStockPileManagerProfile>();


        foreach(BoxStockPileManager boxStockPileManager in boxStockPileManagers)
        {
            BoxStockPileManagerProfile tempProfile = new BoxStockPileManagerProfile()
            {
                 id = boxStockPileManager.id,
                 hasBox = boxStockPileManager.hasBox,
                 boxType = boxStockPileManager.BoxType,
                 Price = boxStockPileManager.Price
            };
            boxStockPileManagerProfiles.Add(tempProfile);
        }

        return boxStockPileManagerProfiles;
    }

    /// <summary>
    /// Availability is applied before the profiles are copied, but because activation is deferred a
    /// frame, the copies land while the old active states still hold. A profile whose id matches no
    /// pile is ignored, and every pile sharing a matching id receives that profile.
    /// </summary>
    public void LoadFromSave(int totalAvailable,List<BoxStockPileManagerProfile> boxStockPileManagerProfiles,int AlreadySubmittedNum)
    {
        TotalAvailable = totalAvailable;
        this.AlreadySubmitted = AlreadySubmittedNum;
        UpdateBoxStockPileAvailability();

        foreach(BoxStockPileManagerProfile boxStockPileManagerProfile in boxStockPileManagerProfiles)
        {
            foreach(BoxStockPileManager boxStockPileManager in boxStockPileManagers)
            {
                if (boxStockPileManager.id == boxStockPileManagerProfile.id)
                {
                    boxStockPileManager.hasBox = boxStockPileManagerProfile.hasBox;
                    boxStockPileManager.BoxType = boxStockPileManagerProfile.boxType;
                    boxStockPileManager.Price = boxStockPileManagerProfile.Price;
                    boxStockPileManager.UpdateSprites();
                }
            }
        }
    }
}
