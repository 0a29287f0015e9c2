/*
 * A single-bag version of the counting quiz with the same round flow: StartChallenge schedules
 * ChallengePrep, then GuessTime, and Reveal leads on to Dispose. Props are laid out on a grid
 * computed by Loc from ref_pt and ref_sz. Each prop spawns 10 units above its slot and glides down
 * with a Movers component added by PlaceItem. On dispose, movers slide down and back while other
 * tagged objects are moved far away, and CleanUp destroys them one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Challenge_descend : MonoBehaviour, IChallenge
{
    public GameObject ph1; // poof animation
    public GameObject ph2; // few confetti

    public CALTETIA_GuessCounter guesscounter;

    // Where items will be placed
    public Vector3 ref_pt; // upper left corner
    /// <summary>
    /// Loc offsets each slot from ref_pt by whole multiples of this size.
    /// </summary>
    public Vector3 ref_sz; // size of each location

    // Bag
    public CALTETIA_Element[] bag;

    // Items to guess, keyed by bag
    Dictionary<int, List<CALTETIA_Element>> guesslist;
    CALTETIA_Element guess;
    int guessnum;

    public Vector3 GuessPtrScale;
    public Vector3 GuessPtrOffset;

    public CHALLENGE_TYPE ChallengeType() { return CHALLENGE_TYPE.COUNTING; }

    // Start challenge
    public void StartChallenge() {
        Instantiate(ph1, transform.position, Quaternion.identity);
        StateMgr.instance.state = STATE.STATE_QUIZ_START;
        Invoke("ChallengePrep", 0.5f);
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
        var props = CALTETIA_Mixer.Mix(bag, StateMgr.instance.Stage(6, 15, 3), UnityEngine.Random.Range(2, bag.Length));

        // Assign guess list
        guesslist.Add(1, props);
        Debug.Log("guesslist - " + guesslist[1].Count);

        // Assign guess : plausible = 30%
        int dice = UnityEngine.Random.Range(0, 100);
        // dice 71 to 99 takes any bag element, so the guess may have no copies on screen and the
        // answer can be 0.
        guess = dice > 70 ? bag[UnityEngine.Random.Range(0, bag.Length)] : props[UnityEngine.Random.Range(0, props.Count)];

        // Stepped Pop
        StartCoroutine(StepPop());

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
        GameObject[] guessed = GameObject.FindGameObjectsWithTag("guesspick");
        int mov = 0;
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
            Vector3 bagloc = new Vector3(guessed[mov].transform.position.x, guessed[mov].GetComponent<Collider>().bounds.max.y,
                guessed[mov].GetComponent<Collider>().bounds.min.z);
            GameObject go = Instantiate(guesscounter.gameObject, bagloc + GuessPtrOffset, Quaternion.identity);
            go.transform.localScale = GuessPtrScale;
            go.tag = "guessprop";
            go.GetComponent<CALTETIA_GuessCounter>().Set(mov + 1);
            StateMgr.instance.mgr.camgui_tabler.SetBottom((mov + 1).ToString());
            mov++;
        }
        yield return new WaitForSeconds(3f);
        Dispose();
    }

    // Stepped Pop
    IEnumerator StepPop() {
        int mov = 0;
        foreach (KeyValuePair<int, List<CALTETIA_Element>> kvp in guesslist) {
            foreach (CALTETIA_Element item in kvp.Value) {
                // Loc reads guesslist[1].Count, which is final here because ChallengePrep filled
                // the list before starting this coroutine.
                Vector3 v = Loc(mov);
                GameObject go = PlaceItem(v + new Vector3(0, 10, 0), item);
                yield return new WaitForEndOfFrame();
                Movers m = go.GetComponent<Movers>();
                // At speed 2 the drop takes about 0.5 s; on arrival Movers reports to
                // StateMgr.MoveArrived.
                m.speed = 2;
                m.Run(v);
                yield return new WaitForSeconds(0.1f);
                mov++;
            }
        }
    }

    // Stepped Dispose
    IEnumerator StepDispose() {
        var gothem = GameObject.FindGameObjectsWithTag("guessprop").ToList();
                gothem.AddRange(GameObject.FindGameObjectsWithTag("guesspick").ToList());
        foreach (GameObject go in gothem) {
            yield return new WaitForSeconds(0.1f);
            var m = go.GetComponent<Movers>();
            // Confetti and counters have no Movers, so they are moved off to (100, -100, 100)
            // instead.
            if (m == null) {
                // No mover on this object; move it out of view
                go.transform.position = new Vector3(100, -100, 100);
            } else {
                // At speed 5 each slide of 20 down and 5 back takes about 0.2 s.
                m.speed = 5;
                m.Run(go.transform.position + new Vector3(0, -20, -5));
            }
        }
        // Quiz end is set once every object has started leaving; CleanUp destroys them 1 s later.
        StateMgr.instance.state = STATE.STATE_QUIZ_END;
        yield return new WaitForSeconds(1f);
        CleanUp();
    }

    // Given the list of locations for one bag, give the coordinates
    public Vector3 Loc(int idx) {
        // More than 6 items use 3 rows, otherwise 2. For example, 9 items give depth 3 and width
        // 3, so idx 4 maps to row 1, column 1. That slot's z is ref_pt.z + (3 - 1) × 0.25 = +0.5,
        // and later rows get smaller z offsets.
        int depth = guesslist[1].Count > 6 ? 3 : 2;
        int width = guesslist[1].Count / depth;
        int k = idx / width;
        int j = idx % width;
        return new Vector3(ref_pt.x - 0.5f * (width), ref_pt.y - 0.5f * depth, ref_pt.z) + new Vector3((ref_sz.x * (j + 1)), (ref_sz.y * (k + 1)), (depth - k) * 0.25f);
    }

    // Place item at a location
    GameObject PlaceItem(Vector3 bagloc, CALTETIA_Element item) {
        GameObject go = Instantiate(item.gameObject, bagloc, Quaternion.identity);
        // Every spawned item gets a Movers, which StepPop and StepDispose rely on.
        go.AddComponent<Movers>();
        if (go.GetComponent<CALTETIA_Element>().id == guess.id) {
            go.tag = "guesspick";
            guessnum++;
        }
        else {
            go.tag = "guessprop";
        }
        return go;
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
