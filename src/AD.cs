using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial video ads: each request lets one be shown.
/// </summary>
public class AD : MonoBehaviour {

	private bool requested;

	public void RequestInterstitial(){
		requested = true;
	}

	public void ShowInterstitial(){
		if(requested && Advertisement.IsReady("video")){
			Advertisement.Show("video");
			requested = false;
		}
	}
}
