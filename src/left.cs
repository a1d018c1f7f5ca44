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

    public void OnTriggerEnter(Collider _left)
    {
        if (_left.gameObject.tag == "Player")
        {
            Left = false;
        }
    }
    public void OnTriggerExit(Collider _left)
    {
        if (_left.gameObject.tag == "Player")
        {
            Left = true;
        }
    }

}
