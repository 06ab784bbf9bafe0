/// <summary>
/// Where the ad banner sits. Stand-in: no banner is shown, so it stays inactive unless set.
/// </summary>
public static class BannerAnchor
{
    public static bool BannerActive;
}
