/*
 * Moves the object each frame toward (2, camera y + 3.5) at 15 units per second.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	void Update () {
		float step = 15 * Time.deltaTime;
		
	transform.position = Vector3.MoveTowards (transform.position, new Vector3 (2, Camera.main.transform.position.y + 3.5f, 0), step);
	}
}
