using UnityEngine;


/// <summary>
/// False while a "Player"-tagged collider is inside the trigger, true once it leaves; starts false.
/// </summary>
public class right : MonoBehaviour
{
    public bool Right;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Right = false;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Right = true;
        }
    }

}
