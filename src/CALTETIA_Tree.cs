/*
 * Builds and animates a tree of lights, one column of ten per player, and registers itself with
 * StateMgr on Awake. Init, StepInit and StepBrilliance create the lights, named "L{player}-{row}"
 * and tagged "lights", along with optional "N{player}" player icons. LightUp, LoadTree and
 * Brilliant find lights only by those names, so a build must run first. ScrapLights removes
 * everything tagged "lights" before each rebuild, and lighting runs in coroutines that pause
 * between lights while spawning particles and sounds.
 */
using UnityEngine;
using System.Collections;

public class CALTETIA_Tree : MonoBehaviour {

	public GameObject _lights;
	public GameObject Player_Icon;

	public Color[] _colors;

	public GameObject ph1;
	public GameObject ph2;

	public GameObject star;
	public ParticleSystem star_pulse;

	public AudioClip[] lightup_sounds;
	public AudioClip lightout_sound;
	bool lightup;

	void Awake() {

		StateMgr.instance.tree = this;

	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Zero intensity stops the star's particle pulse; any other value restarts the pulse if it is
	/// stopped and uses the value as its emission rate.
	/// </summary>
	public void StarPulse(float intensity) {

		if (intensity == 0f) {

			star_pulse.Stop ();
			return;
		}
		if (star_pulse.isStopped == true) {
			star_pulse.Play();

		}

		star_pulse.emissionRate = intensity;


	}

	public void LightUpStar() {

		GameObject go = Instantiate(ph1, star.transform.position, Quaternion.identity);
		go.GetComponent<ParticleSystem>().startColor = Color.yellow;
	}

	/// <summary>
	/// The values in lights are rows of player plyr's column, lit or unlit one at a time with
	/// effects and sound.
	/// </summary>
	public void LightUp(bool on_off, int plyr, int[] lights) {

		StartCoroutine(StepLight(on_off, plyr, true, lights));

	}

	/// <summary>
	/// Negative indices are skipped but still wait; an index of 100 or more lights the star with
	/// the last clip of lightup_sounds. Each step waits 1.5 s with effects and 0.1 s without.
	/// </summary>
	IEnumerator StepLight(bool on_off, int plyr, bool effect, int[] lights) {
		int snd = 0;

		foreach (int i in lights) {
			if (i >= 100) {
				LightUpStar();
				GetComponent<AudioSource>().PlayOneShot(lightup_sounds[lightup_sounds.Length-1]);
			}
			else if (i >= 0) {
				GameObject l = GameObject.Find("L" + plyr + "-" + i);
				l.GetComponent<CALTETIA_Light>().Light(on_off);

				if (effect == true) {
			
					GameObject go = Instantiate(on_off == true?ph1:ph2, l.transform.position, Quaternion.identity);
					go.GetComponent<ParticleSystem>().startColor = _colors[plyr];

					if (on_off == true) {
						// Lit lights cycle through the clips in turn, wrapping to the first clip
						// after the last.
						GetComponent<AudioSource>().PlayOneShot(lightup_sounds[snd]);
						snd = snd + 1;
						if (snd > lightup_sounds.Length - 1) {
							snd = 0;
						}
					}
					else {
						GetComponent<AudioSource>().PlayOneShot(lightout_sound);
					}
				}

			
			}
			yield return new WaitForSeconds(effect==true?1.5f:0.1f);
		}
	}

	/// <summary>
	/// Builds seven columns without icons, so the lights keep their prefab color and state, then
	/// lights all of them row by row.
	/// </summary>
	public void Brilliance() {

		GradualInit (7, false, true);

	}

	public IEnumerator Brilliant() {

		for (int j = 0; j < 10; j++) {
			yield return new WaitForSeconds(0.5f);
			// Relies on seven columns of ten, as Brilliance builds them, and lights one row across
			// every column each half second.
			for (int i = 0; i < 7; i++) {
				GameObject l = GameObject.Find ("L" + i + "-" + j);
				l.GetComponent<CALTETIA_Light>().Light(true);
			}
		}

	}

	public void ScrapLights(bool stoproutines = false) {

		// Stopping coroutines keeps a running StepLight or build from reaching lights that are
		// about to be destroyed.
		if (stoproutines == true)
		    StopAllCoroutines();

		GameObject[] gos =  GameObject.FindGameObjectsWithTag ("lights");
		foreach (GameObject lig in gos) {
			// DestroyImmediate removes the old lights at once, so the lights rebuilt under the
			// same names in this frame are the only ones GameObject.Find can return.
			DestroyImmediate (lig);
		}
	}

	public void Init(int numplayers, bool playericons) {

		ScrapLights ();

		Vector3 pos; Vector3 pos2;
		Collider coll = GetComponent<Collider> ();
		for (int p=0;p<numplayers;p++) {
			// With one player the column runs straight up through the center. Otherwise the bases
			// spread over the full width and the tops over the middle fifth. For 3 players and
			// width 10 starting at x 0, the bases sit at x 0, 5 and 10 and the tops at center - 1,
			// center and center + 1.
			if (numplayers == 1) {
				pos2 = new Vector3 (coll.bounds.center.x, coll.bounds.min.y, transform.position.z - 0.1f);
				pos = new Vector3 (coll.bounds.center.x, coll.bounds.max.y, transform.position.z - 0.1f);
			}
			else {
				pos2 = new Vector3 (coll.bounds.min.x + coll.bounds.size.x * p / (numplayers-1), coll.bounds.min.y, transform.position.z - 0.1f);
				pos = new Vector3 (coll.bounds.center.x - coll.bounds.size.x * 0.1f + coll.bounds.size.x * 0.2f * p / (numplayers-1), coll.bounds.max.y, transform.position.z - 0.1f);
			}

			if (playericons == true) {

				GameObject pl1 = Instantiate (Player_Icon, pos2 + new Vector3 (0, -0.5f, -1), Quaternion.identity);
				pl1.name = "N" + p;
				pl1.tag = "lights";
				pl1.GetComponent<Renderer> ().material.SetTexture ("_MainTex", StateMgr.instance.mgr.playericons [StateMgr.instance.players [p].idx].texture);

				pl1.transform.parent = this.transform;
			}

			for (int c = 0; c < 10; c++) {
				// c / 9 runs from 0 to 1, so row 0 sits at the base and row 9 at the top.
				Vector3 pos3 = pos2 + (pos - pos2) * (c / 9f);
				pos3.z = transform.position.z - 0.75f;

				GameObject l0 = Instantiate (_lights, pos3, Quaternion.identity);
				l0.transform.Rotate (Vector3.forward, Random.Range (-10f, 10f), Space.Self);

				if (playericons == true) {
				
					// With icons, each light takes its player's color and starts unlit.
					CALTETIA_Light l = l0.GetComponent<CALTETIA_Light>();
					l.Colorate (_colors [p]);
					l.Light (false);

				}

				l0.name = "L" + p + "-" + c;
				l0.tag = "lights";

				l0.transform.parent = this.transform;
			}

		} //for

	}

	public void LoadTree() {

		Init (StateMgr.instance.players.Count, true);

		for (int p = 0; p < StateMgr.instance.players.Count; p++) { 
			if (StateMgr.instance.players [p].score >= 0) {
				// A score of n lights rows 0 to n quickly and without effects; a negative score
				// lights nothing.
				int[] ls = new int[StateMgr.instance.players [p].score + 1];
				for (int c = 0; c < ls.Length; c++)
					ls [c] = c;
				StartCoroutine (StepLight (true, p, false, ls));
			}
		}
	}

	public void GradualInit(int num, bool icons, bool brilli) {

		StartCoroutine (StepInit (num, icons, brilli));
	}

	public IEnumerator StepInit(int numplayers, bool playericons, bool brillantize) {
	
		ScrapLights ();

		Vector3 pos; Vector3 pos2;
		Collider coll = GetComponent<Collider> ();
		for (int p = 0; p < numplayers; p++) {
			if (numplayers == 1) {
				pos2 = new Vector3 (coll.bounds.center.x, coll.bounds.min.y, transform.position.z - 0.1f);
				pos = new Vector3 (coll.bounds.center.x, coll.bounds.max.y, transform.position.z - 0.1f);
			} else {
				pos2 = new Vector3 (coll.bounds.min.x + coll.bounds.size.x * p / (numplayers - 1), coll.bounds.min.y, transform.position.z - 0.1f);
				pos = new Vector3 (coll.bounds.center.x - coll.bounds.size.x * 0.1f + coll.bounds.size.x * 0.2f * p / (numplayers - 1), coll.bounds.max.y, transform.position.z - 0.1f);
			}

			if (playericons == true) {
			
				GameObject pl1 = Instantiate (Player_Icon, pos2 + new Vector3 (0, -0.5f, -1), Quaternion.identity);
				pl1.name = "N"+p;
				pl1.tag = "lights";
				pl1.GetComponent<Renderer> ().material.SetTexture ("_MainTex", StateMgr.instance.mgr.playericons [StateMgr.instance.players[p].idx].texture);

				pl1.transform.parent = this.transform;
			}
			// Unlike Init, this pauses half a second after each player's icon before placing that
			// player's lights.
			yield return new WaitForSeconds(0.5f);

			for (int c = 0; c < 10; c++) {
				Vector3 pos3 = pos2 + (pos -pos2) * (c / 9f);
				pos3.z = transform.position.z - 0.75f;

				GameObject l0 = Instantiate(_lights, pos3, Quaternion.identity);
				l0.transform.Rotate (Vector3.forward, Random.Range(-10f,10f), Space.Self);

				if (playericons == true) {
				
					CALTETIA_Light l = l0.GetComponent<CALTETIA_Light>();
					l.Colorate (_colors[p]);
					l.Light (false);
				}
				l0.name = "L"+p+"-"+c;
				l0.tag = "lights";
				l0.transform.parent = this.transform;
			}

		}

		if (brillantize == true)
			StartCoroutine (Brilliant ());
	}

	public IEnumerator StepBrilliance(int numplayers, bool playericons, bool brillantize) {
		
		ScrapLights ();
		Collider coll = GetComponent<Collider> ();
		float scalemulti = 1f;
		// Builds row by row across all players instead of column by column, waiting 0.3 s before
		// each row.
		for (int c=0;c<10;c++) {

			// Lights shrink with height: after row c the multiplier is 1 - (0 + ... + c) / 75, so
			// row 9 gets 1 - 45/75 = 0.4.
			scalemulti -= (c / 75f);
			yield return new WaitForSeconds (0.3f);

			for (int p = 0; p < numplayers; p++) {
				Vector3 pos; Vector3 pos2;
				if (numplayers == 1) {
					pos2 = new Vector3 (coll.bounds.center.x, coll.bounds.min.y, transform.position.z - 0.1f);
					pos = new Vector3 (coll.bounds.center.x, coll.bounds.max.y, transform.position.z - 0.1f);
				} else {
					pos2 = new Vector3 (coll.bounds.min.x + coll.bounds.size.x * p / (numplayers - 1), coll.bounds.min.y, transform.position.z - 0.1f);
					pos = new Vector3 (coll.bounds.center.x - coll.bounds.size.x * 0.1f + coll.bounds.size.x * 0.2f * p / (numplayers - 1), coll.bounds.max.y, transform.position.z - 0.1f);
				}

				if (playericons == true) {

					GameObject pl1 = Instantiate (Player_Icon, pos2 + new Vector3 (0, -0.5f, -1), Quaternion.identity);
					pl1.name = "N" + p;
					pl1.tag = "lights";
					pl1.GetComponent<Renderer> ().material.SetTexture ("_MainTex", StateMgr.instance.mgr.playericons [StateMgr.instance.players [p].idx].texture);

					pl1.transform.parent = this.transform;
				}

				Vector3 pos3 = pos2 + (pos - pos2) * (c / 9f);
				pos3.z = transform.position.z - 0.75f;

				GameObject l0 = Instantiate (_lights, pos3, Quaternion.identity);
				l0.transform.Rotate (Vector3.forward, Random.Range (-10f, 10f), Space.Self);
				l0.transform.localScale = l0.transform.localScale * scalemulti;

				if (playericons == true) {

					CALTETIA_Light l = l0.GetComponent<CALTETIA_Light> ();
					l.Colorate (_colors [p]);
					l.Light (false);
				}
				l0.name = "L" + p + "-" + c;
				l0.tag = "lights";
				l0.transform.parent = this.transform;

			}

		}

		if (brillantize == true)
			StartCoroutine (Brilliant ());
	}

	// Update is called once per frame
	void Update () {
	
	}
}
