/*
 * Runs one counting quiz round with up to three bags of elements. StartChallenge plays a poof,
 * sets the quiz-start state, and schedules ChallengePrep at 0.5 s and GuessTime at difficulty +
 * 0.5 s. ChallengePrep clears the last round, draws props from each bag and picks the guess
 * element, then StepPop spawns the props one by one at shuffled locations. While spawning, it tags
 * matches "guesspick" and counts them in guessnum. Reveal numbers each match, stores the count in
 * StateMgr and then runs Dispose, which pops everything away, sets quiz end and calls CleanUp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Challenge1 : MonoBehaviour, IChallenge
{
    public GameObject ph1; // poof animation
    public GameObject ph2; // few confetti
    public GameObject ph_popup; // pop animation

    /// <summary>
    /// Prefab cloned for each revealed match to show its running number.
    /// </summary>
    public CALTETIA_GuessCounter guesscounter;

    // Where items will be placed
    public Vector3[] bag1_locs;
    public Vector3[] bag2_locs;
    public Vector3[] bag3_locs;

    // Bag
    public CALTETIA_Element[] bag1;
    public CALTETIA_Element[] bag2;
    public CALTETIA_Element[] bag3;

    // Items to guess, keyed by bag
    Dictionary<int, List<CALTETIA_Element>> guesslist;
    /// <summary>
    /// When set, bag1's count comes from StateMgr.Stage(6, 15, 3) instead of its location count.
    /// </summary>
    public bool onebagsetup;
    CALTETIA_Element guess;
    /// <summary>
    /// Count of spawned items whose id equals guess.id; PlaceItem increments it.
    /// </summary>
    int guessnum;

    public Vector3 GuessPtrScale;
    public Vector3 GuessPtrOffset;

    public CHALLENGE_TYPE ChallengeType() { return CHALLENGE_TYPE.COUNTING; }

    // Start challenge
    public void StartChallenge() {
        Instantiate(ph1, transform.position, Quaternion.identity);
        StateMgr.instance.state = STATE.STATE_QUIZ_START;
        Invoke("ChallengePrep", 0.5f);
        // GuessTime reads guess, so it has to run after ChallengePrep; difficulty is the extra
        // time in seconds before the guess.
        Invoke("GuessTime", StateMgr.instance.difficulty + 0.5f);
    }

    // Guess time
    public void GuessTime () {
        Debug.Log("challenge guesstime - " + Time.time);
        StateMgr.instance._guesstitle = guess.title;
        StateMgr.instance.state = STATE.STATE_QUIZ_GUESS;
    }

    // CleanUp
    public void CleanUp () {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("guessprop")) Destroy(go);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("guesspick")) Destroy(go);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("guessprop2")) Destroy(go);
        // Emptying the dictionary lets ChallengePrep call Add for keys 1 to 3 again, because
        // Dictionary.Add throws on a duplicate key.
        guesslist.Clear();
        guess = null;
        guessnum = 0;
    }

    // Challenge Prep
    public void ChallengePrep() {
        Debug.Log("challenge start - " + Time.time);

        // CleanUp
        CleanUp();

        // Make props
        List<CALTETIA_Element> props1, props2, props3;
        if (onebagsetup)
            props1 = CALTETIA_Mixer.Mix(bag1, StateMgr.instance.Stage(6, 15, 3), UnityEngine.Random.Range(1, bag1.Length));
        else
            props1 = CALTETIA_Mixer.Mix(bag1, UnityEngine.Random.Range(System.Math.Min(2 + StateMgr.instance.Current.score / 3, bag1_locs.Length), bag1_locs.Length), UnityEngine.Random.Range(1, bag1.Length));
        if (bag2_locs.Length != 0)
            props2 = CALTETIA_Mixer.Mix(bag2, UnityEngine.Random.Range(System.Math.Min(2 + StateMgr.instance.Current.score / 3, bag2_locs.Length), bag2_locs.Length), UnityEngine.Random.Range(1, bag2.Length));
        else
            props2 = new List<CALTETIA_Element>();
        if (bag3_locs.Length != 0)
            props3 = CALTETIA_Mixer.Mix(bag3, UnityEngine.Random.Range(0, bag3_locs.Length), UnityEngine.Random.Range(0, bag3.Length));
        else
            props3 = new List<CALTETIA_Element>();

        // Assign guess list
        guesslist.Add(1, props1);
        guesslist.Add(2, props2);
        guesslist.Add(3, props3);

        // Assign guess : plausible = 30%
        List<int> options = new List<int>();
        // options lists only bags whose prop list is non-empty, so the guess is taken from a bag
        // that has props.
        if (props1.Count > 0) options.Add(0);
        if (props2.Count > 0) options.Add(1);
        if (props3.Count > 0) options.Add(2);
        int _choice = UnityEngine.Random.Range(0, options.Count);
        // dice 71 to 99 (29 of 100 values) takes any element of the bag, which may not have been
        // placed, so the right count can be 0. Otherwise the guess is a placed prop.
        int dice = UnityEngine.Random.Range(0, 100);
        switch (options[_choice]) {
            case 2: guess = dice > 70 ? bag3[UnityEngine.Random.Range(0, bag3.Length)] : props3[UnityEngine.Random.Range(0, props3.Count)]; break;
            case 1: guess = dice > 70 ? bag2[UnityEngine.Random.Range(0, bag2.Length)] : props2[UnityEngine.Random.Range(0, props2.Count)]; break;
            case 0: default: guess = dice > 70 ? bag1[UnityEngine.Random.Range(0, bag1.Length)] : props1[UnityEngine.Random.Range(0, props1.Count)]; break;
        }

        // Pre-select locations and randomize the order
        Dictionary<int, List<int>> locs = new Dictionary<int,List<int>>();
        // StepPop uses and removes the front of each bag's index list, one index per placed item.
        locs.Add(1, CALTETIA_Mixer.MixedIdx(bag1_locs.Length));
    Debug.Log("locs1 : " + CALTETIA_Mixer.printlist(locs[1]));
        locs.Add(2, CALTETIA_Mixer.MixedIdx(bag2_locs.Length));
    Debug.Log("locs2 : " + CALTETIA_Mixer.printlist(locs[2]));
        locs.Add(3, CALTETIA_Mixer.MixedIdx(bag3_locs.Length));
    Debug.Log("locs3 : " + CALTETIA_Mixer.printlist(locs[3]));

        // Stepped Pop
        StartCoroutine(StepPop(locs));

        // End for now
        StateMgr.instance.mgr.SnapShot();
    }

    // Number of items = how many you're guessing
    public int GuessNum() { return guessnum; }

    // Return the guessed item
    public CALTETIA_Element TheGuess() { return guess; }

    // Reveal - check answer
    public void Reveal() {
        Debug.Log("reveal.. guess=" + guess.id + " num=" + guessnum);
        StartCoroutine(StepReveal());
    }

    // Dispose - Begin end
    public void Dispose() {
        StartCoroutine(StepDispose());
    }

    IEnumerator StepReveal() {
        // Only clones tagged as matches by PlaceItem are found, so the loop counts exactly the
        // spawned matches.
        GameObject[] guessed = GameObject.FindGameObjectsWithTag("guesspick");
        int mov = 0;
        // The answer is stored before the 0.7 s steps, so it is ready before the numbering
        // finishes.
        StateMgr.instance._quiz_answer = guessnum;
        while (mov < guessed.Length) {
            yield return new WaitForSeconds(0.7f);
            // Confetti
            if (ph2 != null) {
                GameObject confetti = Instantiate(ph2,
                        guessed[mov].transform.position + new Vector3(0, 0, 0.025f),
                        Quaternion.LookRotation(Vector3.up));
                confetti.tag = "guessprop";
            }
            // Ptr
            Vector3 bagloc = new Vector3(guessed[mov].transform.position.x, guessed[mov].transform.position.y,
                guessed[mov].GetComponent<Collider>().bounds.min.z);
            GameObject go = Instantiate(guesscounter.gameObject, bagloc + GuessPtrOffset, Quaternion.identity);
            go.transform.localScale = GuessPtrScale;
            go.tag = "guessprop";
            go.GetComponent<CALTETIA_GuessCounter>().Set(mov + 1);
            // The tabler's bottom line follows the running count, ending on the total.
            StateMgr.instance.mgr.camgui_tabler.SetBottom((mov + 1).ToString());
            mov++;
        }
        yield return new WaitForSeconds(3f);
        Dispose();
    }

    // Stepped Pop
    IEnumerator StepPop(Dictionary<int, List<int>> locs) {
        foreach (KeyValuePair<int, List<CALTETIA_Element>> kvp in guesslist) {
            foreach (CALTETIA_Element item in kvp.Value) {
                // Because Loc clamps, items beyond the bag's location count all land on the last
                // location.
                PlaceItem(Loc(kvp.Key, locs[kvp.Key].ElementAt(0)), item);
                locs[kvp.Key].RemoveAt(0);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    // Stepped Dispose
    IEnumerator StepDispose() {
        List<GameObject> gos = GameObject.FindGameObjectsWithTag("guessprop").ToList();
                         gos.AddRange(GameObject.FindGameObjectsWithTag("guesspick").ToList());
            // The loop counts down but always takes index 0, so objects go in list order (props,
            // then matches), one every 0.1 s.
            for (int mov = gos.Count - 1; mov >= 0; mov--) {
            yield return new WaitForSeconds(0.1f);
            if (ph_popup != null) Instantiate(ph_popup, gos[0].transform.position, Quaternion.identity);
            Destroy(gos[0]);
            gos.RemoveAt(0);
        }
        // Quiz end is set after everything is removed; CleanUp follows 2 s later.
        StateMgr.instance.state = STATE.STATE_QUIZ_END;
        yield return new WaitForSeconds(2f);
        CleanUp();
    }

    // Given the list of locations for one bag, give the coordinates
    public Vector3 Loc(int bag, int loc) {
        // For example, with 4 locations, loc 6 becomes index min(3, 6) = 3.
        switch (bag) {
            case 2: return bag2_locs[Math.Min(bag2_locs.Length - 1, loc)];
            case 3: return bag3_locs[Math.Min(bag3_locs.Length - 1, loc)];
            case 1: default: return bag1_locs[Math.Min(bag1_locs.Length - 1, loc)];
        }
    }

    // Place item at a location
    void PlaceItem (Vector3 bagloc, CALTETIA_Element item) {
        GameObject go = Instantiate(item.gameObject, bagloc, Quaternion.identity);
        go.transform.parent = transform;
        // Ids are compared instead of references, so a clone matches the bag element it came from.
        if (go.GetComponent<CALTETIA_Element>().id == guess.id) {
            go.tag = "guesspick";
            guessnum++;
        }
        else {
            go.tag = "guessprop";
        }
        if (ph_popup != null)
            Instantiate(ph_popup, bagloc, Quaternion.identity);
    }

    // Use this for initialization
    void Start()
    {
        // Created here, so ChallengePrep and CleanUp must not run before Start.
        guesslist = new Dictionary<int, List<CALTETIA_Element>>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
