using UnityEngine;

/// <summary>
/// Sits on the pause panel: while it is shown, picks which of AD1's eight store pages to offer
/// whenever AdLoaded is cleared.
/// </summary>
public class RandomAd : MonoBehaviour {

	public static bool AdLoaded;
	public static int AdNumber;

	// Update is called once per frame
	void Update () {
		if(!AdLoaded){
			AdNumber = Random.Range(0,8);
			AdLoaded = true;
		}
	}
}
