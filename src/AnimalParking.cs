using UnityEngine;

/// <summary>
/// The parking spot. The vehicle being driven parks once when it enters; AnimalPlay rides on it.
/// </summary>
public class AnimalParking : MonoBehaviour {

	public static GameObject PlayerCar;

	void OnTriggerEnter(Collider other){
		if(other.gameObject != PlayerCar)
			return;
		Transform car = PlayerCar.transform;
		PlayerCar = null;
		for(int i = 0; i < car.childCount; i++){
			AnimalPlay play = car.GetChild(i).GetComponent<AnimalPlay>();
			if(play != null)
				play.enemyDown();
		}
	}
}
