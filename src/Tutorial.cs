using UnityEngine;

/// <summary>
/// tut_active stays true once the tutorial has started, so Resume can bring it back after Pause.
/// </summary>
public class Tutorial : MonoBehaviour {

	public bool tut_active;

	// Use this for initialization
	void Start () {
		tut_active = true;
	}
}
