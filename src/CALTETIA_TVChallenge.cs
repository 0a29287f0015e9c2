/*
 * Runs one round of a TV memory quiz: it shows a scene through a static effect, hides it, asks one
 * randomly chosen question, and reads the player's click as the guess. StartChallenge opens the
 * round and ChallengePrep clears the last one and builds the scene. Prep_Guess picks the answer
 * and scatters decoy props. After a delay GuessTime and GuessDisplay put up the question and
 * switch StateMgr to STATE_QUIZ_TV_GUESS, which is the only state in which Update takes clicks.
 * Reveal then runs StepReveal and Dispose. The answer index and the player's guess pass through
 * StateMgr.instance._quiz_answer and _player_guess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CALTETIA_TVChallenge : MonoBehaviour, IChallenge {
	public GameObject[] people;
	public GameObject[] props;
	public GameObject tree;
	public GameObject outside;
	public GameObject persona_non;
	public GameObject tv_head;
	public StaticFX2 TV_static;
	public Fader shutscr;
	
	public GUI_SCR guesserscr;
	
	/// <summary>
	/// Chosen at random in ChallengePrep; the reveal code treats values below WAS_THERE as "pick a
	/// person" questions and values above it as prop or location questions.
	/// </summary>
	private TV_GUESS_TYPE guesstype;
	/// <summary>
	/// Set by Prep_Guess to the spawned answer object; StepReveal and GuessDisplay read it.
	/// </summary>
	private CALTETIA_Element answer;
	/// <summary>
	/// The button object the player clicked, recorded in Update and moved on screen in StepReveal.
	/// </summary>
	private GameObject playerguess;
	public GameObject guessptrA;
	public GameObject guessptrB;
	
	public CALTETIA_Element TV;
	private bool firstrun;

	public GameObject ph1;
	
	/// <summary>
	/// Destroys every object the previous round tagged, so repeated rounds don't pile up props.
	/// </summary>
	public void CleanUp(){
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("guessprop"))
			Destroy(g);
		
		foreach (GameObject d in GameObject.FindGameObjectsWithTag("guesspick"))
			Destroy(d);
		
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("guessprop2"))
			Destroy(c);
		
		answer=null;
		ClearGuesser();
		guessptrA.transform.position=new Vector3(125,1f,-0.5f);
		
	}

	public CHALLENGE_TYPE ChallengeType(){
		return CHALLENGE_TYPE.TV;
	}
	
	/// <summary>
	/// Call order: show static, toggle the shutter, prep the scene, then schedule GuessTime; harder
	/// difficulty values leave the scene visible longer (difficulty 2 gives 4.5 s).
	/// </summary>
	public void StartChallenge(){
		TV_static.PlayStatic();
		shutscr.Fade(false);
		
		ChallengePrep();
		
		Invoke("GuessTime", StateMgr.instance.difficulty+2.5f);
	}
	
	public void ChallengePrep(){
		CleanUp();
		// Lets child scene elements re-randomise themselves before Prep_Guess reads their selected
		// indices half a second later.
		BroadcastMessage("Set");
		// Random.Range with ints excludes the upper bound, so any type before Count can be chosen.
		guesstype=(TV_GUESS_TYPE)Random.Range(0,(int)TV_GUESS_TYPE.Count);

		Debug.Log("TV Guess Type = "+ guesstype.ToString());
		
		Invoke("Prep_Guess",0.5f);
	}

	public CALTETIA_Element TheGuess(){
		return TV;
	}

	/// <summary>
	/// Clears firstrun, hides the guess panel and starts the timed reveal; SnapShot is called at
	/// once and does not wait for the coroutine.
	/// </summary>
	public void Reveal(){
		firstrun=false;
		HideGuesser();
		
		StartCoroutine(StepReveal());

		StateMgr.instance.mgr.SnapShot();
	}
	
	/// <summary>
	/// Ends the round by toggling the shutter, parking both pointers off-screen and moving StateMgr
	/// to STATE_QUIZ_END.
	/// </summary>
	public void Dispose(){
		StateMgr.instance._guesstitle="TV GAME";
		shutscr.Fade(true);
		guessptrA.transform.position=new Vector3(150,0,0);
		guessptrB.transform.position=new Vector3(155,0,0);
		StateMgr.instance.state=STATE.STATE_QUIZ_END;		
	}
	
	
	/// <summary>
	/// The reveal takes about 5.5 s: pointer placement after 0.5 s, the ph1 marker after a further
	/// 1 s, then a 4 s hold before Dispose.
	/// </summary>
	private IEnumerator StepReveal(){
		shutscr.Fade(false);

		yield return new WaitForSeconds(0.5f);
		
		if(guesstype<TV_GUESS_TYPE.WAS_THERE){ // guess a person
			// For person questions, pointer A hovers above the person whose index the player
			// clicked.
			guessptrA.transform.position=people[StateMgr.instance._player_guess].transform.position+new Vector3(0,2.25f,-0.25f);
		}
		
		if(guesstype==TV_GUESS_TYPE.WAS_THERE){ // guess a person
			guessptrB.transform.localPosition=new Vector3(-2.5f,1.25f,-0.5f);
			// Puts the spawned person beside pointer B, nudged slightly toward the camera so it
			// draws in front.
			answer.transform.position=guessptrB.transform.position+new Vector3(0,0,-.01f);
			
		} else if(guesstype>TV_GUESS_TYPE.WAS_THERE){ // guess a prop/loc
			Debug.Log("playerguess " + playerguess.name);
			guessptrB.transform.localPosition=new Vector3(-2.5f,1.25f,-0.5f);
			playerguess.transform.position=guessptrB.transform.position+new Vector3(0,0,-.01f);
			// The clicked tile is enlarged by half so the chosen answer stands out.
			playerguess.transform.localScale=playerguess.transform.localScale*1.5f;
		} 
		
		yield return new WaitForSeconds(1f);
		
		if(guesstype<TV_GUESS_TYPE.WAS_THERE){ // guess a person
			Instantiate(ph1,answer.transform.position,Quaternion.identity);
		} else if(guesstype==TV_GUESS_TYPE.WAS_THERE&&StateMgr.instance._quiz_answer>=0){ 	// wasthere->yes
			Instantiate(ph1,people[StateMgr.instance._quiz_answer].transform.position,Quaternion.identity);		
		}
		
		yield return new WaitForSeconds(4f);
		
		Dispose();

	}
	
	/// <summary>
	/// Fills answerpos with the correct index for the current question type and stores it in
	/// StateMgr._quiz_answer at the end.
	/// </summary>
	private void Prep_Guess(){
		GameObject obj;
		int answerpos=0;
		switch(guesstype){
		case TV_GUESS_TYPE.SANTA_HAT:
		case TV_GUESS_TYPE.RUDY_HAT:
		case TV_GUESS_TYPE.RED_NOZE:
			answerpos=Random.Range(0,people.Length);
			break;
		case TV_GUESS_TYPE.WAS_THERE:
			// Range(0,100) gives 0–99, so values 51–99 (49 of 100) show persona_non, who was not
			// at the party.
			answerpos=Random.Range(0,100);
			if(answerpos>50){
				obj=persona_non;
				answerpos=-1;
				Debug.Log ("persona non");
			}else{
				answerpos=Random.Range(0,people.Length);
				obj=people[answerpos];
				Debug.Log ("persona Y");
			}
			
			GameObject obj2=Instantiate(obj,persona_non.transform.position+new Vector3(3,0,0),Quaternion.identity);
			obj2.transform.localScale=obj2.transform.localScale*.75f;
			obj2.tag="guesspick";
			answer=obj2.AddComponent<CALTETIA_Element>();
			// The answer id is the string "1000" followed by the question type's number.
			answer.id="1000"+(int)guesstype;
			break;
		case TV_GUESS_TYPE.GUESS_TREE:
			answerpos=tree.GetComponent<CALTETIA_TV_Element>().selected;
			break;
		case TV_GUESS_TYPE.GUESS_LOC:
			answerpos=outside.GetComponent<CALTETIA_TV_Element_Matte>().selected;
			break;
		}
		
		// poslist marks which person slots already hold a prop, so decoys never land on the answer
		// slot or stack on one person.
		bool[] poslist=new bool[8];
		
		if(answerpos>=0){
			poslist[answerpos]=true;
		}
		
		
		foreach(GameObject obj2 in props){
			CALTETIA_TV_PROP prop=obj2.GetComponent<CALTETIA_TV_PROP>();
			// The prop matching the question type is placed above the answer person and becomes
			// the answer; every other prop is scattered as a decoy.
			if(guesstype==prop.myType){
				Vector3 pos=new Vector3(people[answerpos].transform.position.x,obj2.transform.position.y,obj2.transform.position.z);
				GameObject placed=Instantiate(obj2,pos,Quaternion.identity);
				placed.tag="guesspick";

				answer=placed.AddComponent<CALTETIA_Element>();
				answer.id="1000"+(int)prop.myType;
			}else{
				// Up to four attempts per decoy prop; an attempt whose random slot is taken places
				// nothing, so a prop may not appear at all.
				int loopcnt=Random.Range(0,5);
				
				for(int i=0;i<loopcnt;i++){
					int lucky=Random.Range(0,people.Length);
					if(!poslist[lucky]){
						Vector3 pos=new Vector3(people[lucky].transform.position.x,obj2.transform.position.y,obj2.transform.position.z);
						GameObject placed=Instantiate(obj2,pos,Quaternion.identity);
						placed.tag="guessprop";
						poslist[lucky]=true;
					}
				}
			}
		}
		
		StateMgr.instance._quiz_answer=answerpos;
	}

	private void HideGuesser(){
		guesserscr.transform.position=new Vector3(100,-7,0);
	}

	private void ClearGuesser(){
		HideGuesser();
		guesserscr.transform.localScale=new Vector3(1,1,1);
		guesserscr.Clear();
	}
	
	
	/// <summary>
	/// Closes the shutter first and waits 1.5 s before building the question panel.
	/// </summary>
	public void GuessTime(){
		shutscr.Fade(true);
		Invoke("GuessDisplay",1.5f);
	}
	
	/// <summary>
	/// Builds the question panel for the current guess type, moves it onto the TV and enters
	/// STATE_QUIZ_TV_GUESS so Update starts taking clicks.
	/// </summary>
	public void GuessDisplay(){
		string str="";
		int i;
		switch(guesstype){
		case TV_GUESS_TYPE.SANTA_HAT:
			str="WHO IS WEARING A SANTA HAT?";
			// The TV head and the prop material are stacked at slightly different depths, so the
			// prop image sits in front of the head.
			guesserscr.Place(new Vector3(0,0.75f,-0.05f),0,0,tv_head.GetComponent<Renderer>().sharedMaterial);
			guesserscr.Place(new Vector3(0,0.75f,-0.10f),0,0,props[0].GetComponent<Renderer>().sharedMaterial);
			// Pointer A takes the prop's material so the reveal shows the prop itself above the
			// chosen person.
			guessptrA.GetComponent<Renderer>().material=props[0].GetComponent<Renderer>().sharedMaterial;
			i=0;
			foreach(GameObject p in people){
				Vector3 pos=new Vector3(p.transform.localPosition.x,-1.25f,-.20f);
				// Each person gets an entry aligned with their x position and labelled from 1
				// rather than 0.
				guesserscr.Place(pos,2,i);
				guesserscr.Place(pos,(i+1).ToString(),TextAnchor.MiddleCenter);
				i++;
			}
			
			break;
		case TV_GUESS_TYPE.RUDY_HAT:
			str="WHO IS WEARING A RUDOLPH HAT?";
			guesserscr.Place(new Vector3(0,0.75f,-0.05f),0,0,tv_head.GetComponent<Renderer>().sharedMaterial);
			guesserscr.Place(new Vector3(0,0.75f,-0.10f),0,0,props[1].GetComponent<Renderer>().sharedMaterial);
			guessptrA.GetComponent<Renderer>().material=props[1].GetComponent<Renderer>().sharedMaterial;
			i=0;
			foreach(GameObject p in people){
				Vector3 pos=new Vector3(p.transform.localPosition.x,-1.25f,-.20f);
				guesserscr.Place(pos,2,i);
				guesserscr.Place(pos,(i+1).ToString(),TextAnchor.MiddleCenter);
				i++;
			}
			
			break;
		case TV_GUESS_TYPE.RED_NOZE:
			str="WHO IS WEARING A RUDOLPH RED NOSE?";
			guesserscr.Place(new Vector3(0,0.75f,-0.05f),0,0,tv_head.GetComponent<Renderer>().sharedMaterial);
			guesserscr.Place(new Vector3(0,0.75f,-0.10f),0,0,props[2].GetComponent<Renderer>().sharedMaterial);
			guessptrA.GetComponent<Renderer>().material=props[2].GetComponent<Renderer>().sharedMaterial;
			i=0;
			foreach(GameObject p in people){
				Vector3 pos=new Vector3(p.transform.localPosition.x,-1.25f,-.20f);
				guesserscr.Place(pos,2,i);
				guesserscr.Place(pos,(i+1).ToString(),TextAnchor.MiddleCenter);
				i++;
			}
			break;

		case TV_GUESS_TYPE.WAS_THERE:
			str="DID YOU SEE THIS PERSON AT THE PARTY?";
			guesserscr.Place(new Vector3(0,0.5f,-.10f),2,3,answer.gameObject.GetComponent<Renderer>().material);
			// The YES entry gets the answer index clamped to 0, and NO gets -1, the value
			// Prep_Guess stores when persona_non is shown.
			guesserscr.Place(new Vector3(-1.5f,-1.5f,-.10f),1,Mathf.Max(0,StateMgr.instance._quiz_answer));
			guesserscr.Place(new Vector3(-1.5f,-1.5f,-.10f),"YES",TextAnchor.MiddleCenter);
			guesserscr.Place(new Vector3(1.5f,-1.5f,-.10f),1,-1);
			guesserscr.Place(new Vector3(1.5f,-1.5f,-.10f),"NO",TextAnchor.MiddleCenter);
			break;
		case TV_GUESS_TYPE.GUESS_LOC:
			str="WHAT DID YOU SEE OUT THE WINDOW?";
			// One tile per texture cell; tiles are spaced 2 units apart starting at x = -3.
			int cnt=outside.GetComponent<CALTETIA_TV_Element_Matte>().numTiles();
			for(i=0; i<cnt;i++){
				GameObject obj=guesserscr.Place(new Vector3(-3+2*i,0,-.10f),1,i,outside.GetComponent<Renderer>().material);
				obj.transform.localScale=new Vector3(2,2,1);
				Material mat=obj .GetComponent<Renderer>().material;
				Vector2 off=new Vector2();
				// Finds the cell in the texture atlas: with mainTextureScale (0.5,0.5) and i=3,
				// off.y=floor(1.5)=1 and off.x=3-1*2=1, which are scaled to offset (0.5,0.5).
				off.y=Mathf.Floor(i*mat.mainTextureScale.y);
				off.x=i-off.y*1/mat.mainTextureScale.y;
				off.x*=mat.mainTextureScale.x;
				off.y*=mat.mainTextureScale.y;
				
				mat.mainTextureOffset=off;
			}
			break;
		case TV_GUESS_TYPE.GUESS_TREE:
			str="WHICH TREE DID YOU SEE?";
			 cnt=tree.GetComponent<CALTETIA_TV_Element>().numTiles();
			for(i=0; i<cnt;i++){
				GameObject obj=guesserscr.Place(new Vector3(-3+2*i,0,-.10f),1,i,tree.GetComponent<Renderer>().material);
				obj.transform.localScale=new Vector3(2,2,1);
				Material mat=obj .GetComponent<Renderer>().material;
				Vector2 off=new Vector2();
				off.x=Mathf.Floor(i*mat.mainTextureScale.y);
				off.y=i-off.x*1/mat.mainTextureScale.y;
				off.x*=mat.mainTextureScale.x;
				off.y*=mat.mainTextureScale.y;
				
				mat.mainTextureOffset=off;
			}
			break;
		}
		guesserscr.Place(new Vector3(-4.5f,2f,-.10f),str,TextAnchor.MiddleLeft);
		// The panel is shown over the static screen and shrunk to fit it.
		guesserscr.transform.position=TV_static.transform.position;
		guesserscr.transform.localScale=new Vector3(0.4f,0.45f,1f);
		
		StateMgr.instance.state=STATE.STATE_QUIZ_TV_GUESS;
		
		
	}

	// Use this for initialization
	void Start () {
		firstrun=true;
	}
	
	// Update is called once per frame
	void Update () {
		// Clicks count only while the guess panel is up, so a click during the reveal does not
		// call Reveal a second time.
		if(StateMgr.instance.state==STATE.STATE_QUIZ_TV_GUESS){
			if(Input.GetMouseButtonUp(0)){
						Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						// The raycast hits only colliders on layer 8.
						int mask=1<<8;
						if (Physics.Raycast(ray,out hit,Mathf.Infinity,mask)) {
							GUI_BTN btn=hit.collider.gameObject.GetComponent<GUI_BTN>();
							if(btn!=null){
								Debug.Log("hit: "+btn.CODE);
								// The button's CODE becomes the player's guess, which the scoring
								// code compares with _quiz_answer.
								StateMgr.instance._player_guess=btn.CODE;
								playerguess=hit.collider.gameObject;
								Reveal();
							}
						}
			}
		}
	}
}
