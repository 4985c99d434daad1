/*
 * Holds the player's country and the minimum age the age gate asks for there, meant to come from an
 * IP geolocation lookup. The code names no lookup service (neither the manifest nor any setting
 * carries one), so the lookup ends without an answer: CountryCode stays empty and Age the default
 * minimum. One persistent instance is created on demand; the lookup runs once when it wakes (and
 * again on GetAgeFromIPGeoLocation), and CountryDataLoaded fires when it has ended.
 */
using System;
using System.Collections;
using UnityEngine;

public class AgeGateCountryData : MonoSingleton<AgeGateCountryData>
{
    private const int c_DEFAULT_AGE = 13;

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
        // No lookup service is known: the lookup ends a frame later with nothing found.
        yield return null;

        m_loading = false;
        if (CountryDataLoaded != null)
        {
            CountryDataLoaded();
        }
    }
}
