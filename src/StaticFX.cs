/*
 * Draws a 64x64 TV-static texture: every few rows are bright stripes, the rest faint noise, and
 * the spacing changes over time.
 */
using UnityEngine;

public class StaticFX : MonoBehaviour {
	Texture2D tex;
	Color32[] pixels;
	Material mat;
	
	public int lineHz=5;
	public float updateHz=5;
	private int cnt;
	// Use this for initialization
	void Start () {
		mat=GetComponent<Renderer>().material;
		
		tex=new Texture2D(64,64);
		Color32 mycolor=new Color32(255,255,255,255);
		pixels=tex.GetPixels32();
		for(int i=0;i<pixels.Length;i++){
			pixels[i]=mycolor;
		}
		tex.SetPixels32(pixels);
		tex.Apply();
		mat.mainTexture=tex;
		cnt=0;
		// The redraw interval is 1/updateHz seconds, so updateHz must not be zero.
		InvokeRepeating("UpdateStatic",0.1f,1/updateHz);
		
	}
	
	void UpdateStatic () {
		
		for(int i=0;i<pixels.Length;i++){
			// A row is bright when (cnt + row) % lineHz is 0, giving alpha 85–104; other rows get
			// 0–24.
			if(((cnt+i/tex.width)%lineHz)==0){
				pixels[i].a=(byte)Random.Range(85,105);
			}else{
				pixels[i].a=(byte)Random.Range(0,25);
			}
		}
		tex.SetPixels32(pixels);
		tex.Apply();
		mat.mainTexture=tex;

		cnt=(cnt+1)%lineHz;
		if(cnt==0){
			// After each full cycle the stripe spacing steps through 6, 7, … 10, then wraps to 1.
			lineHz=1+lineHz%10;
		}
	}
}
