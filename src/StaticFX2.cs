/*
 * Plays a single pass of TV static: one bright line sweeps across a 128x128 texture while the
 * noise fades, and the object can destroy itself at the end.
 */
using UnityEngine;
using System.Collections;

public class StaticFX2 : MonoBehaviour {
	Texture2D tex;
	Color32[] pixels;
	Material mat;
	
	public int lineHz=5;
	public int linespeed=1;
	public float intensity=25;
	public bool kill_me=false;

	
	public Color32 baseColor;
	// Use this for initialization
	void Start () {
		mat=GetComponent<Renderer>().material;
		
		tex=new Texture2D(128,128);
	
		PlayStatic();	
	}

	/// <summary>
	/// Resets every pixel to baseColor and starts a fresh sweep; each call starts another
	/// coroutine.
	/// </summary>
	public void PlayStatic(){
		pixels=tex.GetPixels32();
		for(int i=0;i<pixels.Length;i++){
			pixels[i]=baseColor;
		}
		tex.SetPixels32(pixels);
		tex.Apply();
		mat.mainTexture=tex;
		
		StartCoroutine(UpdateStatic());

	}
	IEnumerator UpdateStatic() {
		Debug.Log("static");
		float cnt=intensity;
		int line=lineHz;
			
		do{
			for(int i=0;i<pixels.Length;i++){
				if((i/tex.width)==line ){
					pixels[i].a=(byte)Random.Range(3*(int)cnt,4*(int)cnt);
				}else{
					pixels[i].a=(byte)Random.Range(0,(int)(cnt));
				}
			}
			tex.SetPixels32(pixels);
			tex.Apply();
			mat.mainTexture=tex;
			line+=linespeed;
			cnt=(1f-((float)line/tex.height))*intensity;
			yield return new WaitForSeconds(0.1f);
		}while(line<tex.height);
		
		if(kill_me){Destroy(this.gameObject);}
		
	}

}
