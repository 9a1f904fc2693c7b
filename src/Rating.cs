/// <summary>
/// The result of one work shift (what AchievementTracker.HandleWork receives): the place,
/// customers served, the average customer rating (1 to 5 stars) and the money earned.
/// </summary>
[System.Serializable]
public class Rating
{
    public string PlaceName;
    public int CustomersServed;
    public float AverageRating;
    public int MoneyEarned;
}
