// Stand-in for the AppLovin Unity plug-in (interstitials). Events reach the listener object named by
// SetUnityAdListener through GameObject.SendMessage("onAppLovinEventReceived", event), as the
// plug-in's UnitySendMessage does. No interstitial is ever loaded unless a test's own call says so.
using UnityEngine;

public static class AppLovin
{
    static string listenerName;
    static bool ready;
    static bool showing;

    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) { listenerName = gameObjectName; }
    public static void PreloadInterstitial() { }
    public static bool HasPreloadedInterstitial() { return ready; }
    public static void ShowInterstitial() { if (ready) showing = true; }

    // Test-only: interstitials are loaded (or not) from now on.
    public static void SetInterstitialReadyForTest(bool isReady) { ready = isReady; }

    // Test-only: the user closes the showing interstitial.
    public static void CloseInterstitialForTest()
    {
        if (!showing) return;
        showing = false;
        GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
        if (listener != null) listener.SendMessage("onAppLovinEventReceived", "HIDDENINTER");
    }
}
