/*
 * Callback whose result stays empty until a Game success stores "ok" or a failure stores
 * "exception"; resetResult clears it for reuse.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class ScoreResponse : App42CallBack {
	private Game gameObj;
	private string result = string.Empty;
	
	public void OnSuccess(object obj)
	{
		// Other success objects leave the result empty.
		if(obj is Game)
		{
			gameObj = (Game)obj;
			result = "ok";
		}
	}
	
	public void OnException(System.Exception e)
	{
		result = "exception";
		Debug.Log("EXCEPTION : " + e);
		
	}
	
	public string getResult(){
		return result;
	}
	
	public void resetResult(){
		result = string.Empty;
		gameObj = null;
	}
	
	public Game getGameObj(){
		return gameObj;
	}
}
