using System.Globalization;

/// <summary>
/// The player's two-letter country code. No geo-IP service can be reached, so it comes from the machine's
/// region settings.
/// </summary>
public static class Geoip {

    public static string CountryCode {
        get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
    }
}
