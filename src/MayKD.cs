/*
 * Shows spriteKD with the chosen sprite for two seconds, then hides it; a repeated call lets the
 * earlier coroutine hide it sooner.
 */
using UnityEngine;
using System.Collections;

public class MayKD : MonoBehaviour {

	public SpriteRenderer spriteKD;
	public Sprite[] spriteArr;
	
	public void SetSpriteKD(int type){
		StartCoroutine (poolKD (type));
	}
	
	private IEnumerator poolKD(int type){
		spriteKD.gameObject.SetActive(true);
		spriteKD.sprite = spriteArr[type];
		yield return new WaitForSeconds (2);
		spriteKD.gameObject.SetActive (false);
	}
	
	public Vector3 getPosPlayer(){
		return spriteKD.transform.position;
	}
}
