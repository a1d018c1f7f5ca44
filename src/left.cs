using UnityEngine;

/// <summary>
/// False while a "Player"-tagged collider is inside the trigger, true once it leaves; starts false.
/// </summary>
public class left : MonoBehaviour
{
    public bool Left;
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
            Left = false;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Left = true;
        }
    }

}
