/*
 * Picks a looping background clip and volume from the loaded scene name and plays it, then each
 * frame mutes or unmutes it from MainMenuNew.is_sound.
 */
using UnityEngine;

public class BackGround_SoundScript : MonoBehaviour {
	
	AudioSource mAudioSource; 

	void Start () {
		
		mAudioSource = transform.gameObject.GetComponent<AudioSource>();
		
	
		if(Application.loadedLevelName.Equals("Car-Selection"))
		{
			mAudioSource.clip = (AudioClip)Resources.Load("menu_bg_sound");
			mAudioSource.volume=0.2f;
		}
		else if(Application.loadedLevelName.Equals("GamePlay") || Application.loadedLevelName.Equals("MainMenu"))
		{
			mAudioSource.clip = (AudioClip)Resources.Load("bg-Music");
			mAudioSource.volume=0.4f;
		}
		
		// Applies to every scene; in other scenes whatever clip the AudioSource already holds is
		// looped.
		mAudioSource.loop=true;
		mAudioSource.Play();
	
	
		}
	
	void Update () {
		
		if(MainMenuNew.is_sound)
			mAudioSource.mute=false;
		else
			mAudioSource.mute=true;
	
	}
}
