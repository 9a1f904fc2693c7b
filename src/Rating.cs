using System;

/// <summary>
/// One finished work shift as the result screen shows it; WorkResultManager.OldRatings keeps them
/// and SaveData.ratings saves them.
/// </summary>
[Serializable]
public class Rating
{
    public string PlaceName;
    // Average of the customers' 1-5 ratings, 0 when nobody was rated.
    public float Stars;
    public int CustomersServed;
    public int MoneyEarned;
}
