using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types its Text's message out one letter at a time once enabled.
/// </summary>
public class autotype : MonoBehaviour {

	public float letterPause = 0.05f;
	private string message;
	private Text textComp;

	// Use this for initialization
	void Start () {
		textComp = GetComponent<Text>();
		message = textComp.text;
		textComp.text = "";
		StartCoroutine(TypeText());
	}

	IEnumerator TypeText () {
		foreach (char letter in message) {
			textComp.text += letter;
			yield return new WaitForSeconds (letterPause);
		}
	}
}
