/*
 * Forwards AppLovin events containing "HIDDENINTER" to AdvertisingManager as an
 * interstitial-closed notification.
 */
using UnityEngine;
using System;

public class appLovinEventHandler : MonoBehaviour {
	
	public void onAppLovinEventReceived(string ev) {
		if(ev.Contains("HIDDENINTER")) {
			Singleton<AdvertisingManager>.Instance.OnAppLovinInterstitialClosed();
		}
	}
}
