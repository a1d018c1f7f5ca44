using UnityEngine;

// AnimalPlay switches this on for the vehicle being driven and off once it is parked.
public class AnimalController : MonoBehaviour {
}
