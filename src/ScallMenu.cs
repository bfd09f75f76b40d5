/*
 * Sets the x scale to screen aspect times 5/3, which is 1 at 3:5.
 */
using UnityEngine;

public class ScallMenu : MonoBehaviour {

	void Start () {
		float scale = Screen.width / (float)Screen.height * 5 / 3;
        transform.localScale = new Vector3(scale, 1, 1);
		
	}

}
