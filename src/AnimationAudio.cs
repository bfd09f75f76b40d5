/*
 * Plays a passed clip once at this object's current position, using Unity's temporary one-shot
 * audio source.
 */
using UnityEngine;

public class AnimationAudio : MonoBehaviour 
{
	public void PlayAudio (AudioClip clip) {

		AudioSource.PlayClipAtPoint(clip, transform.position);
	}

}
