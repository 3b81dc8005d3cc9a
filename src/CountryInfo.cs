/*
 * Plain serializable record for one country: a code, a name, a continent name, a
 * longitude/latitude pair and a list of languages, filled only through its three constructors.
 */
using System.Collections.Generic;

/// <summary>
/// Holds information about a country.
/// </summary>
[System.Serializable]
public class CountryInfo
{
    public float lng;
    public float lat;

    public string countryCode = string.Empty;
    public string countryName = string.Empty;
    public string continentName = string.Empty;

    /// <summary>
    /// Starts as an empty list, so it is non-null even when a constructor receives no languages.
    /// </summary>
    public List<string> languages = new List<string>();


    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName)
    {
        countryCode = newCountryCode;
        countryName = newCountryName;
        continentName = newContinentName;
        // The short constructor has no position, so the country sits at 0,0.
        lng = 0;
        lat = 0;
    }

    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat)
    {

        countryCode = newCountryCode;
        countryName = newCountryName;
        continentName = newContinentName;

        lng = newLng;
        lat = newLat;
    }

    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat, string[] newLanguages)
    {

        countryCode = newCountryCode;
        countryName = newCountryName;
        continentName = newContinentName;

        lng = newLng;
        lat = newLat;

        // The strings are copied one by one into the list created at declaration, so later edits
        // to the caller's array don't reach it; a null array throws here.
        for (int i = 0; i < newLanguages.Length; i++)
        {
            languages.Add(newLanguages[i]);
        }
    }
}
