using UnityEngine;

public class soundControll : MonoBehaviour {

	// sound on at a level's start, whatever a paused level left
	public void sound_(){
		AudioListener.pause = false;
	}

	// Pause and Resume both call this
	public void muteSound(){
		AudioListener.pause = !AudioListener.pause;
	}
}
