/*
 * Groups many int totals and bool flags into one class with no methods. The [System.Serializable]
 * attribute lets the whole set be saved and restored as a single object. A new instance starts
 * with every int at 0 and every bool false.
 */
using UnityEngine;
[System.Serializable]
public class AcheivementProfile
{

    public int TreesCut;
    public int Logs;
    public int Stones;
    public int CatFeeding;
    public int FishCaught;
    public int TotalMoneyEarned;
    public int BloodSucking;
    public int ChickenThrowing;
    public int TotalBoxesSubmitted;
    public int SermonsCount;
    public int SendToCity;
    public int EggCartons;
    /// <summary>
    /// Each of these flags is independent, and nothing here sets one from another.
    /// </summary>
    public bool TalkedToMayor;
    public bool TalkedToLibrarian;
    public bool TalkedToFarmer;
    public bool TalkedToWitch;
    public bool TalkedToButcher;
    /// <summary>
    /// Nothing in this class keeps TotalSeedsSown equal to the sum of the per-seed fields below, so
    /// any code that updates one must update the other.
    /// </summary>
    public int TotalSeedsSown;
    public int OnionSeeds;
    public int WheatSeeds;
    public int GrapeSeeds;
    public int CarrotSeeds;
    public int RadishSeeds;
    public int WatermelonSeeds;
    public int PumpkinSeeds;
    public int CabbageSeeds;
    /// <summary>
    /// The same applies here: the total and the per-crop fields below are separate fields.
    /// </summary>
    public int TotalCropsHarvested;
    public int Onion;
    public int Wheat;
    public int Grapes;
    public int Carrot;
    public int Radish;
    public int Watermelon;
    public int Pumpkin;
    public int Cabbage;
    public int TimesWorkedAtGarage;
    public int TimesWorkedAtCoffeeShop;
    public int TimesWorkedAtRestaurant;
    public int CustomersServed;
    public int TimesBroculaGot3StarRatingAtCoffeeShop;
    public int TimesBroculaGot3StarRatingAtGarage;
    public int TimesBroculaGot3StarRatingAtRestaurant;
    public int TimesBroculaGot5StarRatingAtCoffeeShop;
    public int TimesBroculaGot5StarRatingAtGarage;
    public int TimesBroculaGot5StarRatingAtRestaurant;
    public int TotalMoneyEarnedFromGarage;
    public int TotalMoneyEarnedFromCoffeeShop;
    public int TotalMoneyEarnedFromRestaurant;
    
}
