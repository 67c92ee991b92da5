using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Country detection in scene "work", against the GeoServer stand-in on a port of its own.</summary>
public class CountryTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts its own server and stops it
	/// in Dispose, before the base class restores stderr and deletes the database file.
	/// </summary>
	private readonly GeoServer server = new GeoServer(0, "JP", 35.68f, 139.69f);

	public CountryTests()
	{
		server.Start();
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	private void Detect()
	{
		session.Start();
		Assert.True(WaitFor(() => CountryDetection.done, 10));
	}

	[Fact]
	public void ASavedCodeIsUsedWithoutARequest()
	{
		// The saved value is the two-letter code followed directly by the name, the same form that
		// 228 expects a successful lookup to write.
		PlayerPrefs.SetString("CountryCode", "GBUnited Kingdom");
		Detect();
		Assert.Equal("GB", CountryDetection.countryCode);
		Assert.Equal("United Kingdom", CountryDetection.countryName);
		Assert.Equal("Europe", CountryDetection.continentName);
		Assert.Equal("GB", Get<RawImage>("PlayerFlag").texture.name);
		// Neither a refused connection nor an IP result was logged, which shows that no request
		// was made.
		Assert.Equal(0, Logged("Connection refused") + Logged("CountryCode from IP"));
	}

	[Fact]
	public void TheIpLookupGivesTheCountryAndSavesIt()
	{
		// This is set before Detect, so the lookup's request goes to the local server rather than
		// to the closed port.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		Detect();
		Assert.True(CountryDetection.success);
		Assert.Equal("JP", CountryDetection.countryCode);
		Assert.Equal("JP", Get<RawImage>("PlayerFlag").texture.name);
		Assert.Equal("JPJapan", PlayerPrefs.GetString("CountryCode"));
		Assert.Equal(1, Logged("CountryCode from IP: JP"));
	}

	[Fact]
	public void TheDevicePositionIsReverseGeocoded()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		Environment.SetEnvironmentVariable("BASKET_LOCATION", "35.68,139.69");
		// In de-DE, 35.68 formats as "35,68". The URL checked at 242 must still read
		// "35.68,139.69", so the coordinates may not be formatted in the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Detect();
		Assert.Equal("JP", CountryDetection.countryCode);
		Assert.Equal("Japan", CountryDetection.countryName);
		// No IP lookup is logged, so the position path alone gave the country.
		Assert.Equal(0, Logged("CountryCode from IP"));
		Assert.Equal(1, Logged("geocode/json?latlng=35.68,139.69"));
	}

	[Fact]
	public void WithNoAnswerTheLocationIsUnknown()
	{
		// The proxy stays on the closed port, so the lookup fails, the code falls back to "XX",
		// and nothing is saved.
		Detect();
		Assert.False(CountryDetection.success);
		Assert.Equal("XX", CountryDetection.countryCode);
		Assert.Equal("Unknown location", CountryDetection.countryName);
		Assert.Equal("Could not determine Location", CountryDetection.statusMessage);
		Assert.Equal("XX", Get<RawImage>("PlayerFlag").texture.name);
		Assert.False(PlayerPrefs.HasKey("CountryCode"));
	}

	[Fact]
	public void AGivenCodeUkIsLookedUpAsGb()
	{
		Detect();
		CountryDetection detection = Get<CountryDetection>("CountryDetection");
		// The first Detect loads the scene, and Locate is then run again on its component with
		// "UK". The test expects the United Kingdom entry, as for "GB".
		detection.StartCoroutine(detection.Locate("UK"));
		Assert.True(WaitFor(() => CountryDetection.done, 1));
		Assert.True(CountryDetection.success);
		Assert.Equal("United Kingdom", CountryDetection.countryName);
		Assert.Equal(55.38f, detection.lat);
	}
}
