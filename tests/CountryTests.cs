using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Country detection in scene "work", against the GeoServer stand-in on a port of its own.</summary>
public class CountryTests : GameTest
{
	private readonly GeoServer server = new GeoServer(0, "DE", 52.52f, 13.4f);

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
		PlayerPrefs.SetString("CountryCode", "GBUnited Kingdom");
		Detect();
		Assert.Equal("GB", CountryDetection.countryCode);
		Assert.Equal("United Kingdom", CountryDetection.countryName);
		Assert.Equal("Europe", CountryDetection.continentName);
		Assert.Equal("GB", Get<RawImage>("PlayerFlag").texture.name);
		Assert.Equal(0, Logged("Connection refused") + Logged("CountryCode from IP"));
	}

	[Fact]
	public void TheIpLookupGivesTheCountryAndSavesIt()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		Detect();
		Assert.True(CountryDetection.success);
		Assert.Equal("DE", CountryDetection.countryCode);
		Assert.Equal("DE", Get<RawImage>("PlayerFlag").texture.name);
		Assert.Equal("DEGermany", PlayerPrefs.GetString("CountryCode"));
		Assert.Equal(1, Logged("CountryCode from IP: DE"));
	}

	[Fact]
	public void TheDevicePositionIsReverseGeocoded()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		Environment.SetEnvironmentVariable("BASKET_LOCATION", "52.52,13.4");
		Detect();
		Assert.Equal("DE", CountryDetection.countryCode);
		Assert.Equal("Germany", CountryDetection.countryName);
		Assert.Equal(0, Logged("CountryCode from IP"));
		Assert.Equal(1, Logged("geocode/json?latlng=52.52,13.4"));
	}

	[Fact]
	public void WithNoAnswerTheLocationIsUnknown()
	{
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
		detection.StartCoroutine(detection.Locate("UK"));
		Assert.True(WaitFor(() => CountryDetection.done, 1));
		Assert.True(CountryDetection.success);
		Assert.Equal("United Kingdom", CountryDetection.countryName);
		Assert.Equal(55.38f, detection.lat);
	}
}
