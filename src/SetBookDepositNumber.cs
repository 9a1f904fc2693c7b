/*
 * Whenever enabled, sets the BooksDepositHandler's request index to Selected.
 */
using UnityEngine;

public class SetBookDepositNumber : MonoBehaviour
{
    public int Selected;
    public BooksDepositHandler booksDepositHandler;
    private void OnEnable()
    {
        booksDepositHandler.Selected = Selected;
    }
}
