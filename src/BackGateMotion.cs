/*
 * Each frame while doorAnimation is true, eases a gate's local rotation toward -120° about X if
 * doorOpenOnStart is set, else back to identity if doorAnimationOnTrigger is set.
 */
using UnityEngine;


public class BackGateMotion : MonoBehaviour {
	
	public	bool doorAnimation;
	public	bool doorOpenOnStart;
	public	bool doorAnimationOnTrigger;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!doorAnimation) {

			return;
		}
		if (doorOpenOnStart) {
			
			open_gate();	

		} else if(doorAnimationOnTrigger) {

			close_gate();
		}

	}
	public void open_gate(){
		// A Lerp factor of deltaTime × 0.8 moves a fraction of the remaining angle each frame, so
		// the motion slows near the target.
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(-120, 0, 0), Time.deltaTime * .8f);
	}
	public void close_gate(){
		Debug.Log(""+doorAnimationOnTrigger + " doorAnimationOnTrigger");
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, Time.deltaTime * .8f);
		Debug.Log (transform.localRotation + " transform.localRotation");
	}
}
