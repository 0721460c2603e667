/*
 * Fills one character icon slot from the values passed to SetIcon and reports clicks and drags
 * through the ClickCheck on the same object. SetIcon sets the icon, experience bar, level,
 * attribute, price and speed mark. It also stores the id and the clamped experience that GetId and
 * CheckLVUP later return, and a negative chara empties the slot instead. CheckDrug and CheckDown
 * read flags that only change inside BtnOn, so they see a press only while CheckClick is being
 * called.
 */
using UnityEngine;

public class CharaIcon : MonoBehaviour
{
	public GameObject Chara;
	public GameObject EXP;
	public GameObject LV;
	public GameObject Back;
	public GameObject Zokusei;
	public GameObject Line;
	public GameObject Line2;
	public GameObject Price;
	public GameObject PriceBack;
	public GameObject SPDMark;
	
	private int		chara_id;
	private float	exp_now;
	public bool		back_view = true;
	
	//==============================
	//■ アイコン設置
	//==============================
	public void SetIcon (int chara, float exp, int lv, int zoku, int id, int price, bool spd)
	{
		chara_id = id;
		
		if (chara >= 0){
			exp_now = (exp < 0) ? 0 : exp;
			if (chara >= Save.data.girl_start_num){
				Chara.GetComponent<Tex>().IconChara (chara);
			} else {
				// Below girl_start_num the icon index gains 128 once lv reaches evo_lv and price
				// is -1; for example, chara 5 at that level gives IconChara(133).
				Chara.GetComponent<Tex>().IconChara (chara + ((lv >= Save.data.evo_lv && price == -1) ? 128 : 0));
			}
			// exp is clamped at 0. Exactly 1 gives frame 0; any other value gives 1 + floor((1 -
			// exp) * 35), so 0.5 gives 18 and 0 gives 36.
			EXP.GetComponent<Tex>().IconEXP ((exp_now != 1) ? 1 + Mathf.FloorToInt((1 - exp_now)*35) : 0);
			// Levels above 99 count from 100 and are tinted red: lv 105 passes 94, while lv 50
			// passes 49.
			LV.GetComponent<Tex>().IconLV (99 - (lv <= 99 ? lv : (lv - 100)));
			LV.GetComponent<Renderer>().material.color = (lv <= 99) ? new Color (1,1,1) : new Color (1,0.3f,0.3f);
			Zokusei.GetComponent<Tex>().IconZokusei (zoku);
			
			Chara.GetComponent<Renderer>().enabled = true;
			EXP.GetComponent<Renderer>().enabled = true;
			Zokusei.GetComponent<Renderer>().enabled = (zoku >= 0) ? true : false;
			LV.GetComponent<Renderer>().enabled = (lv >= 0) ? true : false;
			Back.GetComponent<Renderer>().enabled = back_view;
			GetComponent<Collider>().enabled = true;
			Price.GetComponent<Renderer>().enabled = (price > 0) ? true : false;
			Price.GetComponent<TextMesh>().text		= price.ToString ();
			PriceBack.GetComponent<Renderer>().enabled = (price > 0) ? true : false;
			SPDMark.GetComponent<Renderer>().enabled = spd;
		} else {
			Chara.GetComponent<Renderer>().enabled = false;
			EXP.GetComponent<Renderer>().enabled = false;
			LV.GetComponent<Renderer>().enabled = false;
			Zokusei.GetComponent<Renderer>().enabled = false;
			// A chara of -1 keeps an empty slot that still has its back and can be clicked; any
			// other negative value hides the back and turns the collider off.
			Back.GetComponent<Renderer>().enabled = (chara == -1) ? true : false;
			GetComponent<Collider>().enabled = (chara == -1) ? true : false;
			LineView (0);
			Price.GetComponent<Renderer>().enabled = false;
			PriceBack.GetComponent<Renderer>().enabled = false;
			SPDMark.GetComponent<Renderer>().enabled = false;
		}
	}
	
	//==============================
	//■ ラインビュー
	//==============================
	public void LineView (int num)
	{
		// Any value other than 0, 1 or 2 leaves both lines as they were.
		if (num == 0){
			Line.GetComponent<Renderer>().enabled = false;
			Line2.GetComponent<Renderer>().enabled = false;
		} else if (num == 1){
			Line.GetComponent<Renderer>().enabled = true;
			Line2.GetComponent<Renderer>().enabled = false;
		} else if (num == 2){
			Line.GetComponent<Renderer>().enabled = false;
			Line2.GetComponent<Renderer>().enabled = true;
		}
	}
	
	//==============================
	//■ LVUPチェック
	//==============================
	public bool CheckLVUP ()
	{
		if (exp_now >= 1){
			return true;
		}
		return false;
	}
	
	
	//==============================
	//■ フォーカス
	//==============================
	public void Forcus (bool frag)
	{
		Back.GetComponent<Tex>().IconBack (frag == false ? 0 : 1);
	}
	
	//==============================
	//■ クリックチェック
	//==============================
	public bool CheckClick ()
	{
		// Mode 3 enlarges the icon by 0.2 while it is pressed. The result is true on the call that
		// sees the button released after a press on this icon, then false on the next call.
		GetComponent<ClickCheck>().BtnOn (3);
		return GetComponent<ClickCheck>().OnCheck();
	}
	
	//==============================
	//■ ドラッグチェック
	//==============================
	public bool CheckDrug ()
	{
		return GetComponent<ClickCheck>().OnDrag();
	}
	
	//==============================
	//■ ドロップチェック
	//==============================
	public bool CheckDown ()
	{
		return GetComponent<ClickCheck>().OnCheckDown();
	}
	//==============================
	//■ ドロップチェック
	//==============================
	public bool CheckDrugEnd ()
	{
		return GetComponent<ClickCheck>().OnDrugEnd();
	}
	
	//==============================
	//■ scroll
	//==============================
	public float CheckDrugX ()
	{
		return GetComponent<ClickCheck>().GetDragPosX();
	}
	
	//==============================
	//■ scroll
	//==============================
	public void DrugEnd ()
	{
		GetComponent<ClickCheck>().ClickEnd();
	}
	
	//==============================
	//■ キャラID
	//==============================
	public int GetId ()
	{
		return chara_id;
	}

	//==============================
	//■ ビューチェック
	//==============================
	public bool GetActive ()
	{
		return Chara.GetComponent<Renderer>().enabled;
	}
}
