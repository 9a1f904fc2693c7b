/*
 * Polls a books deposit handler every CheckTimer seconds and starts a submission when items are
 * waiting and the librarian is at its day location; separately, after a 10 second delay, shows one
 * of eight librarian tasks picked by index along with the tutorial indicator.
 */
using System.Collections;
using UnityEngine;

public class BookDepositManager : MonoBehaviour
{
    public BooksDepositHandler booksDepositHandler;

    public float CheckTimer;

    public GameObject TutorialIndicator;
    public GameObject BookDepositTutorialIndicator;

    private float CheckTimerInUpdate;

    private void Start()
    {
        CheckTimerInUpdate = CheckTimer;

    }

    private void Update()
    {
        // Countdown in seconds; when it reaches zero it is reset before the checks, so the handler
        // is asked at most once per CheckTimer interval, and a CheckTimer of 0 checks every frame.
        CheckTimerInUpdate -= Time.deltaTime;

        if (CheckTimerInUpdate <= 0)
        {
            CheckTimerInUpdate = CheckTimer;

            if (!booksDepositHandler.hasItemsToSubmit)
            {
                return;
            }

            if (booksDepositHandler.LibrarianCharacterController.isAtDayLocation)
            {
                booksDepositHandler.StartSubmission();
            }
        }

    }

    public void ShowMeetLibrarianMessage(int Selected)
    {
        StartCoroutine(ShowLibrarianMeetMessage(Selected));
    }

    public void HideTutorialIndicator()
    {
        BookDepositTutorialIndicator.SetActive(false);
    }

    /// <summary>
    /// The 10 second wait runs on this component, so deactivating its GameObject before then
    /// cancels the task. Selected 0 to 7 maps to task 041 through 048, e.g. 2 shows 043; any other
    /// value only logs an error and shows no indicator.
    /// </summary>
    private IEnumerator ShowLibrarianMeetMessage(int Selected)
    {
        yield return new WaitForSeconds(10f);

        switch (Selected)
        {
            case 0:
                FindObjectOfType<TaskManager>().ShowTask("041");
                TutorialIndicator.SetActive(true);
                break;
            case 1:
                FindObjectOfType<TaskManager>().ShowTask("042");
                TutorialIndicator.SetActive(true);
                break;
            case 2:
                FindObjectOfType<TaskManager>().ShowTask("043");
                TutorialIndicator.SetActive(true);
                break;
            case 3:
                FindObjectOfType<TaskManager>().ShowTask("044");
                TutorialIndicator.SetActive(true);
                break;
            case 4:
                FindObjectOfType<TaskManager>().ShowTask("045");
                TutorialIndicator.SetActive(true);
                break;
            case 5:
                FindObjectOfType<TaskManager>().ShowTask("046");
                TutorialIndicator.SetActive(true);
                break;
            case 6:
                FindObjectOfType<TaskManager>().ShowTask("047");
                TutorialIndicator.SetActive(true);
                break;
            case 7:
                FindObjectOfType<TaskManager>().ShowTask("048");
                TutorialIndicator.SetActive(true);
                break;
            default:
                Debug.LogError("Library Book Deposit Handler called with SELECTED:" + Selected);
                break;
        }
    }
}
