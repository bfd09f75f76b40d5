/*
 * Callback that stores the outcome of an App42 request for polling. A Game result sets "ok" and
 * takes the first score's rank, and an exception sets "exception". resetResult clears both, so a
 * success with no scores leaves rank empty.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using System;

public class MyRankResponse : App42CallBack 
{
	string result = string.Empty;
	string rank = "0";
	
	public void OnSuccess(object obj)
	{		
		if(obj is com.shephertz.app42.paas.sdk.csharp.game.Game)
		{
			com.shephertz.app42.paas.sdk.csharp.game.Game game = (com.shephertz.app42.paas.sdk.csharp.game.Game)obj;	
			result = "ok";
			if(game.GetScoreList() != null && game.GetScoreList().Count > 0){
				rank = game.GetScoreList()[0].GetRank();
			}
		}
	}	
	
	public void OnException(Exception e)
	{
		result = "exception";
		Debug.Log("EXCEPTION : "+ e);
	}
	
	public string getResult(){
		return result;
	}
	
	public void resetResult(){
		result = string.Empty;
		rank = string.Empty;
	}
	public string getRank(){
		return rank;
	}
}
