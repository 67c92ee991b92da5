/*
 * Resolves the player's country code, name, continent and flag texture, and publishes them through
 * static fields that other code can poll. Locate runs the search: it resets the statics, then
 * takes a given or saved code, otherwise tries device location plus a reverse-geocoding request,
 * and then falls back to an IP lookup. Failed searches end with the code "XX". LoadData then fills
 * the names from the sibling CountryData and shows the flag on playerFlag. The static done and
 * success flags are cleared at the start of each run and set once it finishes.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;



[RequireComponent(typeof(CountryData))]
public class CountryDetection : MonoBehaviour
{

    public string geonamesUsername = string.Empty;

    /// <summary>
    /// Filled in Awake from the same GameObject when left unassigned; RequireComponent makes sure
    /// such a component exists.
    /// </summary>
    public CountryData countryData;
    /// <summary>
    /// Only gates reading the saved code; Locate writes the PlayerPrefs entry on every success
    /// whatever this is set to.
    /// </summary>
    public bool saveCountryCode;

    public bool autoStart                           = true;

    /// <summary>
    /// Shared by all instances, so concurrent Locate runs overwrite each other's results.
    /// </summary>
    public static string countryCode                = string.Empty;
    public static string countryName                = string.Empty;
    public static string continentName              = string.Empty;

    // Flag-related stuff
    public string flagPath                          = "flags/";
    public Vector2 flagDimensions                   = new Vector2(112, 88);
    public static Texture2D flagTexture                  = null;
    public static string statusMessage             = string.Empty;

    public float lng                                = 0;
    public float lat                                = 0;
    /// <summary>
    /// False while a Locate run is in progress and true once it has finished; success tells whether
    /// a full country record was found.
    /// </summary>
    public static bool done                              = false;
    public static bool success                            = false;

    // User specified images
    public RawImage mainPlayerImg;
    public GameObject management;
    public RawImage playerFlag;

    private void Awake()
    {
        if (this.countryData == null)
        {
            this.countryData = this.gameObject.GetComponent<CountryData>();
        }

        if (this.autoStart == true)
        {
            base.StartCoroutine(this.Locate());
        }
    }

    /// <summary>
    /// Lets a UI event start a search that may use the saved code, without the caller handling the
    /// coroutine.
    /// </summary>
    public void LocateNow()
    {
        base.StartCoroutine(this.Locate(string.Empty, true));
    }

    public IEnumerator Locate()
    {
        yield return base.StartCoroutine(this.Locate(string.Empty, true));
    }

    /// <summary>
    /// With a non-empty code, GPS is skipped and IP is queried only if the code is "XX"; the saved
    /// code is ignored.
    /// </summary>
    public IEnumerator Locate(string useCountryCode)
    {
        yield return base.StartCoroutine(this.Locate(useCountryCode, false));
    }

    public IEnumerator Locate(string useCountryCode, bool loadSavedData)
    {
        Debug.Log("Locate: " + (string.IsNullOrEmpty(CountryDetection.countryCode) ? "Current Location" : CountryDetection.countryCode) + ", " + (loadSavedData ? "allowed to load saved location" : "ignoring saved data"));

        statusMessage = "Locating...";
        // With an empty argument, the code stays empty until the saved value, GPS or IP fills it.
        countryCode = useCountryCode;
        countryName = string.Empty;
        continentName = string.Empty;
        CountryDetection.flagTexture = null;
        statusMessage = string.Empty;

        done = false;
        success = false;

        if (string.IsNullOrEmpty(countryCode) == false)
        {
            if (countryCode == "UK") // ISO code is still GB
                countryCode = "GB";

            // Looking up a known code presets lng and lat from the table, so they hold a position
            // even when no network lookup runs.
            int locationID = this.countryData.GetCountryID(countryCode);

            if (locationID >= 0)
            {
                this.lng = this.countryData.countryInfo[locationID].lng;
                this.lat = this.countryData.countryInfo[locationID].lat;
            }
        }

        // The search runs unless all of these hold: saved data is allowed, a saved code loaded, a
        // code was passed, and the code is not "XX". Evaluation short-circuits, so
        // LoadSavedCountryCode, which may overwrite countryCode, runs only when loadSavedData is
        // true. With the no-argument overloads useCountryCode is empty, so the branch is always
        // entered, but a saved code still fills countryCode first and GPS and IP are then skipped.
        if (loadSavedData == false || this.LoadSavedCountryCode() == false || string.IsNullOrEmpty(useCountryCode) || CountryDetection.countryCode == "XX")
        {
            // GPS is tried only when no code came from the argument or the saved value; a GPS run
            // that gets no fix leaves the code empty.
            if (CountryDetection.countryCode == string.Empty)
            {
                yield return base.StartCoroutine(this.GetCountryCodeViaGPS());
            }

            // Both an empty code and "XX", which GPS sets when geocoding fails, lead to the IP
            // lookup.
            if (CountryDetection.countryCode == string.Empty || CountryDetection.countryCode == "XX") // not found via gps
            {
                yield return base.StartCoroutine(this.GetCountryCodeViaIP());
            }

            if (CountryDetection.countryCode == string.Empty || CountryDetection.countryCode == "XX") // not found via IP, this is really bad.
            {
                // Couldn't find it via GPS or IP.  No internet connection?
                statusMessage = "Could not determine Location";
                countryCode = "XX";
            }
        }

        // LoadData also reassigns countryCode to the same value and sets the flag, so this runs
        // even for "XX" to show the fallback flag.
        success = this.LoadData(CountryDetection.countryCode);

        if (CountryDetection.countryName == null || CountryDetection.countryCode == "XX")
        {
            CountryDetection.countryName = "Unknown location";
        }

        done = true;

        Debug.Log("CountryDetection.Locate: " + (success ? "Located!" : "Could not locate.") + " - " + CountryDetection.countryCode + ", " + CountryDetection.countryName + ", " + continentName);
        if (success == true)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!countryName:" + countryName);
            // The stored value is the code followed by the name, for example "GB" plus the country
            // name; LoadSavedCountryCode reads back only the first two characters.
            PlayerPrefs.SetString("CountryCode", CountryDetection.countryCode + countryName);
        }
    }

    /// <summary>
    /// Returns true only when saving is enabled and a key exists, and in that case it sets
    /// countryCode as a side effect.
    /// </summary>
    public bool LoadSavedCountryCode()
    {
        if (this.saveCountryCode == false)
            return false;

        if (PlayerPrefs.HasKey("CountryCode") == false)
            return false;

        // A stored value shorter than two characters would make Substring throw.
        CountryDetection.countryCode = PlayerPrefs.GetString("CountryCode", "XX").Substring(0, 2);

        return true;
    }

    // Returns true on success
    public bool LoadData(string useCountryCode)
    {
        CountryDetection.countryCode = useCountryCode;
        CountryDetection.continentName = this.countryData.GetContinentName(useCountryCode);
        CountryDetection.countryName = this.countryData.GetCountryName(useCountryCode);

        CountryDetection.flagTexture = this.LoadFlag(useCountryCode);

        // A code with no flag texture, including one not in the table, shows the "XX" flag
        // instead.
        if (CountryDetection.flagTexture == null)
            CountryDetection.flagTexture = this.LoadFlag("XX");

        this.playerFlag.texture = CountryDetection.flagTexture;

        // Success needs a table match, since lookups return string.Empty on a miss, and a code
        // other than "XX".
        if (CountryDetection.continentName != string.Empty && CountryDetection.countryName != string.Empty && CountryDetection.countryCode != string.Empty && CountryDetection.countryCode != "XX")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resources.Load returns null when no asset exists at the path, for example
    /// "200percent/flags/GB" with the default flagPath.
    /// </summary>
    private Texture2D LoadFlag(string cc)
    {
        Debug.Log("200percent/" + this.flagPath + cc);
        return Resources.Load("200percent/" + this.flagPath + cc, typeof(Texture2D)) as Texture2D;
    }

    /// <summary>
    /// Exits without touching countryCode when location services are off, time out or fail, so
    /// Locate falls through to the IP lookup.
    /// </summary>
    private IEnumerator GetCountryCodeViaGPS()
    {
        if (Input.location.isEnabledByUser == false)
        {
            yield break;
        }

        Input.location.Start();
        int maxWait = 20;

        // Polls once a second for up to 20 seconds while the service is still starting.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        if (Input.location.status == LocationServiceStatus.Initializing)
        {
            Debug.Log("LocationService timed out");
            Input.location.Stop();
            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            Debug.Log("Unable to determine device location");
            Input.location.Stop();
            yield break;
        }

        Debug.Log("Location found: " + Input.location.lastData.latitude + " " + Input.location.lastData.longitude + " " + Input.location.lastData.altitude + " " + Input.location.lastData.horizontalAccuracy + " " + Input.location.lastData.timestamp);
        this.lng = Input.location.lastData.longitude;
        this.lat = Input.location.lastData.latitude;

        Input.location.Stop();

        // A reading of exactly 0,0 counts as no fix, and the geocoding request is skipped.
        if (this.lng != 0 || this.lat != 0)
        {
            Debug.Log("lng: " + this.lng + ", lat: " + this.lat);

            // Invariant culture keeps the decimal separator a dot whatever the device locale, so
            // the coordinates parse in the query.
            string gpsURL = "http://maps.googleapis.com/maps/api/geocode/json?latlng=" + this.lat.ToString(CultureInfo.InvariantCulture) + "," + this.lng.ToString(CultureInfo.InvariantCulture) + "&sensor=false";
            Debug.Log(gpsURL);
            WWW gpswww = new WWW(gpsURL);
            float gpswwwStartTime = Time.time;

            // The loop ends when the request completes, reports an error, or has run longer than 8
            // seconds; each check waits 0.2 seconds.
            while (gpswww.isDone == false)
            {
                // Got error or timed out
                if (gpswww.error != null || Time.time - gpswwwStartTime > 8f)
                    break;

                yield return new WaitForSeconds(0.2f);
            }

            if (gpswww.error != null)
            {
                Debug.Log(gpswww.error);
            }

            // A timed-out request is not done, so it takes the else branch and sets "XX".
            if (gpswww.isDone == true && gpswww.error == null && gpswww.text != null)
            {
                Debug.Log(gpswww.text);

                var N = JSON.Parse(gpswww.text);
                // Takes the first result's address component whose first type is "country"; with
                // none, the empty name becomes "XX".
                JSONNode components = N["results"][0]["address_components"];
                string country = string.Empty;
                for (int i = 0; i < components.Count; i++)
                {
                    if (components[i]["types"][0].Value == "country")
                        country = components[i]["short_name"].Value;
                }
                // Only the first two characters are kept; an empty result from the scan becomes
                // "XX".
                if (country.Length >= 2)
                {
                    CountryDetection.countryCode = country.Substring(0, 2);
                    if (CountryDetection.countryCode == "<!")
                        Debug.Log(gpswww.text);
                }
                else
                    CountryDetection.countryCode = "XX";
            }
            else
                CountryDetection.countryCode = "XX";
        }
    }

    public IEnumerator GetCountryCodeViaIP()
    {
        // The response is read as plain text with fixed offsets rather than parsed as JSON.
        string url = "http://www.geoplugin.net/json.gp";

        WWW www = new WWW(url);
        float startTime = Time.time;

        while (www.isDone == false)
        {
            // Got error or timed out
            if (www.error != null || Time.time - startTime > 8f)
                break;

            yield return new WaitForSeconds(0.2f);
        }

        if (www.error != null)
        {
            Debug.Log(www.error);
        }

        if (www.isDone == true && www.error == null && www.text != null && www.text.IndexOf("countryCode") >= 0)
        {
            // The offset lands on the value: 11 is the length of "countryCode" and 3 skips the
            // closing quote, colon and opening quote. In text such as
            // "geoplugin_countryCode":"GB", the index points at the c, 11 further reaches the
            // closing quote, and 3 more reaches G, so the two characters read are GB.
            CountryDetection.countryCode = www.text.Substring(www.text.IndexOf("countryCode") + 11 + 3, 2);

            Debug.Log("CountryCode from IP: " + CountryDetection.countryCode);

            int locationStart;
            int locationEnd;
            string locationString;

            // longitude Find
            locationStart = www.text.IndexOf("longitude") + 9 + 3;
            locationEnd = www.text.IndexOf(',', locationStart) - 1;
            locationString = www.text.Substring(locationStart, locationEnd - locationStart);
            // Unparseable text leaves lng at 0 rather than keeping a value set earlier.
            if (float.TryParse(locationString, NumberStyles.Any, CultureInfo.InvariantCulture, out this.lng) == false)
                this.lng = 0;

            // Latitude Find
            locationStart = www.text.IndexOf("latitude") + 8 + 3;
            locationEnd = www.text.IndexOf(',', locationStart) - 1;
            locationString = www.text.Substring(locationStart, locationEnd - locationStart);
            if (float.TryParse(locationString, NumberStyles.Any, CultureInfo.InvariantCulture, out this.lat) == false)
                this.lat = 0;
        }
        else
            CountryDetection.countryCode = "XX";
    }
}

[System.Serializable] // <------ Important, must be included to be saved! (not MonoBehaviour based!)
public class CountryInfo
{
    public string countryCode = string.Empty;
    public string countryName = string.Empty;
    public string continentName = string.Empty;
    public float lng = 0;
    public float lat = 0;

    public List<string> languages = new List<string>();

    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName)
    {
        this.countryCode = newCountryCode;
        this.countryName = newCountryName;
        this.continentName = newContinentName;

        this.lng = 0;
        this.lat = 0;
    }

    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat)
    {
        this.countryCode = newCountryCode;
        this.countryName = newCountryName;
        this.continentName = newContinentName;

        this.lng = newLng;
        this.lat = newLat;
    }

    /// <summary>
    /// The language strings are copied one by one into the list created by the field initializer; a
    /// null array throws at Length.
    /// </summary>
    public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat, string[] newLanguages)
    {
        this.countryCode = newCountryCode;
        this.countryName = newCountryName;
        this.continentName = newContinentName;

        this.lng = newLng;

        this.lat = newLat;
        for (int i = 0; i < newLanguages.Length; i++)
        {
            this.languages.Add(newLanguages[i]);
        }
    }
}
