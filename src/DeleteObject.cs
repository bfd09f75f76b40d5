/*
 * Destroys its object once it is below the camera parent's height plus yMinPos, checked every
 * frame.
 */
using UnityEngine;

public class DeleteObject : MonoBehaviour {
	public float yMinPos;
	private Transform parentCamera;
	
	void Start () {
		parentCamera = Camera.main.transform.parent;
	}
	
	void Update () {
		if (transform.position.y < parentCamera.position.y + yMinPos) {
			Debug.Log("destroy " + transform.name);
			Destroy(gameObject);
		}
	}
}
