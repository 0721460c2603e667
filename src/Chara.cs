/*
 * Builds one model per prefab under this object, shows at most one, and drives it through legacy
 * Animation clips. Make must run first because it fills CharaPack with pairs: the instantiated
 * root at i*2 and its U_Char body transform at i*2+1. View picks the visible body and records
 * target_obj, which Anime, TouchAnime, WalkSpeed and StopAnime use to find the root. action keeps
 * the last requested name so that TouchAnime can loop the touch clips.
 */
using UnityEngine;
using System.Collections;

public class Chara : MonoBehaviour
{
	// オブジェクト
	public GameObject ToukoPfab;
	public GameObject FuuroPfab;
	public GameObject KaganyanPfab;
	public GameObject KamitsurePfab;
	public GameObject MeiPfab;

	private int		target_obj;
	private GameObject	Obj;
	private Transform	Obj2;
	
	
	// オブジェクト
	private ArrayList PfabPack = new ArrayList();
	private ArrayList CharaPack = new ArrayList();

	// アニメ
	private string action = string.Empty;
	
	//==========================================
	// ■ 初期化
	//==========================================
	public void Make ()
	{
		PfabPack.Add(ToukoPfab);
		PfabPack.Add(FuuroPfab);
		PfabPack.Add(KaganyanPfab);
		PfabPack.Add(KamitsurePfab);
		PfabPack.Add(MeiPfab);
		
		for (int loop = 0; loop < PfabPack.Count; loop += 1){
			Obj = Instantiate((GameObject)PfabPack[loop]);
			Obj.transform.parent = transform;
			Obj.transform.localPosition = new Vector3(0,0,0);
			Obj.transform.localEulerAngles = new Vector3(0,0,0);
			
			CharaPack.Add(Obj);
			
			// 本体
			Obj2 = Obj.transform.Find("U_Char");
			CharaPack.Add(Obj2);
			// Every body starts hidden, and only View turns one on.
			Obj2.GetComponent<Renderer>().enabled = false;
		}
	}
	
	//==========================================
	// ■ 表示
	//==========================================
	public void View (int num)
	{
		// A negative number hides every body below but still sets target_obj to 0, so animation
		// calls keep acting on the first model.
		if (num >= 0){
			target_obj = num;
		} else {
			target_obj = 0;
		}
		for (int loop = 0; loop < (CharaPack.Count/2); loop += 1){
			Obj2 = (Transform)CharaPack[loop*2 + 1];
			Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
			Anime ("stand");
		}
	}
	
	//==========================================
	// ■ アニメ
	//==========================================
	public void Anime (string act)
	{
		if (target_obj >= 0){
			action = act;
			Obj = (GameObject)CharaPack[target_obj*2];
			// A name not listed here is stored in action but starts no clip.
			if (action == "walk"){
				Obj.GetComponent<Animation>().Play ("walk.vmd");
			} else if (action == "stand"){
				Obj.GetComponent<Animation>().Play ("stand_01.vmd");
			} else if (action == "touch"){
				Obj.GetComponent<Animation>().Play ("stand_02.vmd");
			} else if (action == "touch_hand"){
				Obj.GetComponent<Animation>().Play ("stand_05.vmd");
			} else if (action == "touch_jump"){
				Obj.GetComponent<Animation>().Play ("stand_03.vmd");
			} else if (action == "touch_turn"){
				Obj.GetComponent<Animation>().Play ("stand_04.vmd");
			} else if (action == "end"){
				Obj.GetComponent<Animation>().Play ("end_01.vmd");
			} else if (action == "punch"){
				Obj.GetComponent<Animation>().Play ("attack_01.vmd");
			} else if (action == "kick"){
				Obj.GetComponent<Animation>().Play ("attack_02.vmd");
			}
		}
	}
	
	public void TouchAnime ()
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*2];
			// A standing model switches to the touch clip. Once the current clip has ended, touch
			// or touch_jump restarts touch at normal speed, so repeated calls keep it looping.
			if (action == "stand"){
				Anime ("touch");
			}
			if (!Obj.GetComponent<Animation>().isPlaying){
				if (action == "touch") {
					Anime ("touch");
					WalkSpeed (1.0f);
				} else if (action == "touch_jump") {
					Anime ("touch");
					WalkSpeed (1.0f);
				}
			}
		}
	}
	
	public void TouchAnimeSkip ()
	{
		if (action == "touch_jump"){
			// Sets the walk and stand_03 clips to triple speed while touch_jump is the current
			// action.
			WalkSpeed (3.0f);
		}
	}
	
	public void WalkSpeed (float speed)
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*2];
			Obj.GetComponent<Animation>()["walk.vmd"].speed = speed;
			Obj.GetComponent<Animation>()["stand_03.vmd"].speed = speed;
		}
	}
	
	public void StopAnime ()
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*2];
			Obj.GetComponent<Animation>().Stop();
		}
	}
}
