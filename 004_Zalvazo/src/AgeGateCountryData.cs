/*
 * Holds the player's country, found by an IP geolocation lookup, and the minimum age the age gate
 * asks for there. One persistent instance is created on demand; the lookup runs once when it wakes
 * (and again on GetAgeFromIPGeoLocation), and CountryDataLoaded fires when it has ended, whether or
 * not it succeeded. Until then CountryCode is empty and Age is the default minimum.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

public class AgeGateCountryData : MonoSingleton<AgeGateCountryData>
{
    // The lookup answers JSON: {"country_code": "GB", "age": 13}.
    private const string c_GEOLOCATION_URL = "http://geo.example/age_gate";
    private const int c_DEFAULT_AGE = 13;

    private class GeoLocationReply
    {
        public string country_code;
        public int age;
    }

    private string m_countryCode = string.Empty;
    private int m_age = c_DEFAULT_AGE;
    private bool m_loading;

    /// <summary>
    /// Raised each time a lookup ends.
    /// </summary>
    public event Action CountryDataLoaded;

    /// <summary>
    /// Upper-case ISO country code, or empty while unknown.
    /// </summary>
    public string CountryCode
    {
        get { return m_countryCode; }
    }

    /// <summary>
    /// The minimum age a player must give at the age gate.
    /// </summary>
    public int Age
    {
        get { return m_age; }
    }

    public static void CreateIfNeeded()
    {
        if (Instance == null)
        {
            GameObject go = new GameObject("AgeGateCountryData");
            go.AddComponent<AgeGateCountryData>();
        }
    }

    /// <summary>
    /// Starts a lookup unless one is running.
    /// </summary>
    public static void GetAgeFromIPGeoLocation()
    {
        CreateIfNeeded();
        Instance.StartLookup();
    }

    protected override void SingletonAwake()
    {
        DontDestroyOnLoad(gameObject);
        StartLookup();
    }

    private void StartLookup()
    {
        if (m_loading)
        {
            return;
        }
        m_loading = true;
        StartCoroutine(LookUp());
    }

    private IEnumerator LookUp()
    {
        WWW www = new WWW(c_GEOLOCATION_URL);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                GeoLocationReply reply = JsonConvert.DeserializeObject<GeoLocationReply>(www.text);
                if (reply != null)
                {
                    if (!string.IsNullOrEmpty(reply.country_code))
                    {
                        m_countryCode = reply.country_code.ToUpper();
                    }
                    if (reply.age > 0)
                    {
                        m_age = reply.age;
                    }
                }
            }
            catch (JsonException e)
            {
                Zalvazo.Debug.LogRelease("Country lookup parse failed: {0}", e.Message);
            }
        }
        else
        {
            Zalvazo.Debug.LogRelease("Country lookup failed: {0}", www.error);
        }

        m_loading = false;
        if (CountryDataLoaded != null)
        {
            CountryDataLoaded();
        }
    }
}
