using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PublisherEnabler : MonoBehaviour
{

    public string date;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckForDate());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Every 10 s, quits once now is a full day past date. TimeSpan.Days truncates, so being half a
    /// day past still gives 0.
    /// </summary>
    IEnumerator CheckForDate()
    {
        yield return new WaitForSeconds(10f);
        DateTime now = DateTime.Now;
        if ((DateTime.Parse(date) - now).Days < 0)
        {
            Application.Quit();
        } 
        StartCoroutine(CheckForDate());
    }
}
