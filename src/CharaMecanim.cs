/*
 * Instantiates 24 character models under this object, shows at most one, and drives it through
 * Animator triggers and texture offsets. Make must run first, after which CharaPack holds six
 * entries per model: the root GameObject at i*6, then the face, body, head, hand and skirt
 * transforms found by name. View selects target_obj and hides the rest. Anime only queues a
 * trigger name, which AnimeState fires on the selected model before SetFace matches the face
 * texture to the current Animator state. A value of -1 from View leaves no target, and the calls
 * that act on the selected model then do nothing.
 */
using UnityEngine;
using System.Collections;

public class CharaMecanim : MonoBehaviour
{
	// オブジェクト
	public GameObject ToukoPfab;
	public GameObject FuuroPfab;
	public GameObject KaganyanPfab;
	public GameObject KamitsurePfab;
	public GameObject MeiPfab;
	public GameObject NPfab;
	public GameObject ShikimiPfab;
	public GameObject KasumiPfab;
	public GameObject KatoreaPfab;
	public GameObject BeruPfab;
	public GameObject SerenaPfab;
	public GameObject HarukaPfab;
	public GameObject MikanPfab;
	public GameObject TsutsujiPfab;
	public GameObject TouyaPfab;
	public GameObject ShironaPfab;
	public GameObject KoruniPfab;
	public GameObject AirisuPfab;
	public GameObject JoiPfab;
	
	public GameObject Mob1Pfab;
	public GameObject Mob2Pfab;
	public GameObject Mob3Pfab;
	public GameObject Mob4Pfab;
	public GameObject Mob5Pfab;
	

	private GameObject	Obj;
	private Transform	Obj2;
	/// <summary>
	/// A value of -1 means no model is selected, and only View sets it.
	/// </summary>
	private int			target_obj = -1;
	
	// オブジェクト
	private ArrayList PfabPack = new ArrayList();
	private ArrayList CharaPack = new ArrayList();

	// アニメ
	private string action = string.Empty;
	
	// サムネアニメ用
	private float white_color = 1;
	/// <summary>
	/// This class never assigns it, so it stays 0 and black_ver draws the parts pure black.
	/// </summary>
	private float black_color;
	
	//==========================================
	// ■ 初期化
	//==========================================
	public void Make ()
	{
		PfabPack.Add(ShironaPfab);
		PfabPack.Add(MeiPfab);
		PfabPack.Add(FuuroPfab);
		PfabPack.Add(ToukoPfab);
		PfabPack.Add(JoiPfab);
		PfabPack.Add(HarukaPfab);
		PfabPack.Add(BeruPfab);
		PfabPack.Add(MikanPfab);
		PfabPack.Add(TsutsujiPfab);
		PfabPack.Add(ShikimiPfab);
		PfabPack.Add(SerenaPfab);
		PfabPack.Add(KaganyanPfab);
		PfabPack.Add(KamitsurePfab);
		PfabPack.Add(AirisuPfab);
		PfabPack.Add(KoruniPfab);
		PfabPack.Add(KasumiPfab);
		PfabPack.Add(TouyaPfab);
		PfabPack.Add(NPfab);
		PfabPack.Add(KatoreaPfab);

		PfabPack.Add(Mob1Pfab);
		PfabPack.Add(Mob2Pfab);
		PfabPack.Add(Mob3Pfab);
		PfabPack.Add(Mob4Pfab);
		PfabPack.Add(Mob5Pfab);
		
		for (int loop = 0; loop < PfabPack.Count; loop += 1){
			Obj = Instantiate((GameObject)PfabPack[loop]);
			Obj.transform.parent = transform;
			Obj.transform.localPosition = new Vector3(0,0,0);
			Obj.transform.localEulerAngles = new Vector3(0,0,0);
			// Indices 22 and 23, the last two prefabs added, are scaled to 6.5 instead of 8.
			Obj.transform.localScale = (loop != 22 && loop != 23) ? new Vector3(8,8,8) : new Vector3(6.5f,6.5f,6.5f);
			
			CharaPack.Add(Obj);
			
			// 表情
			Obj2 = Obj.transform.Find("face");
			// Transform.Find returns null when a child is missing, so a null can be stored here.
			// That keeps the six-entry stride, and View skips the nulls.
			CharaPack.Add(Obj2);

			// 体
			Obj2 = Obj.transform.Find("body");
			CharaPack.Add(Obj2);

			// 前髪
			Obj2 = Obj.transform.Find("head");
			CharaPack.Add(Obj2);

			// 手
			Obj2 = Obj.transform.Find("hand");
			CharaPack.Add(Obj2);

			// スカート
			Obj2 = Obj.transform.Find("skirt");
			CharaPack.Add(Obj2);
		}
	}
	
	//==========================================
	// ■ 表示
	//==========================================
	public void View (int num, bool black_ver)
	{
		if (num >= 0){
			target_obj = num;
		} else {
			target_obj = -1;
		}
		for (int loop = 0; loop < (CharaPack.Count/6); loop += 1){
			Obj = (GameObject)CharaPack[loop*6];
			// Clearing every trigger and resetting the speed on all models stops a trigger set
			// earlier from firing when a model is shown again.
			Obj.GetComponent<Animator>().ResetTrigger ("jump");
			Obj.GetComponent<Animator>().ResetTrigger ("end");
			Obj.GetComponent<Animator>().ResetTrigger ("walk");
			Obj.GetComponent<Animator>().ResetTrigger ("damage");
			Obj.GetComponent<Animator>().speed = 1;
			
			// スタンドじゃないと動いちゃうので、停止させる
			if (Obj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash ("Base.Stand")){
				Obj.GetComponent<Animator>().enabled = (loop == num) ? true : false;
			} else {
				Obj.GetComponent<Animator>().enabled = true;
			}
			Obj2 = (Transform)CharaPack[loop*6 + 1];
			if (Obj2 != null){
				// Each part is shown only for the selected model and tinted white_color, or
				// black_color when black_ver is set.
				Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
				Obj2.GetComponent<Renderer>().material.SetColor("_Color", (black_ver == false) ? new Color (white_color,white_color,white_color) : new Color (black_color,black_color,black_color));
			}
			Obj2 = (Transform)CharaPack[loop*6 + 2];
			if (Obj2 != null){
				Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
				Obj2.GetComponent<Renderer>().material.SetColor("_Color", (black_ver == false) ? new Color (white_color,white_color,white_color) : new Color (black_color,black_color,black_color));
			}
			Obj2 = (Transform)CharaPack[loop*6 + 3];
			if (Obj2 != null){
				Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
				Obj2.GetComponent<Renderer>().material.SetColor("_Color", (black_ver == false) ? new Color (white_color,white_color,white_color) : new Color (black_color,black_color,black_color));
			}
			Obj2 = (Transform)CharaPack[loop*6 + 4];
			if (Obj2 != null){
				Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
				Obj2.GetComponent<Renderer>().material.SetColor("_Color", (black_ver == false) ? new Color (white_color,white_color,white_color) : new Color (black_color,black_color,black_color));
			}
			Obj2 = (Transform)CharaPack[loop*6 + 5];
			if (Obj2 != null){
				Obj2.GetComponent<Renderer>().enabled = (loop == num) ? true : false;
				// When black_ver is not set, the skirt uses a fixed white instead of white_color.
				Obj2.GetComponent<Renderer>().material.SetColor("_Color", (black_ver == false) ? new Color (1,1,1) : new Color (black_color,black_color,black_color));
			}
		}
	}
	
	//==========================================
	// ■ アニメ
	//==========================================
	public void AnimeState ()
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*6];
			// アニメ
			if (action != string.Empty){
				// Clearing action after SetTrigger makes a queued trigger fire only once. A name
				// queued by Anime while no model is selected stays pending until a later
				// AnimeState has a target.
				Obj.GetComponent<Animator>().SetTrigger (action);
				action = string.Empty;
			}
		}
		SetFace ();
	}
	
	//==========================================
	// ■ アニメ設定
	//==========================================
	public void Anime (string act)
	{
		// アニメ
		action = act;
	}
	
	//==========================================
	// ■ アニメ解除
	//==========================================
	public void AnimeReset (string act)
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*6];
			Obj.GetComponent<Animator>().ResetTrigger (act);
		}
	}
	
	public void AnimeResetAll ()
	{
		for (int loop = 0; loop < (CharaPack.Count/6); loop += 1){
			Obj = (GameObject)CharaPack[loop*6];
			Obj.GetComponent<Animator>().ResetTrigger ("jump");
			Obj.GetComponent<Animator>().ResetTrigger ("end");
			Obj.GetComponent<Animator>().ResetTrigger ("walk");
			Obj.GetComponent<Animator>().ResetTrigger ("damage");
			// Every model is sent to stand, and the queued action is cleared so the next
			// AnimeState fires nothing.
			Obj.GetComponent<Animator>().SetTrigger ("stand");
			Obj.GetComponent<Animator>().speed = 1;
		}
		action = string.Empty;
	}
	
	//==========================================
	// ■ アニメチェック
	//==========================================
	public bool CheckAnimeNow (string act)
	{
		bool ret = false;
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*6];
			// Compares against the full state path, so act "Walk" checks Base.Walk. The result is
			// false when nothing is selected.
			ret = Obj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash ("Base." + act);
		}
		return ret;
	}
	
	//==========================================
	// ■ 表情テクスチャ
	//==========================================
	public void SetFace ()
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*6];
			Obj2 = (Transform)CharaPack[target_obj*6 + 1];
			
			Vector2 stand = new Vector2 (0.0f ,0.0f );
			Vector2 touch = new Vector2 (0.1875f ,0.0f );
			Vector2 happy = new Vector2 (0.375f ,0.0f );
			
			AnimatorStateInfo state = Obj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			// Stand shows the face at offset 0.375; Jump, Walk2, WalkDamage and End show the one
			// at 0.1875; Walk shows the one at 0. Any other state keeps the face that was last
			// set.
			if (state.fullPathHash == Animator.StringToHash ("Base.Stand")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", happy);
			} else if (state.fullPathHash == Animator.StringToHash ("Base.Jump")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", touch);
			} else if (state.fullPathHash == Animator.StringToHash ("Base.Walk")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", stand);
			} else if (state.fullPathHash == Animator.StringToHash ("Base.Walk2")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", touch);
			} else if (state.fullPathHash == Animator.StringToHash ("Base.WalkDamage")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", touch);
			} else if (state.fullPathHash == Animator.StringToHash ("Base.End")){
				Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", touch);
			}
		}
	}
	
	//==========================================
	// ■ 服テクスチャ
	//==========================================
	public void SetBody (int num)
	{
		if (target_obj >= 0){
			// Each step of num moves the body and hand textures 0.25 along x, so num 2 gives an
			// offset of 0.5. Head and skirt are left unchanged.
			Vector2 first_pos = new Vector2 (num*0.25f ,0.0f );
			Obj2 = (Transform)CharaPack[target_obj*6 + 2];
			Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", first_pos);
			Obj2 = (Transform)CharaPack[target_obj*6 + 4];
			Obj2.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", first_pos);
		}
	}
	
	public void WalkSpeed (float speed)
	{
		if (target_obj >= 0){
			Obj = (GameObject)CharaPack[target_obj*6];
			// This scales the whole Animator rather than one clip, and View and AnimeResetAll set
			// it back to 1.
			Obj.GetComponent<Animator>().speed = speed;
		}
	}
}
