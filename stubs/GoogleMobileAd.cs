// Stands in for the Google Mobile Ads plug-in: no network, an interstitial is loaded at once, and showing it prints one line.
public static class GoogleMobileAd {
    static bool interstitialLoaded;
    public static bool IsInterstitialReady => interstitialLoaded;
    /// <summary>
    /// Ready at once here; the real plug-in loads over the network.
    /// </summary>
    public static void LoadInterstitialAd() { interstitialLoaded = true; }
    public static void ShowInterstitialAd() {
        System.Console.WriteLine("[interstitial ad]");
        interstitialLoaded = false;
    }
}
