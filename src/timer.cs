using UnityEngine;

/// <summary>
/// Counts the level's time down while AnimalPlay.GameStart holds; once it is out, AnimalPlay offers
/// more time on every frame, and its own checks keep the panel from opening twice.
/// </summary>
public class timer : MonoBehaviour {

	public static int currentLevel;
	public static float timeLeft;
	private AnimalPlay play;

	// Use this for initialization
	void Start () {
		play = GetComponent<AnimalPlay>();
	}

	// Update is called once per frame
	void Update () {
		if(!AnimalPlay.GameStart)
			return;
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0){
			timeLeft = 0;
			play.getMoreTimePanel();
		}
	}
}
