/*
 * Main menu controller: shows the sound button's state from DontDestroy.isSoundOn, shows a banner
 * through an object named "Admob", and quits on Escape. Button clicks are routed by the clicked
 * button's object name.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public UIButton btnSound;
	void Start () {
		if(DontDestroy.isSoundOn){
            btnSound.normalSprite = "btnSoundOn";
        }else{
            btnSound.normalSprite = "btnSoundOff";
        }
        GameObject.Find ("Admob").GetComponent<Admob>().showBanner (true);
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
	
	public void OnMenuClick(){
		// A name matching no case does nothing.
		switch(UIButton.current.name){
			case "btnPlay":
				Application.LoadLevel ("Play");
			break;
			case "btnMoreGame":
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=LANLATEC+Studio");
			break;
			case "btnSound":
	            // The flag and the listener volume change together, so the shared flag matches
	            // what is heard.
	            if (DontDestroy.isSoundOn)
	            {
	                DontDestroy.isSoundOn = false;
	                AudioListener.volume = 0;
	                UIButton.current.normalSprite = "btnSoundOff";
	            }
	            else
	            {
	                DontDestroy.isSoundOn = true;
	                AudioListener.volume = 1;
	                UIButton.current.normalSprite = "btnSoundOn";
	            }
			break;
			case "btnShop" :
				Application.LoadLevel("Shop");
			break;
			case "btnRate" :
				Application.OpenURL("market://details?id=com.prilavik.superheroesjump");
			break;
			case "btnRank" :
				Application.LoadLevel("Rank");
			break;
		}
	}
}
