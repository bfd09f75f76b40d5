/*
 * Persistent singleton whose static obscured fields hold player data that other scripts read
 * directly. Awake keeps only the first instance across scene loads, starts cheat detection that
 * quits the app, and loads every field from ObscuredPrefs with a default for each missing key. The
 * same keys are written back on pause and on quit. It also plays the click and buy sounds.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class DontDestroy : MonoBehaviour {
	public static bool isSoundOn = true;
	
	public AudioClip _btnClick;
	public AudioClip _buy;
	
	public static ObscuredString namePlayer;
	public static ObscuredInt intCoin = 0;
    public static ObscuredFloat intBest = 0;
	public static ObscuredFloat intNowScore = 0;
	public static ObscuredInt isGetFreeCoint = 0;
	/// <summary>
	/// Index i set to 1 means rocket i+1 is owned; Background reads this when it builds its item
	/// pool.
	/// </summary>
	public static ObscuredInt[] rocketArr = new ObscuredInt[2];
	public static ObscuredInt[] characArr = new ObscuredInt[5];
	
	public static DontDestroy Instance;
	
	/// <summary>
	/// Called by the detector when tampering with an obscured value is detected; it ends the app.
	/// </summary>
	private void OnObscuredTypeCheatingDetected(){
		Application.Quit();
	}
	
	void Awake(){	
		// A duplicate from a reloaded scene removes itself before it touches any data.
		if(Instance != null){
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		ObscuredCheatingDetector.StartDetection (OnObscuredTypeCheatingDetected);
		
		if(ObscuredPrefs.HasKey ("namePlayer")){
			namePlayer = ObscuredPrefs.GetString ("namePlayer");
		} else {
			namePlayer = string.Empty ;
		}
		
		Debug.Log ("Init level");
		if(ObscuredPrefs.HasKey ("intCoin")){
			intCoin = ObscuredPrefs.GetInt ("intCoin");
		}
		else{
			// New players start with 2000 coins.
			intCoin = 2000;
		}
		
		if(ObscuredPrefs.HasKey ("freecoin")){
			isGetFreeCoint = ObscuredPrefs.GetInt ("freecoin");
		} else {
			isGetFreeCoint = 0;
		}
		
		if(ObscuredPrefs.HasKey ("intBest")){
			intBest = ObscuredPrefs.GetFloat ("intBest");
		}
		else{
			intBest = 0;
		}
		
		if(ObscuredPrefs.HasKey ("rocket1")){
			rocketArr[0] = ObscuredPrefs.GetInt ("rocket1");
		}
		else{
			rocketArr[0] = 0; 
		}
		if(ObscuredPrefs.HasKey ("rocket2")){
			rocketArr[1] = ObscuredPrefs.GetInt ("rocket2");
		}
		else{
			rocketArr[1] = 0; 
		}
		if(ObscuredPrefs.HasKey ("charac1")){
			characArr[0] = ObscuredPrefs.GetInt ("charac1");
		}
		else{
			characArr[0] = 0; 
		}
		if(ObscuredPrefs.HasKey ("charac2")){
			characArr[1] = ObscuredPrefs.GetInt ("charac2");
		}
		else{
			characArr[1] = 0; 
		}
		if(ObscuredPrefs.HasKey ("charac3")){
			characArr[2] = ObscuredPrefs.GetInt ("charac3");
		}
		else{
			characArr[2] = 0; 
		}
		if(ObscuredPrefs.HasKey ("charac4")){
			characArr[3] = ObscuredPrefs.GetInt ("charac4");
		}
		else{
			characArr[3] = 0; 
		}
		if(ObscuredPrefs.HasKey ("charac5")){
			characArr[4] = ObscuredPrefs.GetInt ("charac5");
		}
		else{
			characArr[4] = 0; 
		}
	}
	
	void OnApplicationPause(){
		saveInfoLevel ();
	}
	
	void OnApplicationQuit(){
		Debug.Log ("quit "+intBest);
		saveInfoLevel ();
	}
	
	/// <summary>
	/// Writes every persisted field under the same keys Awake reads, then flushes them with Save.
	/// </summary>
	private void saveInfoLevel(){
		ObscuredPrefs.SetInt ("intCoin", intCoin);
		ObscuredPrefs.SetFloat ("intBest", intBest);
		ObscuredPrefs.SetString ("namePlayer", namePlayer);
		ObscuredPrefs.SetInt ("freecoin", isGetFreeCoint);
		
		ObscuredPrefs.SetInt ("rocket1", rocketArr[0]);
		ObscuredPrefs.SetInt ("rocket2", rocketArr[1]);
		ObscuredPrefs.SetInt ("charac1", characArr[0]);
		ObscuredPrefs.SetInt ("charac2", characArr[1]);
		ObscuredPrefs.SetInt ("charac3", characArr[2]);
		ObscuredPrefs.SetInt ("charac4", characArr[3]);
		ObscuredPrefs.SetInt ("charac5", characArr[4]);
		
		ObscuredPrefs.Save ();
	}
	
	public void btnClick(){
		makeSound (_btnClick);
	}	
	
	public void buyClick(){
		makeSound (_buy);
	}
	
	/// <summary>
	/// PlayClipAtPoint plays through a temporary source at this object's position, so no
	/// AudioSource is needed here.
	/// </summary>
	private void makeSound(AudioClip clip){
		AudioSource.PlayClipAtPoint (clip, transform.position);
	}
}
