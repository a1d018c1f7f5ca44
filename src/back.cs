using UnityEngine;

/// <summary>
/// False while a "Player"-tagged collider is inside the trigger, true once it leaves; starts false.
/// </summary>
public class back : MonoBehaviour {
    public bool Back;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Back = false;
        }   
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Back = true;
        }
    }
}
