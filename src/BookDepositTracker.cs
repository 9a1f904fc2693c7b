/*
 * Holds only a books deposit handler reference and has no behaviour of its own.
 */
using UnityEngine;

public class BookDepositTracker : MonoBehaviour
{
    public BooksDepositHandler booksDepositHandler;
}
