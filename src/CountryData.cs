/*
 * Looks up country records in an inspector-filled list by exact code match, returning the index,
 * name or continent of the first entry whose code equals the argument.
 */
using System.Collections.Generic;
using UnityEngine;
public class CountryData : MonoBehaviour
{
    public List<CountryInfo> countryInfo = new List<CountryInfo>();
    public TextAsset countryDataFile = null;

    /// <summary>
    /// Returns -1 when no entry has this code; Locate reads lng and lat from the list only when the
    /// result is 0 or more.
    /// </summary>
    public int GetCountryID(string countryCode)
    {
        for (int c = 0; c < countryInfo.Count; c++)
        {
            if (countryInfo[c].countryCode == countryCode)
                return c;
        }
        return -1;
    }
    public string GetCountryName(string countryCode)
    {
        for (int c = 0; c < countryInfo.Count; c++)
        {
            if (countryInfo[c].countryCode == countryCode)
                return countryInfo[c].countryName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns string.Empty when nothing matches, and CountryDetection.LoadData counts an empty
    /// name or continent as a failed lookup.
    /// </summary>
    public string GetContinentName(string countryCode)
    {
        for (int c = 0; c < countryInfo.Count; c++)
        {
            if (countryInfo[c].countryCode == countryCode)
                return countryInfo[c].continentName;
        }
        return string.Empty;
    }
}
