/*
 * Runs the scene and passes game flow through the shared StateMgr.instance, registering itself
 * there as mgr. Menus are shown by name through UIMenuSystem, with one level of back history.
 * StartQuiz picks a challenge, GoGame hands it to StateMgr and moves the camera, and Update turns
 * clicks on guess buttons into a guess during STATE_QUIZ_GUESS. Tally then shows the result and
 * schedules Xmasize, which raises the scene's decoration stage. EndTally chooses the winner
 * sequence or the next player, and Xmasize_Reset restores the scene for a new game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class CALTETIA_manager : MonoBehaviour
{

    public Transform home;
    public Transform[] targets;
    public CALTETIA_Tree tree;
    public WindowScript windo;
    public WindowScript windo2;
    public UIMenuSystem _uimenu;
    public string _curmenu;
    public string _lastmenu;
    public GameObject _mainmenu;
    public GameObject _playerpanel;
    public GameObject _tallypanel;
    public GameObject _winpanel;
    public GameObject _restartbtn;
    public GameObject[] Challenges;
    public CALTETIA_ItemSnap snapshot;
    public CamGUI camgui_guesser;
    public CamGUI camgui_tabler;
    public Material currentplayermat;
    private int current_target;
    private int last_quiz;
    private Skybox sky;
    private float skyrot;
    private Color skycolor;
    public Sprite[] playericons;

    //////// END SCENE /////
    public Gifterator Gifter;
    public GameObject End_santasmoke;
    public GameObject End_santa;
    public Material skybox;
    public Light skylight;
    public GameObject[] XList1;
    public GameObject[] XList2;
    public GameObject[] XList_end;

    /// <summary>
    /// Only one earlier menu is kept; ReturnMenu goes back to it and clears it, so a second
    /// ReturnMenu shows the empty name.
    /// </summary>
    public void ShowMenu(string menuname)
    {
        _lastmenu = _curmenu;
        _curmenu = menuname;
        _uimenu.ShowMenu(_curmenu);
    }
    public void ReturnMenu()
    {
        _curmenu = _lastmenu;
        _lastmenu = "";
        _uimenu.ShowMenu(_curmenu);
    }
    public void GoHome()
    {
        // Targets 0 and 2 opened windows in GoGame, so they are closed here; -1 marks that no game
        // target is active.
        if(current_target==0||current_target==2)
        {
            windo.Close();
            windo2.Close();
        }
        Camera.main.GetComponent<mTransformer>().Run(home);
        current_target=-1;
    }
    public void GoGame(int which)
    {
        current_target = which;
        Debug.Log("target = "+current_target);
        switch(current_target)
        {
            // Target numbers index the camera targets, while the challenge index differs for
            // targets 0 and 1: target 0 uses Challenges[1] and target 1 uses Challenges[0].
            case 0:
                windo.Open();
                StateMgr.instance.SetChallenge(1,Challenges[1].GetComponent<IChallenge>());
                break;
            case 1:
                StateMgr.instance.SetChallenge(0,Challenges[0].GetComponent<IChallenge>());
                break;
            case 2:
                windo2.Open();
                StateMgr.instance.SetChallenge(2,Challenges[2].GetComponent<IChallenge>());
                break;
            case 3:
                StateMgr.instance.SetChallenge(3,Challenges[3].GetComponent<IChallenge>());
                // Target 3 looks up its TV objects by name and hands the persona object to the
                // people script.
                GameObject pnpg=GameObject.Find("TV_persona_non_grata");
                GameObject.Find("TV_ppl").GetComponent<CALTETIA_TV_people>().persona_non_grata(pnpg);
                break;
        }
        // The quiz state is set only after StateMgr holds the new challenge.
        StateMgr.instance.state = STATE.STATE_QUIZ_START;
        Camera.main.GetComponent<mTransformer>().AddLegs(targets[current_target]);
    }
    public void ReInit()
    {
        Xmasize_Reset();
        StateMgr.instance.state = STATE.STATE_MAINMENU;
    }
    public void MainMenu()
    {
        Debug.Log("MainMenu ON");
        ShowMenu("MainMenu");
    }
    public void MainMenu_Play(int difficulty)
    {
        // Without any selected player the game does not start.
        if(StateMgr.instance.RosterCount()==0)
        {
            return;
        }
        // Difficulty 0, 1 and 2 map to 10, 7 and 4.
        StateMgr.instance.difficulty=10-difficulty*3;
        StateMgr.instance.state = STATE.STATE_STARTGAME;
        Debug.Log("MainMenu OFF");
    }
    public void NextPlayer()
    {
        Debug.Log("roster playing="+StateMgr.instance.players.Count+" current="+StateMgr.instance.current_player);
        // The icon index comes from the current player's idx, so playericons needs an entry for
        // each player idx.
        GameObject.Find("PlyrImage").GetComponent<Image>().sprite = playericons[StateMgr.instance.Current.idx];
        currentplayermat.SetTexture("_MainTex", playericons[StateMgr.instance.Current.idx].texture);
        ShowMenu("PlayerPanel");
    }
    public void StartQuiz()
    {
        // Clearing the current menu means the next ShowMenu records an empty name as the previous
        // menu.
        _curmenu = "";
        int which;
        // Rerolls until the pick differs from the last quiz; last_quiz starts at 0, so the first
        // quiz is never challenge 0.
        do
        {
            which = UnityEngine.Random.Range(0, Challenges.Length);
        } while (last_quiz==which);

        last_quiz = which;

        GoGame(which);
    }
    public void GuessTime()
    {
        camgui_guesser.SetTop("HOW MANY "+StateMgr.instance._guesstitle+" LIKE THIS:");
        camgui_guesser.Show(true);
    }
    public void SnapShot()
    {
        // Fit's snapshot later fills the texture that Tally shows through snapshot.SetMaterial.
        snapshot.Fit(StateMgr.instance.challenge.TheGuess().gameObject);
    }
    private void RegisterPlayerChoice(int choice)
    {
        // Stores the guess and moves to the reveal state; the tally screen then shows the guess on
        // top and 0 below.
        StateMgr.instance._player_guess = choice;
        StateMgr.instance.state = STATE.STATE_QUIZ_REVEAL;
        camgui_tabler.SetTop(choice.ToString());
        camgui_tabler.SetBottom("0");
    }
    public void QuizTally()
    {
        ShowMenu("TallyPanel");
        StartCoroutine(Tally());
    }
    /// <summary>
    /// Counting challenges reveal the guess, the answer and the result line by line, 0.25 and 0.5
    /// seconds apart; other challenges show the snapshot texture and the result at once.
    /// </summary>
    IEnumerator Tally()
    {
        TextMesh text=_tallypanel.transform.Find("Title").GetComponent<TextMesh>();
        _tallypanel.transform.Find("guesstitle").GetComponent<TextMesh>().text=StateMgr.instance._guesstitle;
        text.text = "";
        if(StateMgr.instance.challenge.ChallengeType()==CHALLENGE_TYPE.COUNTING)
        {
            yield return new WaitForSeconds(0.25f);
            text.text = "YOU GUESSED " + StateMgr.instance._player_guess;
            yield return new WaitForSeconds(0.5f);
            text.text += "\nTHERE ARE " + StateMgr.instance._quiz_answer;
            yield return new WaitForSeconds(0.5f);
            text.text += "\n" + StateMgr.instance.resulttext();
            camgui_tabler.Show(false);
        }
        else
        {
            snapshot.SetMaterial();
            text.text += "\n" + StateMgr.instance.resulttext();
        }
        // Xmasize runs one second later; Xmasize_Reset's CancelInvoke drops it if the game is
        // reset first.
        Invoke("Xmasize",1.0f);
    }
    public void EndTally()
    {
        // A score of 10 or more ends the game with the winner celebration.
        if (StateMgr.instance.Current.score >= 10)
        {
            StateMgr.instance.state = STATE.STATE_CELEBRATE_WINNER;
        }
        else
        {
            // An ad is offered only after a tally that raised the decoration stage, and the flag
            // is cleared so it shows once per stage.
            if(StateMgr.instance.stage_chg)
            {
                Advertise();
            }
            StateMgr.instance.stage_chg = false;
            StateMgr.instance.state = STATE.STATE_SWITCH_PLYR;
        }
    }
    public void Advertise()
    {
        if (Advertisement.IsReady())
        {
            Debug.Log("Ads show");
            Advertisement.Show();
        }
        Debug.Log("Ads "+Advertisement.isSupported.ToString());
    }
    //// END /////
    public void WinSequence()
    {
        StartCoroutine(StepWin());
    }
    IEnumerator StepWin()
    {
        // Steps of the winner scene are spaced by waits, and the star pulse starts only after the
        // tree's brilliance coroutine has finished.
        Xmasize_XShow(XList_end,true);
        yield return new WaitForSeconds(1.0f);
        GameObject.Find("WinnerImage").GetComponent<Image>().sprite = playericons[StateMgr.instance.Current.idx];
        ShowMenu("WinnerPanel");
        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(tree.StepBrilliance(7,false,true));
        tree.StarPulse(1.5f);
        yield return new WaitForSeconds(2.0f);
        End_santa.transform.position = GameObject.Find("santa_loc").transform.position;
        Instantiate(End_santasmoke,End_santa.transform.position,Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        End_santa.GetComponentInChildren<SantaClausEvents>().OnAniStart();
        // Santa's sack is placed at the same local offset that SantaExit uses to park Santa out of
        // view.
        End_santa.GetComponentInChildren<SantaClausEvents>().OpenSack.transform.localPosition=new Vector3(100.0f,0.0f,-100.0f);
        End_santa.GetComponentInChildren<Animator>().SetTrigger("START");
    }
    public void DropGifts()
    {
        StartCoroutine(StepDropGifts(5));
    }
    /// <summary>
    /// Drops num gifts 0.1 seconds apart; DropGifts asks for five.
    /// </summary>
    IEnumerator StepDropGifts(int num)
    {
        while(num>0)
        {
            Gifter.Drop();
            yield return new WaitForSeconds(0.1f);
            --num;
        }
    }
    public void Xmasize()
    {
        // Only a higher stage than game_stage changes the scene, and only the case of the new
        // stage runs; going from 0 straight to 3 applies only case 3.
        int maxst = StateMgr.instance.MaxStage();
        Debug.Log("maxstage="+maxst+" > "+StateMgr.instance.game_stage);
        if (maxst>StateMgr.instance.game_stage)
        {
            StateMgr.instance.stage_chg = true;
            StateMgr.instance.game_stage=maxst;

            switch (StateMgr.instance.game_stage)
            {
                case 0:
                    break;
                case 1:
                    GameObject.Find("XMAS_Snow").GetComponent<ParticleSystem>().Play();
                    skylight.intensity=0.75f;
                    skybox.SetFloat("_Exposure", 0.7f);
                    Gifter.Drop();
                    break;
                case 2:
                    ParticleSystem sn0=GameObject.Find("XMAS_Snow").GetComponent<ParticleSystem>();
                    sn0.Play();
                    ParticleSystem.MainModule main0=sn0.main;
                    // Snow limits multiply the current limit; after a reset to 50, stage 2 gives
                    // 100 and then stage 3 gives 300.
                    main0.maxParticles=main0.maxParticles*2;
                    skybox.SetColor("_Tint",new Color(0.5372549f,0.3176471f,0.3176471f,0.5f));
                    skybox.SetFloat("_Exposure", 0.5f);
                    skylight.intensity=0.65f;
                    Xmasize_XShow(XList1);
                    Gifter.Drop();
                    Gifter.Drop();
                    break;
                case 3:
                    ParticleSystem sn1=GameObject.Find("XMAS_Snow").GetComponent<ParticleSystem>();
                    sn1.Play();
                    ParticleSystem.MainModule main1 = sn1.main;
                    main1.maxParticles = main1.maxParticles * 3;
                    skybox.SetColor("_Tint", new Color(0.6039216f, 0.6039216f, 0.6039216f, 0.5f));
                    skybox.SetFloat("_Exposure", 0.2f);
                    skylight.intensity=0.5f;
                    Xmasize_XShow(XList2);
                    Gifter.Drop();
                    Gifter.Drop();
                    Gifter.Drop();
                    break;
            }
        }
    }
    public void Xmasize_XShow(GameObject[] XList,bool show=true)
    {
        foreach(GameObject g in XList)
        {
            g.SetActive(show);
        }
    }
    /// <summary>
    /// Returns the sky, light, snow, tree, decoration lists and Santa to their start state, removes
    /// every object carrying the quiz tags and disposes the gifts.
    /// </summary>
    public void Xmasize_Reset()
    {
        // Stops pending win and tally coroutines and the tally's decoration call before the scene
        // is torn down.
        StopAllCoroutines();
        CancelInvoke();
        skybox.SetColor("_Tint", new Color(0.6039216f, 0.6039216f, 0.6039216f, 0.5f));
        skybox.SetFloat("_Exposure", 1.0f);
        ParticleSystem sn0 = GameObject.Find("XMAS_Snow").GetComponent<ParticleSystem>();
        sn0.Stop();
        ParticleSystem.MainModule main0 = sn0.main;
        main0.maxParticles = 50;
        tree.StarPulse(0.0f);
        tree.ScrapLights(true);
        skylight.intensity = 0.75f;
        Xmasize_XShow(XList1,false);
        Xmasize_XShow(XList2,false);
        Xmasize_XShow(XList_end, false);
        SantaExit();
        // These three tags cover the quiz props and the copies made by CALTETIA_ItemSnap.Fit.
        GameObject[] rm_me=GameObject.FindGameObjectsWithTag("guessprop");
        foreach (GameObject p in rm_me)
        {
            Destroy(p);
        }
        rm_me = GameObject.FindGameObjectsWithTag("guesspick");
        foreach (GameObject p in rm_me)
        {
            Destroy(p);
        }
        rm_me = GameObject.FindGameObjectsWithTag("guessprop2");
        foreach (GameObject p in rm_me)
        {
            Destroy(p);
        }
        Gifter.Dispose();
        StateMgr.instance.stage_chg = false;
    }
    public void SantaExit(bool goodbye=false)
    {
        if(goodbye)
        {
            Instantiate(End_santasmoke, End_santa.transform.position, Quaternion.identity);
        }
        // Parks Santa at (100, 0, -100) and clears any pending START trigger, so the next win
        // starts the animation anew.
        End_santa.transform.position = new Vector3(100.0f,0.0f,-100.0f);
        End_santa.GetComponentInChildren<Animator>().ResetTrigger("START");
    }
    public void NewGame()
    {
        // The loading state covers the reset, and the main menu state follows it.
        StateMgr.instance.state = STATE.STATE_LOADING;
        Xmasize_Reset();
        StateMgr.instance.state = STATE.STATE_MAINMENU;
    }
    private void Putaway()
    {
        ShowMenu("");
    }
    private void OnGUI()
    {
    }

    void Awake()
    {
        Analytics.enabled = false;
        UnityEngine.Analytics.Analytics.deviceStatsEnabled = false;
        UnityEngine.Analytics.PerformanceReporting.enabled = false;
        Camera.main.transparencySortMode=TransparencySortMode.Orthographic;
        // Wide screens of aspect 1.6 or more, such as 16:10, get a 50-degree field of view; 4:3 at
        // about 1.33 gets 55.
        if(Camera.main.aspect>=1.6f)
        {
            Camera.main.fieldOfView=50.0f;
        }
        else
        {
            Camera.main.fieldOfView=55.0f;
        }
        StateMgr.instance.mgr=this;
    }
    void Start()
    {
        // Starting at target 0 makes GoHome close both windows during setup.
        current_target = 0;
        sky=Camera.main.GetComponent<Skybox>();
        Xmasize_Reset();
        GoHome();
        RestartButtonShow(false);
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    // Update is called once per frame
    void Update()
    {
        if (StateMgr.instance.state == STATE.STATE_QUIZ_GUESS)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only colliders on layer 8 are hit, since 1 << 8 is 256.
                int layerMask = 1 << 8;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    Debug.Log("hit: "+hit.collider.gameObject.name);
                    if (hit.collider.gameObject.name.Contains("GB"))
                    {
                        int choice;
                        // The button's number is the third character of its name, so a name such
                        // as "GB3" gives choice 3; a non-digit there is ignored.
                        if (int.TryParse(hit.collider.gameObject.name.Substring(2, 1),out choice))
                        {
                            Debug.Log("choice: "+choice);
                            RegisterPlayerChoice(choice);
                        }
                    }
                }
            }
        }
    }
    private void FixedUpdate()
    {
        // Turns the skybox 0.25 degrees per second, wrapped to under 360.
        skyrot += 0.25f * Time.fixedDeltaTime;
        skyrot %= 360f;
        sky.material.SetFloat("_Rotation", skyrot);
    }
    public void RestartButtonShow(bool show)
    {
        _restartbtn.SetActive(show);
        Debug.Log("restart btn=" + show);
    }
    public void RestartButton()
    {
        // The restart panel is not shown while this object's mTransformer reports that it is
        // moving.
        if(!GetComponent<mTransformer>().isMoving)
        {
            ShowMenu("RestartPanel" );
        }
    }
    public void Restart()
    {
        ReInit();
    }
    public void RestartCancel()
    {
        ReturnMenu();
    }
    public void LoadPrevious()
    {
        StateMgr.instance.LoadGame();
        tree.LoadTree();
        // Xmasize applies the loaded stage's scenery, but only if MaxStage is above the stage held
        // after loading.
        Xmasize();
    }
    public void ContinuePanel()
    {
        ShowMenu("ContPanel");
    }
    public void ContinueCancel()
    {
        ReturnMenu();
        StateMgr.instance.state = STATE.STATE_MAINMENU;
    }
    public void ClearAllPanels()
    {
        // Each panel gets its off trigger and its on trigger is reset, so a queued show cannot
        // fire later; the main menu uses triggers "0" and "1".
        _mainmenu.GetComponent<Animator>().SetTrigger("0");
        _mainmenu.GetComponent<Animator>().ResetTrigger("1");
        _tallypanel.GetComponent<Animator>().SetTrigger("OFF");
        _tallypanel.GetComponent<Animator>().ResetTrigger("ON");
        _winpanel.GetComponent<Animator>().SetTrigger("OFF");
        _winpanel.GetComponent<Animator>().ResetTrigger("ON");
        _playerpanel.GetComponent<Animator>().SetTrigger("OFF");
        _playerpanel.GetComponent<Animator>().ResetTrigger("ON");
        GameObject.Find("ContPanel").GetComponent<Animator>().SetTrigger("OFF");
        GameObject.Find("ContPanel").GetComponent<Animator>().ResetTrigger("ON");
        GameObject.Find("RestartPanel").GetComponent<Animator>().SetTrigger("OFF");
        GameObject.Find("RestartPanel").GetComponent<Animator>().ResetTrigger("ON");
    }
}
