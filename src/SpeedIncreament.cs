/*
 * Debug control for game speed: ticking RESET, IncreamentTime or DecreamentTime in the Inspector
 * acts once on the next frame and clears itself. Each step doubles or halves Time.timeScale, for
 * example 1 to 2 to 4, or 1 to 0.5 shown as x(0.5).
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedIncreament : MonoBehaviour
{
    public Text text;
    public bool RESET;
    public bool IncreamentTime;
    public float times =1;
    public bool DecreamentTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (RESET)
        {
            RESET = false;
            times = 1;
            text.text ="x" + times;
            Time.timeScale = times;
        }
        if (IncreamentTime)
        {
            IncreamentTime = false;
            Increament();
        }
        if (DecreamentTime)
        {
            DecreamentTime = false;
           Decreament();
        }
    }


    public void Increament() { 
        times *= 2;
        text.text = "x" + times;
                Time.timeScale = times;
    }

    public void Decreament()
    {
        times /= 2;
        text.text = "x(" + times+")";
        Time.timeScale = times;
    }
}
