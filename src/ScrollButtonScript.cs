/*
 * Sets the x scale to screen aspect times 16/9, which is 1 at 9:16.
 */
using UnityEngine;

public class ScrollButtonScript : MonoBehaviour {

	void Start () {
		float scale = Screen.width / (float)Screen.height * 16 / 9;
		transform.localScale = new Vector3(scale, 1, 1);
	}
}
