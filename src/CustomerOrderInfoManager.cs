/*
 * Shows one customer's order next to that customer. Start looks up the ordered item's sprite. A
 * per-frame coroutine then copies the customer's remaining patience into the slider and moves the
 * panel to the customer's screen position. Customer writes ItemName, Customer, CustomerOffset and
 * CurrentRating, and once that customer object is destroyed the panel destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomerOrderInfoManager : MonoBehaviour
{
    public Image OrderImage;
    public Slider slider;

    public string ItemName;

    public GameObject RatingsPanelPrefab;

    public GameObject Customer;
    public Vector3 CustomerOffset;

    public float CurrentRating;

    public GameObject Fire1Key;

    public Slider DepositSlider;

    

    // Start is called before the first frame update
    void Start()
    {
        // Matches by item name; with no match the image keeps its prefab sprite, and with
        // duplicates the last match wins.
        foreach(Item item in FindObjectOfType<ItemsCollection>().items) {

            if(item.name == ItemName)
            {
                OrderImage.sprite = item.sprite;
            }
        }

        StartCoroutine(HandleSliderValue());
    }


    /// <summary>
    /// Each run waits one frame, does its work and starts a fresh copy of itself, so it repeats
    /// once per frame.
    /// </summary>
    IEnumerator HandleSliderValue()
    {
        yield return null;
        slider.value = CurrentRating;

        if(Customer == null)
        {
            StopAllCoroutines();
            Destroy(gameObject);
            yield break;
        }

        transform.position = Camera.main.WorldToScreenPoint(Customer.transform.position+CustomerOffset);

        StartCoroutine(HandleSliderValue());
    }

    public void ShowRatings(int stars)
    {
        GameObject ratings = Instantiate(RatingsPanelPrefab);
        ratings.transform.SetParent(transform, false);


        CustomerRating customerRating = ratings.GetComponent<CustomerRating>();
        customerRating.ShowStars(stars);
    }

    public void ShowDepositButton()
    {
        Fire1Key.SetActive(true);
    }

    public void HideDepositButton()
    {
        Fire1Key.SetActive(false);
    }

    public void UpdateDepositSlider(float progress)
    {
        DepositSlider.value = progress;
    }
}
