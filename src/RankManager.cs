/*
 * Leaderboard scene backed by the App42 scoreboard service. With no stored name, a name panel
 * appears; OnViewRankClick looks the name up, saves the score when that lookup returns
 * "exception", and otherwise reopens the panel with lbKqua. With a name, a pending intNowScore is
 * saved first and the list then loaded; without one the list loads directly. Each request resets
 * the shared callback object and a coroutine polls its result every 0.5 s until it is no longer
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using System;
using com.shephertz.app42.paas.sdk.csharp.game;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankManager : MonoBehaviour {
	public GameObject panelNamePlayer;
	public GameObject panelWaiting;
	
	public UIInput namePlayer;
	public UILabel lbKqua;
	public UILabel lbRank;
	public UIButton[] btnRankArr;
	public UILabel[] playerArr;
	public UILabel[] scoreArr;
	
	ScoreBoardService scoreBoardService;
	/// <summary>
	/// 0 is today, 1 the week, anything else all time; it starts at 0, so the first load is today.
	/// </summary>
	int typeRank;
	
	string gameName = "SuperHeroesJump";
	
	string username;
	/// <summary>
	/// Shared by the list, save and name-check requests, each read through getResult.
	/// </summary>
	ScoreResponse callBack = new ScoreResponse();
	MyRankResponse callBackMyRank = new MyRankResponse();

	/// <summary>
	/// Set once the user's rank loads; later list loads then skip fetching it.
	/// </summary>
	bool isLoadRank = false;
	
	void Start () {
		App42API.Initialize("YOUR_APP42_API_KEY","YOUR_APP42_SECRET_KEY");
		GameService gameService = App42API.BuildGameService();
		
		// An empty stored name means no name has been given yet.
		if(DontDestroy.namePlayer.Equals(string.Empty)){
			panelNamePlayer.SetActive(true);
		}else{
			username = DontDestroy.namePlayer;
			// A nonzero score is one PlayManager left waiting to be saved.
			if(DontDestroy.intNowScore !=0){
				putScoreToServer();
			}else{
				getListRank();
			}
		}
		GameObject.Find("Admob").GetComponent<Admob>().showBanner(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Escape)){
			if(panelNamePlayer.activeSelf){
				Application.LoadLevel("Menu");
			}else{
				// Stops every polling coroutine and hides the waiting panel.
				StopAllCoroutines();
				panelWaiting.SetActive(false);
			}
		}
	}
	
	public void OnBtnMenuClick(){

		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Any button other than btnToday and btnWeek selects all time; the chosen tab gets its "1"
	/// sprite and the rest their "0" sprites.
	/// </summary>
	public void OnTypeRankClick(){
		int typeC =-1;
		if(UIButton.current.name.Equals("btnToday")){
			typeC =0;
			btnRankArr[0].normalSprite = "btnToday1";
			btnRankArr[1].normalSprite = "btnWeek0";
			btnRankArr[2].normalSprite = "btnAlltime0";
		}else if(UIButton.current.name.Equals("btnWeek")){
			typeC =1;
			btnRankArr[0].normalSprite = "btnToday0";
			btnRankArr[1].normalSprite = "btnWeek1";
			btnRankArr[2].normalSprite = "btnAlltime0";
		}else{
			typeC = 2;
			btnRankArr[0].normalSprite = "btnToday0";
			btnRankArr[1].normalSprite = "btnWeek0";
			btnRankArr[2].normalSprite = "btnAlltime1";
		}	
		
		// Reloads only when the selection changes.
		if(typeRank!=typeC){
			typeRank = typeC;
			getListRank();
		}
	
		
	}
	
	void getListRank(){
		panelWaiting.SetActive(true);
		for(int i=0;i<10;i++){
			playerArr[i].text = string.Empty;
			scoreArr[i].text = string.Empty;
		}
		
		callBack.resetResult();
		scoreBoardService = App42API.BuildScoreBoardService();
		if(typeRank ==0){		//today	
			// Today covers the last 24 hours and week the last 7 days; each asks for the top 10,
			// matching the ten label rows.
			scoreBoardService.GetTopNRankers(gameName,DateTime.Now.AddDays(-1),DateTime.Now, 10,callBack);
		}else if(typeRank ==1){ //week
			scoreBoardService.GetTopNRankers(gameName,DateTime.Now.AddDays(-7),DateTime.Now, 10,callBack);
		}else{					// all time
			scoreBoardService.GetTopNRankers(gameName,10,callBack);
		}
		StartCoroutine("poolGetRank");
		
		if(!isLoadRank){
			Debug.Log("get vị trí xh user");
			StartCoroutine("poolGetUserRank");
		}
		
	}
	
	void putScoreToServer(){
		panelWaiting.SetActive(true);
		callBack.resetResult();
		scoreBoardService = App42API.BuildScoreBoardService();
		scoreBoardService.SaveUserScore(gameName,username,DontDestroy.intNowScore,callBack);
		StartCoroutine("poolPutScore");
	}
	
	public void OnViewRankClick(){
		if(namePlayer.value.Equals(string.Empty)){
			return ;
		}
		
		panelNamePlayer.SetActive(false);
		panelWaiting.SetActive(true);
		// The name is lowercased before the lookup and is saved in that form.
		username = namePlayer.value.ToLower();
		scoreBoardService = App42API.BuildScoreBoardService();
		scoreBoardService.GetScoresByUser(gameName,username,callBack);
		StartCoroutine("poolcheckUserExit");
	}
	
	
	IEnumerator poolGetUserRank(){
		scoreBoardService = App42API.BuildScoreBoardService();
		callBackMyRank.resetResult();
		scoreBoardService.GetUserRanking(gameName,username,callBackMyRank);
		while(callBackMyRank.getResult().Equals(string.Empty)){
			yield return new WaitForSeconds(0.5f);
		}
		if(callBackMyRank.getResult().Equals("ok")){
			isLoadRank =true;
			// The rank number is shown with a fixed "st" suffix.
			lbRank.text = "your rank is "+callBackMyRank.getRank() +"st in the world";
		}
	}
	
	IEnumerator poolcheckUserExit(){
		while(callBack.getResult().Equals(string.Empty)){
			yield return new WaitForSeconds(0.5f);
		}
		if(callBack.getResult().Equals("exception")){
			putScoreToServer();
		}else{
			// The result is cleared before the name panel is shown again.
			callBack.resetResult();
			panelNamePlayer.SetActive(true);
			lbKqua.gameObject.SetActive(true);
			panelWaiting.SetActive(false);
			
		}
	}
	
	IEnumerator poolPutScore(){
		while(callBack.getResult().Equals(string.Empty)){
			yield return new WaitForSeconds(0.5f);
		}
		// Only a stored score clears the pending one and keeps the name; after an error both wait
		// for the next visit.
		if(callBack.getResult().Equals("ok")){
			DontDestroy.intNowScore = 0;
			DontDestroy.namePlayer = username;
		}
		// The list is loaded whether or not the save succeeded.
		getListRank();
	}
	
	IEnumerator poolGetRank(){
		while(callBack.getResult().Equals(string.Empty)){
			yield return new WaitForSeconds(0.5f);
		}
		
		if(callBack.getGameObj()==null){
			Debug.Log("Get list rank ok");
		}
		// Rows are filled in the order the server returns; with no game or score list they stay
		// empty.
		if(callBack.getGameObj()!=null && callBack.getGameObj().GetScoreList()!=null){
			Debug.Log("aaa");
			IList<Game.Score> scoreList = callBack.getGameObj().GetScoreList();
			for(int i =0;i<scoreList.Count;i++){
				playerArr[i].text = scoreList[i].GetUserName();
				scoreArr[i].text = scoreList[i].GetValue().ToString("N0");
			}
		}
		
		panelWaiting.SetActive(false);
	}

}
