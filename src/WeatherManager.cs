/*
 * Switches rain on or off at random every 80 to 149 seconds, and shows or clears mud overlays one
 * at a time afterwards. ChangeWeather picks the weather with odds that depend on whether it is
 * raining, publishes the result in the static RainOrSnow, toggles the rain object, and schedules
 * ShowMud or HideMud. Each of those changes one random overlay and reschedules itself with Invoke
 * until every overlay is shown or hidden.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    [Header("Weather Effects")]
    public ParticleSystem rainObj;
    public static bool RainOrSnow = false;

    [Header("Mud Overlay")]
    public GameObject[] mudOverlayObjects;
    bool isRaining;

    [SerializeField] float currentTimerCheck = 100; 
    // Start is called before the first frame update
    void Start()
    {
        // The int overload of Random.Range excludes its upper bound, so the wait is a whole number
        // from 80 to 149 seconds.
        currentTimerCheck = Random.Range(80, 150);
        ChangeWeather();
    }

    // Update is called once per frame
    void Update()
    {
        currentTimerCheck -= Time.deltaTime; 

        if(currentTimerCheck <= 0f)
        {
            ChangeWeather();
            currentTimerCheck = Random.Range(80, 150);
        }
    }

    void ChangeWeather()
    {
        // When dry, rain starts with a 20% chance. When raining, it continues with a 60% chance,
        // since Random.value must exceed 0.4.
        if (!isRaining)
        {
            float randPer = Random.value;
            if(randPer < 0.2f)
            {
                RainOrSnow = true;
            }
            else
            {
                RainOrSnow = false;
            }
        }
        else
        {
            RainOrSnow = (Random.value > 0.4f);
        }
        // Cancels pending mud calls from the previous weather, so ShowMud and HideMud never run at
        // the same time.
        CancelInvoke();
        if (RainOrSnow)
        {
            rainObj.gameObject.SetActive(true);
            isRaining = true;
            Invoke("ShowMud", Random.Range(2f, 4.5f));
        }
        else
        {
            rainObj.gameObject.SetActive(false);
            isRaining = false;
            Invoke("HideMud", Random.Range(2f, 4.5f));
        }
    }

    void ShowMud()
    {
        // A new delay is drawn on every call, but it is used only after an overlay has actually
        // been switched.
        float timeRandMud = Random.Range(2f, 4.5f);
        bool allMudShowing = true;
        for(int i = 0; i < mudOverlayObjects.Length; i++)
        {
            if(mudOverlayObjects[i].activeSelf == false)
            {
                allMudShowing = false;
                break;
            }
        }

        if (!allMudShowing)
        {
            // A random index that is already showing gives an immediate retry. For example, with 4
            // overlays and 3 showing, each try has a 1 in 4 chance of finding the hidden one.
            int randMud = Random.Range(0, mudOverlayObjects.Length);
            if (mudOverlayObjects[randMud].activeSelf == false)
            {
                mudOverlayObjects[randMud].SetActive(true);
                Invoke("ShowMud", timeRandMud);
            }
            else
            {
                Invoke("ShowMud", 0f);
            }
        }
        else
        {
            // Nothing is left to show. An empty mudOverlayObjects array also ends up here at once,
            // since the flag stays true.
            CancelInvoke();
        }
    }

    void HideMud()
    {
        float timeRandMud = Random.Range(2f, 4.5f);
        bool allMudHiding = true;
        for (int i = 0; i < mudOverlayObjects.Length; i++)
        {
            if (mudOverlayObjects[i].activeSelf == true)
            {
                allMudHiding = false;
                break;
            }
        }

        if (!allMudHiding)
        {
            
            // Same retry scheme as ShowMud: an index that is already hidden gives an immediate
            // retry until one showing overlay is picked.
            int randMud = Random.Range(0, mudOverlayObjects.Length);
            if (mudOverlayObjects[randMud].activeSelf == true)
            {
                mudOverlayObjects[randMud].SetActive(false);
                Invoke("HideMud", timeRandMud);
            }
            else
            {
                Invoke("HideMud", 0f);
            }
        }
        else
        {
            CancelInvoke();
        }
    }
}
