/*
 * Holds the whole game's state in one shared instance: the current STATE, the players and their
 * scores, the active challenge, and the scene managers that state changes drive. Setting state
 * runs SetState, which calls into the managers and writes progress to PlayerPrefs so a game can be
 * resumed. Some states chain straight into another by setting state again. Challenges store the
 * answer and the guess here, and resulttext turns their difference into a score change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CALTETIA_Player {
	public int idx;
	public int score;
	
	public CALTETIA_Player(int index, int scorer){
		idx=index;
		score=scorer;
	}
}

/// <summary>
/// A sealed class with a private constructor, reached only through the static instance.
/// </summary>
public sealed class StateMgr {
	public static StateMgr instance=new StateMgr();
	
	public Camera cam;
	public CALTETIA_manager mgr;
	public CALTETIA_Tree tree;
	public CALTETIA_audio sounds;
	
	private STATE status;
	
	public int difficulty;
	/// <summary>
	/// One slot per selectable player, seven in all; RosterUp turns the true slots into players.
	/// </summary>
	public bool[] roster;
	public List<CALTETIA_Player> players;
	public int current_player;
	
	public int _player_guess;
	public int _quiz_answer;
	public int _quiz_outcome;
	
	public string _guesstitle;
	
	public int game_stage=0;
	public bool stage_chg=false;
	
	public Texture2D guesstex;
	
	public IChallenge challenge;

	private StateMgr(){
		players=new List<CALTETIA_Player>();
		roster=new bool[7];
		
		status=STATE.STATE_LOADING;
	}
	
	/// <summary>
	/// Assigning state runs SetState, so every write has side effects in the managers.
	/// </summary>
	public STATE state{
		get{return status;}
		set{SetState(value);}	
	}
	
	public void	SetState(STATE newstate){
		status=newstate;
		switch(newstate){
		case STATE.STATE_LOADING:
			mgr.RestartButtonShow(false);
			game_stage=0;
		break;
		
		case STATE.STATE_CHECKSAVE:
			if(SaveExist()){
				mgr.ContinuePanel();
			} else {
				// Goes straight on to the main menu when there is no save, so STATE_CHECKSAVE
				// never stays set in that case.
				state=STATE.STATE_MAINMENU;
			}
			break;
			
		case STATE.STATE_MAINMENU:
			mgr.MainMenu();
			sounds.PlayIntro();
			PlayerPrefs.SetInt("Save",0);
			break;
			
		case STATE.STATE_STARTGAME:
			RosterUp();
			tree.GradualInit(players.Count,true,false);
			// Nested change: STATE_SWITCH_PLYR runs fully inside this case before the Save and
			// Diff keys are written.
			state=STATE.STATE_SWITCH_PLYR;
			PlayerPrefs.SetInt("Save",1);
			PlayerPrefs.SetInt("Diff",difficulty);
			break;
			
		case STATE.STATE_SWITCH_PLYR:
			NextPlayer();
			mgr.NextPlayer();
			mgr.camgui_guesser.Show(false);
			mgr.camgui_tabler.Show(false);
			PlayerPrefs.SetInt("Turn",current_player);
			PlayerPrefs.SetInt("Tallied",-1);
			PlayerPrefs.Save();
			mgr.RestartButtonShow(true);
			break;
		case STATE.STATE_QUIZ_START:
			_quiz_answer=0;
			_quiz_outcome=0;
			_player_guess=0;
			mgr.camgui_tabler.SetBottom(" ");
			mgr.camgui_tabler.SetTop(" ");
			break;
		case STATE.STATE_QUIZ_GUESS:
			mgr.GuessTime();
			break;
		case STATE.STATE_QUIZ_REVEAL:
			if(challenge.ChallengeType()==CHALLENGE_TYPE.COUNTING){
				mgr.camgui_guesser.Show(false);
				mgr.camgui_tabler.Show(true);
			}
			challenge.Reveal();
			
			break;
		case STATE.STATE_QUIZ_END:
			mgr.GoHome();
			break;
		case STATE.STATE_QUIZ_TALLY:
			mgr.QuizTally();
			break;
		case STATE.STATE_CELEBRATE_WINNER:
			mgr.RestartButtonShow(false);
			mgr.WinSequence();
			sounds.PlayWin();
			PlayerPrefs.SetInt("Save",0);
			PlayerPrefs.Save();
			break;
		}

	}
	public void Cam_arrived(){
		// Moves the state forward by 10 in the STATE enum once the camera arrives, for example
		// from a travel state to the state that follows it.
		state=(STATE)((int)state+10);
		Debug.Log("cam arrived, new state=" + state.ToString());
	}
	public void MoveArrived(string name){
		if(name=="_Cam"){
			Cam_arrived();
		}
	}

	public void SetChallenge(int idx, IChallenge thechallenge){
		challenge=thechallenge;
		challenge.StartChallenge();
		sounds.PlayChallenge(idx);
	}

	
	/// <summary>
	/// Predicts the score without changing it: a difference of 0 gives +2, 1 gives +1, 2 gives 0
	/// and anything else -1, so a score of 5 with a guess off by 1 gives 6.
	/// </summary>
	public int anticipatedresult(){
		int anticipated;
		switch(Mathf.Abs(_quiz_answer-_player_guess)){
		default:
			anticipated=-1;
			break;
		case 0:
			anticipated=2;
			break;
		case 1:
			anticipated=1;
			break;
		case 2:
			anticipated=0;
			break;
		}
		
		return Current.score+anticipated;
		
	}
	
	/// <summary>
	/// Writing quiz_outcome calls AddScore, so each call to resulttext changes the score and saves
	/// it as well as returning the message.
	/// </summary>
	public string resulttext(){
		if(challenge.ChallengeType()==CHALLENGE_TYPE.COUNTING){
			switch(Mathf.Abs(_quiz_answer-_player_guess)){
			default:
				quiz_outcome=-1;
				return "WAY OFF! YOU LOSE 1 LIGHT!";
			case 0:
				quiz_outcome=2;
				if(Current.score>=10){
					return "YOU HAVE REACHED THE STAR!";
				}else{
					return "PERFECT! YOU GET 2 LIGHTS";
				}
			case 1:
				quiz_outcome=1;
				if(Current.score>=10){
					return "YOU HAVE REACHED THE STAR!";
				}else{
					return "CLOSE! YOU GET 1 LIGHT";
				}
			case 2:
				quiz_outcome=0;
				return "OFF BY 2! YOU GET NOTHING!";
	}
		}else{
			if(_quiz_answer==_player_guess){
				quiz_outcome=2;
				if(Current.score>=10){
					return "YOU HAVE REACHED THE STAR!";
				}else{
					return "YOU GUESSED RIGHT!\n YOU GET 2 LIGHTS";
				}
			}else{
				quiz_outcome=-1;
				return "YOU GUESSED WRONG!\n YOU LOSE 1 LIGHT!";
			}
		}
	}

	public void SelectRandomQuiz(){
		challenge=mgr.Challenges[Random.Range(0,mgr.Challenges.Length)].GetComponent<IChallenge>();
	}



	/// <summary>
	/// Maps the current score to a stage value: with min 0, max 20 and rows 4, delta is 5, and a
	/// score of 4 gives fstage 2.5, which becomes 2 and returns 0+4*2 = 8.
	/// </summary>
	public int Stage(int min, int max, int rows){
		int delta=(max-min)/rows;
		float fstage=(Current.score/8f)*delta;
		fstage=Mathf.Clamp(fstage,0f,4f);
		return min+rows*((int)fstage);
	}

	public int MaxStage(){
		int stage=0;
		float noStars;
		foreach (CALTETIA_Player p in players){
			// A score of 7 or more counts as 3 stars; lower scores scale down, so a score of 5
			// gives 2.14, which becomes 2.
			noStars=Mathf.Clamp01(p.score/7f)*3;

			stage=Mathf.Max(stage,(int)noStars);
		}
		return stage;
	}
	
	public void PlayerSelect(int idx, bool on_off){
		roster[idx]=on_off;
	}
	public int RosterCount(){
		int cnt=0;
		foreach(bool b in roster){
			if(b){cnt++;}
		}
		return cnt;
	}
	public void RosterUp(){
		players.Clear();
		for(int i=0;i<roster.Length;i++){
			if(roster[i]==true){
				// New players start at -1; unselected slots are saved as -10 so LoadRoster skips
				// them.
				players.Add(new CALTETIA_Player(i,-1));
				PlayerPrefs.SetInt("P"+i,-1);
			}else{
				PlayerPrefs.SetInt("P"+i,-10);
			}
		}
		current_player=Random.Range(0,players.Count);
		PlayerPrefs.SetInt("Save",0);
	}

	public void LoadRoster(){
		players.Clear();
		int score;
		for(int i=0;i<roster.Length;i++){
			if(PlayerPrefs.HasKey("P"+i)){
				score=PlayerPrefs.GetInt("P"+i);
				if(score>=-1){
					players.Add(new CALTETIA_Player(i,score));
				}
			}
		}
	}

	public bool SaveExist(){
		if(PlayerPrefs.HasKey("Save") && PlayerPrefs.GetInt("Save")==1){
			return true;
		}

		return false;
	}
	public void LoadGame(){
		LoadRoster();
		if(PlayerPrefs.HasKey("Tallied")&& PlayerPrefs.HasKey("Turn") && PlayerPrefs.HasKey("Diff")){
			// Steps back one player if the last turn was never tallied, because SWITCH_PLYR calls
			// NextPlayer, which brings the same player back.
			current_player=PlayerPrefs.GetInt("Turn")- (PlayerPrefs.GetInt("Tallied")>=0?0:1);
			difficulty=PlayerPrefs.GetInt("Diff");
			
			state=STATE.STATE_SWITCH_PLYR;

		}else{
			mgr.Restart();
		}
	}

	public void NextPlayer(){
		current_player++;
		if(current_player>=players.Count){
			current_player=0;
		}
	}
	
	public CALTETIA_Player Current{
		get{return players[current_player];}
	}
	
	public int quiz_outcome{
		get{return _quiz_outcome;}
		set{AddScore(value);}
	}
	
	/// <summary>
	/// Sends the tree the light positions to change, then adds to the score, clamps it at -1 and
	/// saves the score and the tallied marker.
	/// </summary>
	public void AddScore(int add){
		_quiz_outcome=add;
		Debug.Log("player guess: " + _player_guess + " answer: " + _quiz_answer + " outcome: " + quiz_outcome);
		if(_quiz_outcome!=0){	//don't bother if no change
			List<int> alight=new List<int>();
			if(_quiz_outcome<0){
				for(int i=0;i<Mathf.Abs(_quiz_outcome);i++){
					alight.Add(players[current_player].score-i);
				}
			}else{
				for(int i=0; i<_quiz_outcome;i++){
					// Lights that would reach 10 or more are sent as 100; for example a score of 8
					// gaining 2 sends 9 and 100.
					if(players[current_player].score+i+1 <10){
						alight.Add(players[current_player].score+i+1);
					}else{
						alight.Add(100);
					}
				}
			}
			mgr.tree.LightUp(_quiz_outcome>0,current_player,alight.ToArray());
		}
		players[current_player].score+=add;
		players[current_player].score=Mathf.Max(-1,players[current_player].score);
		PlayerPrefs.SetInt("P"+players[current_player].idx,players[current_player].score);
		PlayerPrefs.SetInt("Tallied",current_player);
		PlayerPrefs.Save();
	}

}
