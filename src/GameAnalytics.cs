using UnityEngine;

public class GameAnalytics : MonoBehaviour {
	/// <summary>
	/// Must be set before Start runs, or Start throws.
	/// </summary>
	public GoogleAnalyticsV4 googleAnalytics;
	// Use this for initialization
	void Start () {
        googleAnalytics.StartSession();
        googleAnalytics.LogScreen("SuperHeroes Jump");
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
