using UnityEngine;

/// <summary>
/// False while a "Player"-tagged collider is inside the trigger, true once it leaves; starts false.
/// </summary>
public class front : MonoBehaviour
{
    public bool Front;
    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Front = false;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Front = true;
        }
    }
}
