/*
 * Turns four rain effects on and off forever. At start a roll above 0.6 (about a 40% chance)
 * starts rain at once; otherwise the first rain waits ResetTimer seconds. Each rain lasts
 * ResetOfWeatherToDefaultTimer seconds, and then the dry wait starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    public float ResetTimer;
    public float ResetOfWeatherToDefaultTimer;
    public GameObject RainEffect1;
    public GameObject RainEffect2;
    public GameObject RainEffect3;
    public GameObject RainEffect4;
    // Start is called before the first frame update
    void Start()
    {
        if (Random.Range(0f, 1f) > 0.6f)
        {
            ChangeWeather();
        }
        else
        {
            StartCoroutine(ResetWeather());
        }
    }

    IEnumerator ResetWeather()
    {
        yield return new WaitForSeconds(ResetTimer);
        ChangeWeather();
    
    }

    void ChangeWeather()
    {
        RainEffect1.SetActive(true);
        RainEffect2.SetActive(true);
        RainEffect3.SetActive(true);
        RainEffect4.SetActive(true);
        // Each coroutine starts the next one, so a single chain alternates rain and dry spells.
        StartCoroutine(ResetOfWeatherToDefault());
    }

    IEnumerator ResetOfWeatherToDefault()
    {
        yield return new WaitForSeconds(ResetOfWeatherToDefaultTimer);
        RainEffect1.SetActive(false);
        RainEffect2.SetActive(false);
        RainEffect3.SetActive(false);
        RainEffect4.SetActive(false);
        // Restarting the dry wait here keeps the cycle running.
        StartCoroutine(ResetWeather());

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
