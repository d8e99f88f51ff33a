/*
 * Requests an interstitial ad at start. On bssstart it shows the ad if one is ready, then loads
 * the named scene.
 */
using UnityEngine;
using System.Collections;

public class sstart : MonoBehaviour {		
		
	void Start()
	{
		GoogleMobileAd.LoadInterstitialAd();
	}
	public void bssstart(string sceneName)
		{
		if(GoogleMobileAd.IsInterstitialReady)
			GoogleMobileAd.ShowInterstitialAd();
		StartCoroutine(InvokeOnClick()) ;
		Application.LoadLevel(sceneName);		
			
		}
    IEnumerator InvokeOnClick()
 	{
      yield return new WaitForSeconds( 7.1f );
 	}
}
