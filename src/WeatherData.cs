/*
 * Fetches a weather response from url when the object starts and keeps it as a list of text
 * tokens. ConvertToCelsius turns kelvin into Celsius, for example 300 K into 26.85.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WeatherData : MonoBehaviour
{

    public string _CITY;
    public float _TEMP;
    public WeatherType _WEATHER;

    public string[] jsonwords;

    public string url = "https://api.openweathermap.org/data/2.5/weather?q=Groningen&appid=YOUR_API_KEY";

    public enum WeatherType
    {
        ClearSky,
        FewClouds,
        ScatteredClouds,
        BrokenClouds,
        ShowerRain,
        Rain,
        ThunderStorm,
        Snow,
        Mist
    }

    /// <summary>
    /// Start runs this coroutine; the fields are not filled from the response.
    /// </summary>
    IEnumerator GetTemp()
    {
        using UnityWebRequest webRequest = UnityWebRequest.Get(url);
        yield return webRequest.SendWebRequest();

        if(webRequest.error == null)
        {
            // Splitting at colons, commas and quotes breaks the JSON into loose tokens. For
            // example, {"a":1} gives "{", "a", "" and "1}".
            jsonwords = webRequest.downloadHandler.text.Split(':',',', '"');
        }
    }


    void Start()
    {
        StartCoroutine(GetTemp());
    }

    // Update is called once per frame
    void Update()
    {
        

    }
    public float ConvertToCelsius(float kelvin)
    {
        return kelvin - 273.15f;
    }
}
