/*
 * An empty MonoBehaviour: no fields, methods or messages.
 */
using UnityEngine;

public class LionControll : MonoBehaviour {
}
