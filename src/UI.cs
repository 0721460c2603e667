/*
 * Runs one mode-switched on-screen interface (battle, touch, map, shop, quest, tittle, story) on
 * top of the Save.data tables. InputData and QuestInputData hand in flat row-major tables. Make
 * builds a fixed pool of icons, and SetView fills that pool from the rows selected by scroll,
 * using the current mode. ViewMode turns renderers and colliders on or off, places the camera and
 * restores each mode's remembered target. The per-call methods (CheckBtn, UICheck, UIView and the
 * *Anime methods) move widgets one step per call and share target_id, scroll, pos and the pooled
 * icons. Make calls SetView, which reads ListData, so InputData has to run first.
 */
using UnityEngine;
using System.Collections;

public class UI : MonoBehaviour {
	public GameObject CharaIconPfab;
	public GameObject SlideBase;
	public GameObject SlideBack;
	public GameObject SlideHelp;
	public GameObject PlayerIcon;
	public GameObject PlayerName;
	public GameObject PlayerATK;
	public GameObject PlayerATKBase;
	public GameObject PlayerStatus;
	public GameObject PlayerLVMax;
	public GameObject PlayerSpeedUP;
	public GameObject MonsterStory1;
	public GameObject MonsterStory2;
	public GameObject MonsterStory3;
	public GameObject ZokuseiBornus;
	public GameObject Bornus;
	public GameObject BornusBack;
	public GameObject BornusATK;
	public GameObject BornusSPD;
	public GameObject BornusLUK;
	public GameObject BornusGET;
	public GameObject BornusATK_num;
	public GameObject BornusSPD_num;
	public GameObject BornusLUK_num;
	public GameObject BornusGET_num;
	public GameObject EnemyIcon;
	public GameObject EnemyHP;
	public GameObject EnemyHPBase;
	public GameObject EnemyStatus;
	public GameObject MoneyNum;
	public GameObject MoneyBase;
	public GameObject BattleNum;
	public GameObject BattleField;
	public GameObject BattleFieldHelp;
	public GameObject HeartMeter;
	public GameObject HeartMeterBase;
	public GameObject BtnAction;
	public GameObject BtnBack;
	public GameObject Field;
	public GameObject Map;
	public GameObject Window;
	public GameObject RunawayBase;
	public GameObject RunawayTime;
	public GameObject START;
	public GameObject GOAL;
	public GameObject RUNAWAY;
	public GameObject PoseBack;
	public GameObject PoseBack2;
	public GameObject Chara2D;
	public GameObject Chara2D_2;
	public GameObject Chara2D_big;
	public GameObject StoryBack;
	public GameObject StoryText;
	public GameObject LoveBack;
	public GameObject LoveText;
	public GameObject LVData;
	public GameObject Tittle;
	public GameObject TittleBack;
	public GameObject BtnLink;
	public GameObject BtnLinkText;
	public GameObject BtnReset;
	public GameObject BtnSound;
	public GameObject BtnHelp;
	public GameObject Dialog;
	public GameObject Help;
	public GameObject VersionName;

	/// <summary>
	/// Flat row-major table: the value for row r, column c sits at r * ListDataWide + c, and the
	/// row count is ListData.Count / ListDataWide with integer division.
	/// </summary>
	private ArrayList ListData;
	private int ListDataWide;
	private ArrayList QuestListData;
	private int QuestListDataWide;

	/// <summary>
	/// Pool of view_num icon objects filled once by Make. SetView and CheckBtn cast each entry back
	/// to GameObject by pool index, not by data row.
	/// </summary>
	ArrayList IconPack = new ArrayList();
	Vector3 pos;
	/// <summary>
	/// Horizontal gap between neighbouring icons. The list recycles icons by moving SlideBase by 2
	/// * interval (2.8) and changing scroll by 2.
	/// </summary>
	float interval = 1.4f;

	/// <summary>
	/// Data row shown by pool icon 0, so icon i shows row i + scroll. Starting at -2 leaves icons 0
	/// and 1 past the front of the list, and SetView gives them the empty icon.
	/// </summary>
	int scroll = -2;

	int view_num = 16;

	/// <summary>
	/// While true, a press on an icon cannot change the selection. SetView with reset sets it, and
	/// a fresh press in CheckBtn clears it.
	/// </summary>
	private bool click_end;

	GameObject Obj;
	GameObject Obj2;

	Vector3 camera_pos=new Vector3(0,0,0);

	/// <summary>
	/// money_view chases Save.data.money in steps of money_add, which doubles on each call.
	/// money_anime counts down from 50 to its idle value of -50 to drive the bounce.
	/// </summary>
	int money_view=0;
	int money_add=1;
	int money_anime=-50;
	bool money_anime_on;

	float map_y=0;

	float camera_size;
	private float camera_anime_now;
	private float camera_anime;
	
	/// <summary>
	/// Selected entry in the current mode, as returned by CharaIcon.GetId. SetView compares it with
	/// each icon's id to place the focus.
	/// </summary>
	private int target_id;
	private int target_icon;

	string mode="";

	/// <summary>
	/// Per-mode remembered selections that ViewMode copies back into target_id. For shop_target_id,
	/// -1 means nothing is picked, so no window is shown.
	/// </summary>
	private int map_target_id;
	private int quest_target_id;
	private int battle_target_id;
	private int shop_target_id = -1;

	private bool enemy_data_view = true;

	/// <summary>
	/// Scale of the heart meter. Its rest value 0.5 is compared exactly in BattleEnd, which is why
	/// EnemyHeart snaps to it.
	/// </summary>
	private float heart_size = 0.5f;
	/// <summary>
	/// Heart value shown, in tenths, so it counts toward now * 10.
	/// </summary>
	private int heart_now;

	private bool runaway_data_view = true;
	
	private bool chara2d_view;
	private int chara_id = 0;

	private bool money2d_view;
	private bool money2d_view2;

	private int love_anime;

	private int view_anime;
	private int view_wait_anime;

	private int spot_x;
	private int spot_y;
	private int qu_spot_x;
	private int qu_spot_y;
	/// <summary>
	/// flick_speed is the inertial slide per call. The drug_x_pre fields keep the last five
	/// CheckDrugX samples, with drug_x_pre the newest and drug_x_pre5 the oldest.
	/// </summary>
	private float flick_speed;
	private float drug_x_pre;
	private float drug_x_pre2;
	private float drug_x_pre3;
	private float drug_x_pre4;
	private float drug_x_pre5;

	private bool scroll_tap;

	private bool BackKey;

	/// <summary>
	/// Smoothed fraction drawn as the enemy HP bar width.
	/// </summary>
	private float hp_per_now = 1f;

	private int map_lv;
	private int time_id;

	private bool click_first = true;
	/// <summary>
	/// Distance across the last five drag samples that separates a tap from a drag.
	/// </summary>
	private float click_renge = 0.3f;
	
	/// <summary>
	/// x of SlideBase at rest. CheckBtn wraps the list when SlideBase moves more than 2 * interval
	/// left of it or any distance right of it.
	/// </summary>
	private float left_pos=-8.27f;

	private int pre_target_id = -1;

	/// <summary>
	/// Stores the caller's ArrayList reference rather than a copy, so later changes to that list
	/// show on the next SetView.
	/// </summary>
	public void InputData(ArrayList Data,int wide,int line){
		ListData = Data;
		ListDataWide = wide;
	}
	public void QuestInputData(ArrayList Data,int wide,int line){
		QuestListData = Data;
		QuestListDataWide = wide;
	}

	
	// Use this for initialization

	
	public void Make () {
		// Lays the icons out in a zigzag under SlideBase: x = i * 1.4, y = 0 for even i and 2.8
		// for odd i. For example, i = 3 sits at (4.2, 2.8).
		for (int i = 0; i < view_num; i++) {

			Obj = Instantiate (CharaIconPfab);

			// The parent is set before localPosition so the position is taken relative to
			// SlideBase.
			Obj.transform.parent = SlideBase.transform;
			Obj.transform.localPosition = new Vector3 (i * interval, i % 2 * 2.8f, 0);
			Obj.transform.localEulerAngles = new Vector3 (0, 180f, 0);
			Obj.GetComponent<CharaIcon> ().LineView (i % 2 + 1);
			IconPack.Add(Obj);
		}
		PlayerIcon.GetComponent<CharaIcon> ().SetIcon (25, 0, 10,0,-1,0,false);
		EnemyIcon.GetComponent<CharaIcon> ().SetIcon (26, 0, 10,0,-1,0,false);
		PlayerName.GetComponent<Tex> ().Text8 (0, "monster");
		// Caches the rest position of SlideBase. CheckBtn uses it as the origin when it offsets
		// the list during a drag.
		pos = SlideBase.transform.localPosition;

		// mode is still "" here unless ViewMode ran earlier, so SetView takes its default branch.
		SetView (false,mode);
		map_target_id = Save.data.map_target;
		BornusATK.GetComponent<Tex>().IconTarget(0);
		BornusSPD.GetComponent<Tex>().IconTarget(1);
		BornusLUK.GetComponent<Tex>().IconTarget(2);
		BornusGET.GetComponent<Tex>().IconTarget(3);
		ZokuseiBornus.GetComponent<Tex>().percent(5);

	}
	
	/// <summary>
	/// Refills every pooled icon for data row i + scroll according to mode, then sets its LineView
	/// and focus. For example, with scroll = 6, icon 3 shows row 9, read from ListData starting at
	/// 9 * ListDataWide.
	/// </summary>
	public void SetView (bool reset,string mode) {
		bool target_flag = false;
		for (int i = 0; i < view_num; i++) {
			Obj = (GameObject)IconPack [i];

			// reset ends each icon's drag state and sets click_end, so a press that began before
			// the list shifted cannot select the wrong row.
			if(reset){
				Obj.GetComponent<CharaIcon>().DrugEnd();
				click_end = true;
			}

			// Rows before 0 or at or past the row count fall to the final else and get the empty
			// icon.
			if ((i + scroll) * ListDataWide >= 0 && (i + scroll) * ListDataWide < ListData.Count) {
				if(mode=="battle"){
					int check = 0;
					int monster_data_num = Save.data.monster_data.Count;
					// Converts the list row into a monster_data row. Rows below enemy_end_num map
					// directly, and later rows are shifted by girl_start_num - enemy_end_num. With
					// enemy_end_num 20 and girl_start_num 30, row 22 reads monster_data row 32.
					// ViewMode applies the inverse.
					int data_num = (i + scroll) < Save.data.enemy_end_num ? (i + scroll) : ((i + scroll) + Save.data.girl_start_num - Save.data.enemy_end_num);
					// monster_data is read only when the row exists; otherwise check stays 0 and
					// the placeholder is shown.
					if(monster_data_num>data_num * Save.data.monster_data_wide){
						check = (int)Save.data.monster_data[data_num * Save.data.monster_data_wide];
					}
					// The first monster_data column is also read as the level below, so a level of
					// 0 shows the placeholder icon.
					if(check == 0){
						Obj.GetComponent<CharaIcon> ().SetIcon (-1, -1, 0,0,data_num,0,false);
						Obj.GetComponent<CharaIcon> ().LineView (0);
					}else{
						int lv = (int)Save.data.monster_data [data_num * Save.data.monster_data_wide];
						int exp = (int)Save.data.monster_data [data_num * Save.data.monster_data_wide + 1];
						// The last argument is true when list column 11 equals column 1 of the
						// current quest row.
						Obj.GetComponent<CharaIcon> ().SetIcon ((int)ListData [(i + scroll) * ListDataWide], RateExp (lv, exp), lv,(int)ListData [(i + scroll) * ListDataWide + 4],data_num,-1,GetQuestData(1)==(int)ListData [(i + scroll) * ListDataWide + 11]);
						Obj.GetComponent<CharaIcon> ().LineView (0);
					}
				}else if(mode=="map"){
					// Column 6 names a quest row. The entry is shown only when the first
					// quest_data field of that quest is nonzero.
					int search=(int)ListData[(i + scroll) * ListDataWide + 6];
					if((int)Save.data.quest_data[search * Save.data.quest_data_wide]==0){
						Obj.GetComponent<CharaIcon>().SetIcon(-1,-1,0,0,i + scroll,0,false);
						Obj.GetComponent<CharaIcon>().LineView(0);
					}else{
						// Progress is the map_data value divided by 100, so 50 gives 0.5.
						Obj.GetComponent<CharaIcon>().SetIcon((int)ListData [(i + scroll) * ListDataWide],(int)Save.data.map_data[(i + scroll) * Save.data.map_data_wide]/100.0f,(int)ListData [(i + scroll) * ListDataWide + 2],(int)ListData [(i + scroll) * ListDataWide + 1],i + scroll,0,false);
					}
				}else if(mode=="quest"){
					// Column 8 names the gating quest. Progress is 0 while the quest's first field
					// is 1 or less; otherwise it is the second field times 0.01. For example,
					// status 2 with 75 gives 0.75.
					int search=(int)ListData[(i + scroll) * ListDataWide + 8];
					if((int)Save.data.quest_data[search * Save.data.quest_data_wide]==0){
						Obj.GetComponent<CharaIcon>().SetIcon(-1,-1,0,0,i + scroll,0,false);
						Obj.GetComponent<CharaIcon>().LineView(0);
					}else{
						Obj.GetComponent<CharaIcon>().SetIcon((int)ListData [(i + scroll) * ListDataWide],((int)Save.data.quest_data[search * Save.data.quest_data_wide]<=1?0f:0.01f)*(int)Save.data.quest_data[search * Save.data.quest_data_wide+1],(int)ListData [(i + scroll) * ListDataWide + 2],(int)ListData [(i + scroll) * ListDataWide + 1],i + scroll,0,false);
					}
				}else if(mode=="shop"){
					// Column 3 names an item and column 7 names a gating quest, where -1 means no
					// gate. An entry is offered only when the gate quest's first field is 2 and
					// the item's first item_data field is 0.
					int search2=(int)ListData[(i + scroll) * ListDataWide + 3];
					int search=(int)ListData[(i + scroll) * ListDataWide + 7];

					if(search !=-1 && (int)Save.data.quest_data[search * Save.data.quest_data_wide]!=2){
						Obj.GetComponent<CharaIcon>().SetIcon(-1,-1,0,0,i + scroll,0,false);
					}else if((int)Save.data.item_data[search2 * Save.data.item_data_wide]==0){
						Obj.GetComponent<CharaIcon>().SetIcon((int)ListData [(i + scroll) * ListDataWide],-1,-1,(int)ListData [(i + scroll) * ListDataWide + 1],i + scroll,(int)ListData [(i + scroll) * ListDataWide + 2],false);
					}else{
						Obj.GetComponent<CharaIcon>().SetIcon(-1,-1,0,0,i + scroll,0,false);
					}
				}else if(mode=="tittle"){
					Obj.GetComponent<CharaIcon> ().SetIcon (-2, -1, 0,0,i + scroll,0,false);
				}else{
					Obj.GetComponent<CharaIcon> ().SetIcon ((int)ListData [(i + scroll) * ListDataWide], -1,(int)ListData [(i + scroll) * ListDataWide + 2],(int)ListData [(i + scroll) * ListDataWide + 1],i + scroll,0,false);
				}
				// tittle and shop rows use LineView 0, and battle rows already got it above. Other
				// modes give the last row LineView 0 and alternate the rest. With ListDataWide 21
				// and Count 210, row 9 gives (9 + 1) * 21 = 210 and takes LineView 0.
				if(mode == "tittle"){
					Obj.GetComponent<CharaIcon> ().LineView (0);
				}else if(mode == "shop"){
					Obj.GetComponent<CharaIcon> ().LineView (0);
				}else if(mode != "battle"){
					if((i + scroll+1)*ListDataWide==ListData.Count){
						Obj.GetComponent<CharaIcon> ().LineView (0);
					}else{
						Obj.GetComponent<CharaIcon> ().LineView (i % 2 + 1);
					}
				}
				if (target_id == (Obj.GetComponent<CharaIcon> ().GetId ())) {
					Obj.GetComponent<CharaIcon> ().Forcus (true);
					// Puts SlideHelp at a fixed offset from the focused icon.
					SlideHelp.transform.localPosition = Obj.transform.localPosition+new Vector3(1.35f, 1.17f, -1);
					target_flag = true;
				}  else {
					Obj.GetComponent<CharaIcon> ().Forcus (false);
				}
			} else {
				Obj.GetComponent<CharaIcon> ().SetIcon (-2,-1,1,0,-1,0,false);
			}
		}
		// When the selected row is not on screen, SlideHelp is parked at a fixed x left of the
		// list.
		if (!target_flag) {
			SlideHelp.transform.localPosition = new Vector3(-8.05f, 1.17f, -1);
		} 
	}

	/// <summary>
	/// Returns how far exp + 1 sits between the totals for lv and lv + 1, clamped to 0..1. For lv 2
	/// and exp 14: (15 - 9.6) / (32.4 - 9.6) ≈ 0.237. Writing the test as !(rate &gt;= 0) also
	/// sends a NaN rate to 0.
	/// </summary>
	public float RateExp(int lv,int exp){
		exp++;
		float rate = (exp-MaxExp(lv))/(MaxExp(lv+1)-MaxExp(lv));
		return !(rate>=0)?0:((rate<1)?rate:1);
	}

	/// <summary>
	/// Cumulative experience threshold 1.2 * lv³, so lv 10 needs 1200.
	/// </summary>
	public float MaxExp(int lv){
		return Mathf.Pow (lv, 3) * 1.2f;
	}

	/// <summary>
	/// Raises battle_lv while battle_exp + 1 reaches the next threshold, so several levels can be
	/// gained in one call. At the zokusei_lv cap, exp is set to floor(MaxExp(lv + 1)) - 1 and
	/// written back to the monster_data row of battle_target_id. For example, at cap level 2 with
	/// exp 40, exp becomes 32 - 1 = 31, and the loop ends.
	/// </summary>
	public void CheckLVUP(){
		bool lv_up = true;
		int battle_exp = Save.data.battle_exp+1;
		// lv_up only turns false in the capped branch, which guarantees the loop stops even though
		// the local battle_exp is not updated.
		while (MaxExp(1+Save.data.battle_lv)<=battle_exp && lv_up!=false) {

			if(Save.data.battle_lv<(int)Save.data.zokusei_lv[Save.data.battle_zoku]){
				Save.data.battle_lv++;
				SE.sedata.GetComponent<SE>().Play(6);
			}else{
				Save.data.battle_exp=Mathf.FloorToInt(MaxExp(Save.data.battle_lv+1))-1;
				Save.data.monster_data[Save.data.monster_data_wide*battle_target_id+1]=Save.data.battle_exp;
				lv_up = false;
			}
		}

		PlayerLVMax.GetComponent<Renderer> ().enabled = (Save.data.battle_lv==(int)Save.data.zokusei_lv[Save.data.battle_zoku]);
	}

	public void LVDataViewSet(){
		LVData.GetComponent<LVData> ().SetData ();
	}

	/// <summary>
	/// num2 equal to 18 swaps Chara2D_2 for Chara2D_big and skips the Chara2D texture call. black
	/// tints whichever one is shown to black instead of white.
	/// </summary>
	public void StoryView(bool view,int num,int num2,bool black){
		StoryBack.GetComponent<Renderer> ().enabled = (view);
		StoryText.GetComponent<Renderer> ().enabled = (view);
		StoryText.GetComponent<Tex> ().story (num);
		StoryBack.GetComponent<Collider> ().enabled = (view);
		if (num2 != 18) {
			Chara2D_2.GetComponent<Renderer> ().enabled = (view);
			Chara2D_big.GetComponent<Renderer> ().enabled = (false);
			Chara2D_2.GetComponent<Tex> ().Chara2D (num2);
			Chara2D_2.GetComponent<Renderer> ().material.color = 
					black ? new Color (0, 0, 0) : new Color (1, 1, 1);
		} else {
			Chara2D_big.GetComponent<Renderer> ().enabled = (view);
			Chara2D_2.GetComponent<Renderer> ().enabled = (false);
			Chara2D_big.GetComponent<Renderer> ().material.color = 
					black ? new Color (0, 0, 0) : new Color (1, 1, 1);
		}
	}

	/// <summary>
	/// Each call moves the shown money toward Save.data.money with a doubling step and clamps at
	/// the target. From 0 to 100 it shows 2, 6, 14, 30, 62 and then 100, six calls in all.
	/// </summary>
	public void UIView(){
		if (money_view > Save.data.money) {
			money_add *= 2;
			money_view -= money_add; 
			money_anime_on = true;
			if (money_view < Save.data.money) {
				money_view = Save.data.money;
			}
		} else if (money_view < Save.data.money) {
			money_add *= 2;
			money_view += money_add; 
			money_anime_on = true;
			if (money_view > Save.data.money) {
				money_view = Save.data.money;
			}
		} else {
			money_add = 1;
			if(money_anime_on){
				money_anime = 50;
				money_anime_on = false;
			}
		}
		MoneyNum.GetComponent<TextMesh> ().text = money_view.ToString ();
		// The bounce subtracts 5 per call, from 50 down to -50, which takes 20 calls. The factor
		// 0.5 - |money_anime / 100| peaks at money_anime 0, adding 0.2 to the y scale and 0.7 to
		// the y position. SE Play(0) fires on the call that reaches 40, the second call of the
		// bounce.
		if (money_anime > -50) {
			money_anime -= 5;
			MoneyNum.transform.localScale = new Vector3(0.1243246f, ((0.5f - Mathf.Abs(money_anime / 100f)) * 0.4f) + 0.2486492f, 1);
			MoneyNum.transform.localPosition = new Vector3(-0.6950007f, 0.5350018f + ((0.5f - Mathf.Abs(money_anime / 100f)) * 1.4f), 0.1650026f);
			if(money_anime==40){
				SE.sedata.GetComponent<SE>().Play(0);
			}
		}

		BattleNum.GetComponent<TextMesh> ().text = Save.data.battle_now+"/"+Save.data.battle_max;

	}

	/// <summary>
	/// Switches the whole interface to mode_data. Each branch sets the full set of renderers and
	/// colliders, so a mode does not depend on the previous one. The shared tail then places the
	/// camera and realigns scroll to the selected row.
	/// </summary>
	public void ViewMode(string mode_data){
		mode = mode_data;

		if (mode == "battle") {
			// target_id is set before SetView so the focus lands on the remembered battle row.
			target_id = battle_target_id;
			pre_target_id = battle_target_id;
			SlideBack.GetComponent<Renderer>().enabled=true;
			SetView(false, mode);

			PlayerName.GetComponent<Renderer>().enabled=true;
			PlayerATK.GetComponent<Renderer>().enabled=true;
			PlayerATKBase.GetComponent<Renderer>().enabled=true;
			PlayerLVMax.GetComponent<Renderer>().enabled=(Save.data.battle_lv==(int)Save.data.zokusei_lv[Save.data.battle_zoku]);
			ZokuseiBornus.GetComponent<Renderer>().enabled=true;

			EnemyHP.GetComponent<Renderer>().enabled=true;
			EnemyHPBase.GetComponent<Renderer>().enabled=true;
			BattleNum.GetComponent<Renderer>().enabled=true;
			BattleField.GetComponent<Renderer>().enabled=true;
			BattleFieldHelp.GetComponent<Renderer>().enabled=true;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			// The runaway widgets are shown only when battle_time_max is not -1.
			RunawayBase.GetComponent<Renderer>().enabled=(Save.data.battle_time_max!=-1);
			RunawayTime.GetComponent<Renderer>().enabled=(Save.data.battle_time_max!=-1);

			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=false;
			Tittle.GetComponent<Renderer>().enabled=false;
			TittleBack.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Renderer>().enabled=false;
			BtnLinkText.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Collider>().enabled=false;
			BtnSound.GetComponent<Renderer>().enabled=false;
			BtnSound.GetComponent<Collider>().enabled=false;
			BtnReset.GetComponent<Renderer>().enabled=false;
			BtnReset.GetComponent<Collider>().enabled=false;
			BtnHelp.GetComponent<Renderer>().enabled=false;
			BtnHelp.GetComponent<Collider>().enabled=false;

			BtnBack.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Collider>().enabled=true;
			VersionName.GetComponent<Renderer>().enabled=false;


			// -2 keeps Chara2DAnime from sliding the picture in, and unlike -1 it does not hide
			// the heart meter.
			chara_id = -2;
			Chara2DView(true);

			Money2DView(true);

			StoryView(false,0,0,false);

			LVData.GetComponent<LVData> ().View(false);
			
			Field.GetComponent<Field> ().PlayerView (Save.data.battle_player);
			Field.GetComponent<Field> ().SetEnemyPos (mode);
			BattleField.GetComponent<Tex> ().IconZokusei(GetQuestData(1));

			Map.GetComponent<Map>().View(false);
			Map.GetComponent<Map>().TargetView(false);
			Map.GetComponent<Map>().TurnAuto(false);

			BtnAction.GetComponent<Tex>().TapAdvice(0);
			// camera_pos is also the rest point that ImpactCameraAnime shakes around.
			camera_pos=new Vector3(44.4f,37.52f,15.5f);
			Camera.main.transform.localEulerAngles = new Vector3(9.45f,236.22f*1f,0);
			camera_size=17.2f;
			Camera.main.orthographicSize = camera_size;
			WindowView(false,-1,-1,-1);
			// Column 22 of the quest row, when not -1, opens help entry column 22 at position
			// column 23.
			if(GetQuestData(22)!=-1){
				HelpOn(GetQuestData(22),GetQuestData(23));
			}else{
				HelpOff();
			}
		} else if (mode == "touch") {

			SlideBack.GetComponent<Renderer>().enabled=false;
			// Touch mode blanks every pooled icon and both portrait icons instead of calling
			// SetView.
			for (int i = 0; i < view_num; i++) {
				Obj = (GameObject)IconPack [i];
				Obj.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			}

			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			EnemyIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);

			PlayerName.GetComponent<Renderer>().enabled=false;
			PlayerATK.GetComponent<Renderer>().enabled=false;
			PlayerATKBase.GetComponent<Renderer>().enabled=false;
			PlayerLVMax.GetComponent<Renderer>().enabled=false;
			ZokuseiBornus.GetComponent<Renderer>().enabled=false;
			
			EnemyHP.GetComponent<Renderer>().enabled=false;
			EnemyHPBase.GetComponent<Renderer>().enabled=false;
			START.GetComponent<Renderer>().enabled=false;
			GOAL.GetComponent<Renderer>().enabled=false;
			RUNAWAY.GetComponent<Renderer>().enabled=false;
			BattleNum.GetComponent<Renderer>().enabled=false;
			BattleField.GetComponent<Renderer>().enabled=false;
			BattleFieldHelp.GetComponent<Renderer>().enabled=false;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			RunawayBase.GetComponent<Renderer>().enabled=false;
			RunawayTime.GetComponent<Renderer>().enabled=false;
			
			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=false;
			Tittle.GetComponent<Renderer>().enabled=false;
			TittleBack.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Renderer>().enabled=false;
			BtnLinkText.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Collider>().enabled=false;
			BtnSound.GetComponent<Renderer>().enabled=false;
			BtnSound.GetComponent<Collider>().enabled=false;
			BtnReset.GetComponent<Renderer>().enabled=false;
			BtnReset.GetComponent<Collider>().enabled=false;
			BtnHelp.GetComponent<Renderer>().enabled=false;
			BtnHelp.GetComponent<Collider>().enabled=false;
			
			BtnBack.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Renderer>().enabled=false;
			SlideHelp.GetComponent<Collider>().enabled=false;
			VersionName.GetComponent<Renderer>().enabled=false;
			Chara2DView(false);
			Money2DView(true);

			Money2DView2(true);

			StoryView(false,0,0,false);
			
			LVData.GetComponent<LVData> ().View(false);

			Field.GetComponent<Field> ().PlayerView (-1);
			Field.GetComponent<Field> ().SetEnemyPos (mode);

			Map.GetComponent<Map>().View(false);
			Map.GetComponent<Map>().TargetView(false);
			Map.GetComponent<Map>().TurnAuto(false);

			BtnAction.GetComponent<Tex>().TapAdvice(1);
			camera_pos=new Vector3(9.3f,140.25f,-52f);
			Camera.main.transform.localEulerAngles = new Vector3(6,350,0);
			camera_size=8.63f;
			Camera.main.orthographicSize = camera_size;
			// Clears the camera shake so touch mode starts from a still camera.
			camera_anime=0;
			camera_anime_now=0;
			WindowView(false,-1,-1,-1);

			Dialog.GetComponent<Dialog>().View(false);
			HelpOff();
		} else if (mode == "map") {
			target_id = map_target_id;
			SlideBack.GetComponent<Renderer>().enabled=true;
			SetView(false, mode);

			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			EnemyIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			PlayerName.GetComponent<Renderer>().enabled=false;
			PlayerATK.GetComponent<Renderer>().enabled=false;
			PlayerATKBase.GetComponent<Renderer>().enabled=false;
			PlayerLVMax.GetComponent<Renderer>().enabled=false;
			ZokuseiBornus.GetComponent<Renderer>().enabled=false;
			
			EnemyHP.GetComponent<Renderer>().enabled=false;
			EnemyHPBase.GetComponent<Renderer>().enabled=false;
			START.GetComponent<Renderer>().enabled=false;
			GOAL.GetComponent<Renderer>().enabled=false;
			RUNAWAY.GetComponent<Renderer>().enabled=false;
			BattleNum.GetComponent<Renderer>().enabled=false;
			BattleField.GetComponent<Renderer>().enabled=false;
			BattleFieldHelp.GetComponent<Renderer>().enabled=false;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			RunawayBase.GetComponent<Renderer>().enabled=false;
			RunawayTime.GetComponent<Renderer>().enabled=false;
			
			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=false;
			Tittle.GetComponent<Renderer>().enabled=false;
			TittleBack.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Renderer>().enabled=false;
			BtnLinkText.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Collider>().enabled=false;
			BtnSound.GetComponent<Renderer>().enabled=false;
			BtnSound.GetComponent<Collider>().enabled=false;
			BtnReset.GetComponent<Renderer>().enabled=false;
			BtnReset.GetComponent<Collider>().enabled=false;
			BtnHelp.GetComponent<Renderer>().enabled=false;
			BtnHelp.GetComponent<Collider>().enabled=false;
			
			BtnBack.GetComponent<Renderer>().enabled=true;
			BtnBack.GetComponent<Tex>().btn(0);
			SlideHelp.GetComponent<Renderer>().enabled=false;
			SlideHelp.GetComponent<Collider>().enabled=false;
			VersionName.GetComponent<Renderer>().enabled=false;

			// -1 makes Chara2DAnime hide both heart meter renderers.
			chara_id = -1;
			Chara2DView(false);
			Money2DView(false);
			StoryView(false,0,0,false);

			LVData.GetComponent<LVData> ().View(false);

			Field.GetComponent<Field> ().PlayerView (-1);
			Field.GetComponent<Field> ().SetEnemyPos (mode);
			Map.GetComponent<Map>().View(true);
			Map.GetComponent<Map>().TargetView(true);
			Map.GetComponent<Map>().TurnAuto(false);
			
			BtnAction.GetComponent<Tex>().TapAdvice(2);
			WindowView(true,0,0,-1);
			camera_size=12.7f;
			HelpOff();
		} else if (mode == "shop") {
			// The shop has no remembered focus. shop_target_id is cleared below, so no window
			// appears until a row is picked.
			target_id = -1;
			SlideBack.GetComponent<Renderer>().enabled=true;
			SetView(false, mode);

			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			EnemyIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			PlayerName.GetComponent<Renderer>().enabled=false;
			PlayerATK.GetComponent<Renderer>().enabled=false;
			PlayerATKBase.GetComponent<Renderer>().enabled=false;
			PlayerLVMax.GetComponent<Renderer>().enabled=false;
			ZokuseiBornus.GetComponent<Renderer>().enabled=false;
			
			EnemyHP.GetComponent<Renderer>().enabled=false;
			EnemyHPBase.GetComponent<Renderer>().enabled=false;
			START.GetComponent<Renderer>().enabled=false;
			GOAL.GetComponent<Renderer>().enabled=false;
			RUNAWAY.GetComponent<Renderer>().enabled=false;
			BattleNum.GetComponent<Renderer>().enabled=false;
			BattleField.GetComponent<Renderer>().enabled=false;
			BattleFieldHelp.GetComponent<Renderer>().enabled=false;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			RunawayBase.GetComponent<Renderer>().enabled=false;
			RunawayTime.GetComponent<Renderer>().enabled=false;
			
			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=true;
			Tittle.GetComponent<Renderer>().enabled=false;
			TittleBack.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Renderer>().enabled=false;
			BtnLinkText.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Collider>().enabled=false;
			BtnSound.GetComponent<Renderer>().enabled=false;
			BtnSound.GetComponent<Collider>().enabled=false;
			BtnReset.GetComponent<Renderer>().enabled=false;
			BtnReset.GetComponent<Collider>().enabled=false;
			BtnHelp.GetComponent<Renderer>().enabled=false;
			BtnHelp.GetComponent<Collider>().enabled=false;
			
			BtnBack.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Renderer>().enabled=false;
			SlideHelp.GetComponent<Collider>().enabled=false;
			VersionName.GetComponent<Renderer>().enabled=false;

			Chara2DView(true);
			Money2DView(true);
			StoryView(false,0,0,false);
			
			LVData.GetComponent<LVData> ().View(true);
			
			Field.GetComponent<Field> ().PlayerView (-1);
			Field.GetComponent<Field> ().SetEnemyPos (mode);

			Map.GetComponent<Map>().View(true);
			Map.GetComponent<Map>().TargetView(true);
			Map.GetComponent<Map>().TurnAuto(false);

			BtnAction.GetComponent<Tex>().TapAdvice(3);
			camera_size=12.7f;
			shop_target_id =-1;
			HelpOff();
		} else if (mode == "quest") {
			target_id = quest_target_id;
			SlideBack.GetComponent<Renderer>().enabled=true;
			SetView(false, mode);

			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			EnemyIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			PlayerName.GetComponent<Renderer>().enabled=false;
			PlayerATK.GetComponent<Renderer>().enabled=false;
			PlayerATKBase.GetComponent<Renderer>().enabled=false;
			PlayerLVMax.GetComponent<Renderer>().enabled=false;
			ZokuseiBornus.GetComponent<Renderer>().enabled=false;
			
			EnemyHP.GetComponent<Renderer>().enabled=false;
			EnemyHPBase.GetComponent<Renderer>().enabled=false;
			START.GetComponent<Renderer>().enabled=false;
			GOAL.GetComponent<Renderer>().enabled=false;
			RUNAWAY.GetComponent<Renderer>().enabled=false;
			BattleNum.GetComponent<Renderer>().enabled=false;
			BattleField.GetComponent<Renderer>().enabled=false;
			BattleFieldHelp.GetComponent<Renderer>().enabled=false;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			RunawayBase.GetComponent<Renderer>().enabled=false;
			RunawayTime.GetComponent<Renderer>().enabled=false;
			
			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=true;
			Tittle.GetComponent<Renderer>().enabled=false;
			TittleBack.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Renderer>().enabled=false;
			BtnLinkText.GetComponent<Renderer>().enabled=false;
			BtnLink.GetComponent<Collider>().enabled=false;
			BtnSound.GetComponent<Renderer>().enabled=false;
			BtnSound.GetComponent<Collider>().enabled=false;
			BtnReset.GetComponent<Renderer>().enabled=false;
			BtnReset.GetComponent<Collider>().enabled=false;
			BtnHelp.GetComponent<Renderer>().enabled=false;
			BtnHelp.GetComponent<Collider>().enabled=false;
			
			BtnBack.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Renderer>().enabled=false;
			SlideHelp.GetComponent<Collider>().enabled=false;
			VersionName.GetComponent<Renderer>().enabled=false;

			Chara2DView(false);
			Money2DView(true);
			Money2DView2(false);
			StoryView(false,0,0,false);
			
			LVData.GetComponent<LVData> ().View(false);
			
			Field.GetComponent<Field> ().PlayerView (-1);
			Field.GetComponent<Field> ().SetEnemyPos (mode);

			Map.GetComponent<Map>().View(true);
			Map.GetComponent<Map>().TargetView(true);
			Map.GetComponent<Map>().TurnAuto(false);

			BtnAction.GetComponent<Tex>().TapAdvice(2);
			camera_size=12.7f;
			HelpOff();
		} else if (mode == "tittle") {
			target_id = -1;
			SlideBack.GetComponent<Renderer>().enabled=false;
			SetView(false, mode);

			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			EnemyIcon.GetComponent<CharaIcon> ().SetIcon (-2, -1, 1,0,-1,0,false);
			PlayerName.GetComponent<Renderer>().enabled=false;
			PlayerATK.GetComponent<Renderer>().enabled=false;
			PlayerATKBase.GetComponent<Renderer>().enabled=false;
			PlayerLVMax.GetComponent<Renderer>().enabled=false;
			ZokuseiBornus.GetComponent<Renderer>().enabled=false;
			
			EnemyHP.GetComponent<Renderer>().enabled=false;
			EnemyHPBase.GetComponent<Renderer>().enabled=false;
			START.GetComponent<Renderer>().enabled=false;
			GOAL.GetComponent<Renderer>().enabled=false;
			RUNAWAY.GetComponent<Renderer>().enabled=false;
			BattleNum.GetComponent<Renderer>().enabled=false;
			BattleField.GetComponent<Renderer>().enabled=false;
			BattleFieldHelp.GetComponent<Renderer>().enabled=false;
			PlayerSpeedUP.GetComponent<Renderer>().enabled=false;
			RunawayBase.GetComponent<Renderer>().enabled=false;
			RunawayTime.GetComponent<Renderer>().enabled=false;
			
			PoseBack.GetComponent<Renderer>().enabled=false;
			PoseBack.GetComponent<Collider>().enabled=false;
			Chara2D.GetComponent<Renderer>().enabled=false;
			Tittle.GetComponent<Renderer>().enabled=true;
			TittleBack.GetComponent<Renderer>().enabled=true;
			BtnLink.GetComponent<Renderer>().enabled=true;
			BtnLinkText.GetComponent<Renderer>().enabled=true;
			BtnLink.GetComponent<Collider>().enabled=true;
			BtnSound.GetComponent<Renderer>().enabled=true;
			BtnSound.GetComponent<Collider>().enabled=true;
			BtnReset.GetComponent<Renderer>().enabled=true;
			BtnReset.GetComponent<Collider>().enabled=true;
			BtnHelp.GetComponent<Renderer>().enabled=true;
			BtnHelp.GetComponent<Collider>().enabled=true;
			
			BtnBack.GetComponent<Renderer>().enabled=true;
			SlideHelp.GetComponent<Renderer>().enabled=false;
			SlideHelp.GetComponent<Collider>().enabled=false;
			BtnBack.GetComponent<Tex>().btn(1);
			VersionName.GetComponent<Renderer>().enabled=true;
			
			Chara2DView(false);
			Money2DView(false);
			Money2DView2(false);
			StoryView(false,0,0,false);
			
			LVData.GetComponent<LVData> ().View(false);

			Field.GetComponent<Field> ().PlayerView (-1);
			Field.GetComponent<Field> ().SetEnemyPos (mode);

			Map.GetComponent<Map>().View(true);
			Map.GetComponent<Map>().TargetView(false);
			Map.GetComponent<Map>().TurnAuto(true);

			BtnAction.GetComponent<Tex>().TapAdvice(2);
			WindowView(false,0,0,-1);
			camera_size=12.7f;
			Dialog.GetComponent<Dialog>().View(false);
			HelpOff();
		} else if (mode == "story") {
			BtnBack.GetComponent<Renderer>().enabled=false;
		} 

		// Applied in every mode. Modes that do not set camera_pos reuse the last one.
		Camera.main.transform.localPosition = camera_pos;

		// In battle, target_id is a monster_data row, so it is mapped back to a list row. With
		// enemy_end_num 20 and girl_start_num 30, target 32 becomes row 22.
		int search_target_id=target_id;
		if(mode=="battle"){
			search_target_id = target_id<Save.data.girl_start_num?target_id:target_id-Save.data.girl_start_num+Save.data.enemy_end_num;
		}

		// Aligns scroll to a page of 9 rows for lists of up to 9 rows and 8 otherwise. With more
		// than 9 rows and target row 19: 19 / 8 = 2, scroll = -2 + 16 = 14, so the row appears on
		// icon 5.
		if (ListData.Count / ListDataWide <= 9) {
			scroll = -2+(search_target_id/9)*9;
		} else {
			scroll = -2+(search_target_id/8)*8;
		}
		SlideBase.transform.localPosition=new Vector3(left_pos, -5.91f, 17.03f);
	}

	/// <summary>
	/// Impulses add only while the total is below 10, so 9.5 + 3 reaches 12.5 and later calls add
	/// nothing until it decays.
	/// </summary>
	public void ImpactCamera(float add){
		camera_anime += (camera_anime<10)?add:0;
	}

	/// <summary>
	/// Decays the impulse by 2% per call and drops it to 0 below 0.01. The shown offset eases
	/// toward it with weight 1/6 and pulls the camera back along -z from camera_pos.
	/// </summary>
	public void ImpactCameraAnime(bool frag){
		if(frag){
			camera_anime = (camera_anime<0.01f)?0:camera_anime*=0.98f;
			camera_anime_now=(camera_anime_now*5+camera_anime)/6f;
			Camera.main.transform.localPosition = camera_pos + new Vector3(0,0,camera_anime_now*-1);
		}
	}

	public void EnemyDataView(bool view){
		enemy_data_view = view;
		EnemyIcon.GetComponent<CharaIcon> ().SetIcon (Save.data.enemy_chara, 0, Save.data.enemy_lv,Save.data.enemy_zokusei,-1,0,false);
	}
	/// <summary>
	/// Slides EnemyStatus 0.3 per call between y 11.4 and 14.2. It stops at the first position past
	/// the bound, which may overshoot by up to 0.3.
	/// </summary>
	public void EnemyDataAnime(){
		if (enemy_data_view) {
			if(EnemyStatus.transform.localPosition.y>11.4f){
				EnemyStatus.transform.localPosition-=new Vector3(0,0.3f,0);
			}
		} else {
			if(EnemyStatus.transform.localPosition.y<14.2f){
				EnemyStatus.transform.localPosition+=new Vector3(0,0.3f,0);
			}
		}
	}
	/// <summary>
	/// Picks the base frame (0 below max, 1 at or above) and folds one max off now. For max 100,
	/// now 150 is drawn as 50. heart_now climbs one tenth per call but drops at once. While it
	/// climbs, or while the final battle's enemy is dead before GOAL shows, the meter pulses toward
	/// 0.8. Otherwise it relaxes to 0.5 with weight 1/6.
	/// </summary>
	public void EnemyHeart(int now,int max){
		HeartMeterBase.GetComponent<Tex> ().HeartMeter ((now < max)?0:1);
		now=now<=max?now:now-max;
		if (heart_now < now * 10 || (CheckEnemyDead () && Save.data.battle_now==Save.data.battle_max && GOAL.GetComponent<Renderer>().enabled==false)) {
			heart_size = (0.8f + heart_size) / 2f;
		} else {
			heart_size = (0.5f + heart_size * 5f) / 6f;
			// Snaps to exactly 0.5, which BattleEnd tests with ==.
			if(heart_size<0.51f){
				heart_size=0.5f;
			}
		}
		HeartMeter.transform.localScale = new Vector3 (heart_size, heart_size, heart_size);
		HeartMeterBase.transform.localScale = new Vector3 (heart_size, heart_size, heart_size);
		heart_now = (heart_now < now * 10) ? heart_now + 1 : (heart_now > now * 10) ? now * 10 : heart_now;
		// Maps the fraction f = heart_now / 10 / max onto a meter value in three pieces: 0..0.1
		// gives 0..1, 0.1..0.5 gives 1..3, and 0.5..1 gives 3..4. With max 100 and heart_now 300,
		// f = 0.3 gives 1 + 10 * 0.2 / 2 = 2.
		if (heart_now*0.1f/max < 0.1f) {
			HeartMeter.GetComponent<Tex> ().HeartMeter ((10f*heart_now*0.1f/max));
		} else if (heart_now*0.1f/max < 0.5f) {
			HeartMeter.GetComponent<Tex> ().HeartMeter (10f*(heart_now*0.1f/max-0.1f)/2f+1);
		} else {
			HeartMeter.GetComponent<Tex> ().HeartMeter (10f*(heart_now*0.1f/max-0.5f)/5f+3f);
		}
	}
	/// <summary>
	/// Presets heart_now to the target so the meter shows the value without counting up or pulsing.
	/// </summary>
	public void SetEnemyHeart(int now,int max){
		heart_now = now*10;
		EnemyHeart (now,max);
	}
	public void RunawayDataView(bool view){
		runaway_data_view = view;
	}

	/// <summary>
	/// Slides RunawayBase 0.2 per call between y 11.82 and 14.2. The remaining time text is
	/// refreshed only while it is shown.
	/// </summary>
	public void RunawayDataAnime(){
		if (runaway_data_view) {
			if(RunawayBase.transform.localPosition.y>11.82f){
				RunawayBase.transform.localPosition-=new Vector3(0,0.2f,0);
			}
			RunawayTime.GetComponent<TextMesh>().text=Save.data.battle_time_now.ToString();
		} else {
			if(RunawayBase.transform.localPosition.y<14.2f){
				RunawayBase.transform.localPosition+=new Vector3(0,0.2f,0);
			}
		}
	}

	public void Chara2DView(bool view){
		chara2d_view = view;
	}

	/// <summary>
	/// Slides Chara2D 0.5 per call between x 3.86 and 13.86, which takes 20 calls. Colour and
	/// texture are refreshed only on slide-in steps, with a near-black tint when enemy_heart is 0.
	/// </summary>
	public void Chara2DAnime(){
		if (chara2d_view && chara_id >= 0) {
			if(Chara2D.transform.localPosition.x > 3.86f){
				Chara2D.transform.localPosition -= new Vector3(0.5f, 0, 0);
				Chara2D.GetComponent<Renderer>().material.color = (Save.data.enemy_heart!=0)?new Color(1, 1, 1):new Color(0.05f, 0.05f, 0.05f) ;
				Chara2D.GetComponent<Tex> ().Chara2D(chara_id);
			}
		}else{
			if(Chara2D.transform.localPosition.x<13.86f){
				Chara2D.transform.localPosition+=new Vector3(0.5f,0,0);
			}
		}
		// The heart meter is shown when the map is not turning and a character is set. It is
		// hidden only for chara_id -1, so -2 leaves it as it was.
		if(Map.GetComponent<Map>().TurnNow() == false && chara_id >=0){
			HeartMeter.GetComponent<Renderer>().enabled = true;
			HeartMeterBase.GetComponent<Renderer>().enabled = true;
		}else if(chara_id ==-1){
			HeartMeter.GetComponent<Renderer>().enabled = false;
			HeartMeterBase.GetComponent<Renderer>().enabled = false;
		}
	}

	public bool CheckHeartView(){
		return HeartMeterBase.GetComponent<Renderer>().enabled;
	}

	public void Money2DView(bool view){
		money2d_view = view;
	}
	public void Money2DView2(bool view){
		money2d_view2 = view;
	}

	/// <summary>
	/// The y step of 6 clears the 5-unit gap in one call, so the base jumps from -1.3 to -7.3 and
	/// back. x slides 0.5 per call between 4.83 and 14.83.
	/// </summary>
	public void Money2DAnime(){

		if (money2d_view2 ) {
			if(MoneyBase.transform.localPosition.y > -6.3f){
				MoneyBase.transform.localPosition -= new Vector3(0f, 6,0);
			}
		}else{
			if(MoneyBase.transform.localPosition.y < -1.3f){
				MoneyBase.transform.localPosition += new Vector3(0,6,0);
			}
		}

		if (money2d_view) {
			if(MoneyBase.transform.localPosition.x > 4.83f){
				MoneyBase.transform.localPosition -= new Vector3(0.5f, 0,0);
			}
		}else{
			if(MoneyBase.transform.localPosition.x < 14.83f){
				MoneyBase.transform.localPosition += new Vector3(0.5f, 0,0);
			}
		}
	}

	/// <summary>
	/// The position is applied before map_y is updated, so the map shows the previous call's value.
	/// In tittle mode, map_y eases toward -1.2 with weight 1/21. Elsewhere, a value at or below 0
	/// shrinks by 20/21 per call, so -1.2 becomes about -1.143.
	/// </summary>
	public void MapAnime(){
		Map.transform.localPosition = new Vector3(0,map_y,0);
		if (mode == "tittle") {
			if(map_y>=-1.2f){
				map_y = (map_y * 20f-1.2f) / 21f;
			}
		} else {
			if(map_y<=0){
				map_y = (map_y * 20f) / 21f;
			}
		}
	}

	public void LoveAnime(){
		if (mode == "touch") {
			love_anime++;

				// Scale swings 4 ± 0.2. The sine argument grows by 1/(10π) per call, so one cycle
				// takes 20π², about 197 calls.
				LoveBack.transform.localScale = new Vector3 (4+Mathf.Sin (love_anime/Mathf.PI/10f)/5f, 4+Mathf.Sin (love_anime/Mathf.PI/10f)/5f, 1);
		}
	}

	public void LoveTextView(int num){
		// Text index is girl_id * 6 + num, plus 2 at a heart of 100 or more and 4 at 200 or more.
		// Girl 3 with num 1 and heart 150 gives 18 + 1 + 2 = 21.
		LoveText.GetComponent<Tex>().lovetext(Save.data.enemy_girl_id*6+num+((Save.data.enemy_heart>=100)?((Save.data.enemy_heart>=200)?4:2):0));
	}

	public void SetEnemyP(float hp_per,int chara_name){
		// Eases the bar toward hp_per with weight 1/11 and drops it to 0 once it falls below 0.05.
		hp_per_now = (hp_per_now * 10 + hp_per) / 11f;
		hp_per_now = (hp_per_now < 0.05f)?0:hp_per_now;
		EnemyHP.transform.localScale = new Vector3 ((hp_per_now < 0) ? 0 : hp_per_now, 1, 1);
	}

	public bool CheckEnemyDead(){
		return Save.data.enemy_HPnow <= 0;
	}

	public void SetEnemyPReset(float hp_per){
		hp_per_now = hp_per;
	}

	public void STARTview(){
		START.GetComponent<Renderer>().enabled=(true);
		GOAL.GetComponent<Renderer>().enabled=(false);
		RUNAWAY.GetComponent<Renderer>().enabled=(false);

		// view_anime counts down from 100 to view_wait_anime. START, GOAL and RUNAWAY use waits of
		// -100, -200 and -300, so each stays up for a different number of calls.
		view_anime = 100;
		view_wait_anime = -100;
	}
	public void GOALview(){
		GOAL.GetComponent<Renderer>().enabled=(true);
		START.GetComponent<Renderer>().enabled=(false);
		RUNAWAY.GetComponent<Renderer>().enabled=(false);
		view_anime = 100;
		view_wait_anime = -200;
	}
	public void RUNAWAYview(){
		GOAL.GetComponent<Renderer>().enabled=(false);
		START.GetComponent<Renderer>().enabled=(false);
		RUNAWAY.GetComponent<Renderer>().enabled=(true);
		view_anime = 100;
		view_wait_anime = -300;
	}

	public void Poseview(){
		PoseBack.GetComponent<Renderer>().enabled=(true);
		PoseBack.GetComponent<Collider>().enabled=(true);
		Pose2view (false);
	}

	public void Pose2view(bool view){
		PoseBack2.GetComponent<Renderer> ().enabled = view;
		PlayerStatus.transform.localScale = !view?new Vector3(1, 1, 1):new Vector3(1.5f, 1.5f, 1);
		PlayerStatus.transform.localPosition = !view?new Vector3(0, 0.3f, 0):new Vector3(4.67f, 8.61f,0);
		Bornus.GetComponent<Renderer> ().enabled = view;
		BornusBack.GetComponent<Renderer> ().enabled = view;
		MonsterStory1.GetComponent<Renderer> ().enabled = view;
		MonsterStory2.GetComponent<Renderer> ().enabled = (view && (!(Save.data.battle_lv<Save.data.evo_lv)));
		MonsterStory3.GetComponent<Renderer> ().enabled = view;
		BornusATK.GetComponent<Renderer>().enabled=view;
		BornusSPD.GetComponent<Renderer>().enabled=view;
		BornusLUK.GetComponent<Renderer>().enabled=view;
		BornusGET.GetComponent<Renderer>().enabled=view;
		BornusATK_num.GetComponent<Renderer>().enabled=view;
		BornusSPD_num.GetComponent<Renderer>().enabled=view;
		BornusLUK_num.GetComponent<Renderer>().enabled=view;
		BornusGET_num.GetComponent<Renderer>().enabled=view;
		SlideHelp.GetComponent<Renderer>().enabled=!view;
		SlideHelp.GetComponent<Collider>().enabled=!view;
		LVData.GetComponent<LVData> ().View (view);
		LVData.GetComponent<LVData> ().ViewPos (view);
		if (view) {
			PoseBack.GetComponent<Renderer>().enabled=(false);
			PoseBack.GetComponent<Collider>().enabled=(false);
		}else{
			SetView (true,mode);
		}
	}

	/// <summary>
	/// Counts view_anime down by 2 per call and pulses the banner scales while it is above 0. On
	/// reaching the wait value, it parks at wait - 10, the value BattleEnd and BattleRunaway test,
	/// and hides START only. For START, 100 to -100 takes 100 calls.
	/// </summary>
	public void viewAnime(){
		if (view_anime > view_wait_anime) {
			view_anime -= 2;
			if(view_anime>0){
				START.transform.localScale = new Vector3 (1.5f+Mathf.Sin (view_anime / 10f)/4, 1.5f+Mathf.Sin (view_anime / 10f)/4, 1);
				GOAL.transform.localScale = new Vector3 (1.5f+Mathf.Sin (view_anime / 10f)/4, 1.5f+Mathf.Sin (view_anime / 10f)/4, 1);
				RUNAWAY.transform.localScale = new Vector3 (1.5f+Mathf.Sin (view_anime / 10f)/4, 1.5f+Mathf.Sin (view_anime / 10f)/4, 1);
			}
		} else if (view_anime < view_wait_anime - 10) {
			
		} else {
			view_anime = view_wait_anime-10;
			START.GetComponent<Renderer>().enabled=(false);
		}
	}

	public void TargetQuestReset(){
		quest_target_id++;
	}

	public void BattleStartLVset(){
		// Enemy level is column 2 of the quest row, plus 10 on the last battle. For column 15 with
		// battle_max 5 and battle_now 4, the level is 25.
		Save.data.enemy_lv = (int)ListData[quest_target_id * ListDataWide + 2]+((Save.data.battle_now!=Save.data.battle_max-1)?0:10);
	}
	
	public void BattleStart(){
		Obj = (GameObject)IconPack [quest_target_id];
		PlayerIcon.GetComponent<CharaIcon> ().SetIcon (25, 0, 10,0,-1,0,false);
		Field.GetComponent<Field> ().StartEnemy ();
		EnemyDataView (true);
		RunawayDataView (true);
		// Column 6 of the quest row sets the timer, and both the limit and the remaining time
		// start at that value.
		Save.data.battle_time_max = (int)ListData[quest_target_id*ListDataWide+6];
		Save.data.battle_time_now = Save.data.battle_time_max;
		Save.data.battle_time_keep = Time.data.DateTime();
	}

	/// <summary>
	/// True only once the GOAL countdown has parked and the heart pulse has settled at exactly 0.5.
	/// </summary>
	public bool BattleEnd(){
		return (view_anime == view_wait_anime-10 && GOAL.GetComponent<Renderer>().enabled == true && heart_size == 0.5f);
	}

	public bool BattleRunaway(){
		return (view_anime == view_wait_anime-10 && RUNAWAY.GetComponent<Renderer>().enabled == true);
	}

	public bool CheckBattleRunaway(){
		return (RUNAWAY.GetComponent<Renderer>().enabled == true);
	}

	/// <summary>
	/// Handles one call of list input. It returns the pool index of an icon reporting a click, or
	/// -1, and selects that icon's row on a short tap. It also moves SlideBase by drag or by flick
	/// inertia and recycles icons at either edge.
	/// </summary>
	public int CheckBtn(){
		int ret_value = -1;

		BtnAction.GetComponent<ClickCheck> ().BtnOn(2);
		BtnBack.GetComponent<ClickCheck> ().BtnOn(2);
		bool in_flag=false;
		bool end_flag=false;
		float now_pos=0;
		// A new press clears the sample history and flick and allows a selection again.
		if(Input.GetMouseButtonDown(0) && click_first){
			drug_x_pre5=0;
			drug_x_pre4=0;
			drug_x_pre3=0;
			drug_x_pre2=0;
			drug_x_pre=0;
			click_first=false;
			now_pos=0;

			flick_speed = 0;

			click_end = false;
		}

		for (int i = 0; i < view_num; i++) {
			Obj = (GameObject)IconPack [i];
			if(Obj.GetComponent<CharaIcon>().CheckClick()){
				scroll_tap = true;
				ret_value=i;

				// Counts as a tap only if the five samples span less than click_renge. Inactive
				// icons are ignored. pre_target_id keeps the old row for CheckScrollTapDouble.
				if(click_end == false && Mathf.Abs(drug_x_pre - drug_x_pre5)<click_renge){

						bool active=Obj.GetComponent<CharaIcon>().GetActive();

						if(active){
							pre_target_id = target_id;
							target_id = (Obj.GetComponent<CharaIcon>().GetId());
							SE.sedata.GetComponent<SE>().Play(3);

							for (int j = 0; j < view_num; j++) {
								Obj = (GameObject)IconPack [j];
								Obj.GetComponent<CharaIcon> ().Forcus (false);
							}
							// Obj is set back to icon i because the unfocus loop reused it, and
							// the drag checks below must read the same icon.
							Obj = (GameObject)IconPack [i];
							Obj.GetComponent<CharaIcon> ().Forcus (true);
							SlideHelp.transform.localPosition = Obj.transform.localPosition+new Vector3(1.35f, 1.17f, -1);
						}
					flick_speed = 0;
				}
			}
			in_flag = in_flag || Obj.GetComponent<CharaIcon> ().CheckDrug ();
			end_flag = end_flag || Obj.GetComponent<CharaIcon>().CheckDrugEnd();
			// Shifts the sample history, dropping the oldest.
			if(Obj.GetComponent<CharaIcon> ().CheckDrug ()){
				now_pos = Obj.GetComponent<CharaIcon> ().CheckDrugX();
				drug_x_pre5=drug_x_pre4;
				drug_x_pre4=drug_x_pre3;
				drug_x_pre3=drug_x_pre2;
				drug_x_pre2=drug_x_pre;
				drug_x_pre=Obj.GetComponent<CharaIcon> ().CheckDrugX();
			}
		}

		// Lists of 9 rows or fewer never move by drag or flick. The edge checks below still run.
		if(ListData.Count / ListDataWide <= 9){
		}else if(in_flag){
			// While dragging, the list follows the finger from pos. It does this only once the
			// oldest sample is more than click_renge away, so small jitters do not move it.
			SlideBase.transform.localPosition=pos+new Vector3((Mathf.Abs(drug_x_pre5)>click_renge)?now_pos:0,0,0);
		}else if(Mathf.Abs(flick_speed)>0.01f){
			flick_speed*=0.93f;
			SlideBase.transform.localPosition += new Vector3(flick_speed,0,0);
			pos=SlideBase.transform.localPosition;
		}

		if(end_flag){
			// pos is captured on release so the next drag or flick continues from where the list
			// stopped.
			pos = SlideBase.transform.localPosition;
			if(Mathf.Abs(drug_x_pre - drug_x_pre5)>click_renge){
				// A fast release gives a fixed flick of 1 unit per frame in the drag
				// direction, which then decays by 7% per frame.
				flick_speed = (drug_x_pre - drug_x_pre5>0)?1:-1;
			}
			click_first=true;
		}

		//ここからスクロール計算

		Vector3 pos_check=SlideBase.transform.localPosition;
		// Past the left edge, the list jumps back by two icon widths and scroll grows by 2, so the
		// same icons show rows two further on. Moving by two keeps each row at the same zigzag
		// height. scroll grows while below rows - 13 (view_num * 5 / 6 = 13), so 40 rows allow up
		// to 28; after that the list is clamped.
		if (pos_check.x < interval * -2 + left_pos) {
			if(scroll < ListData.Count / ListDataWide - view_num*5/6){
				SlideBase.transform.localPosition += new Vector3(interval * 2, 0,0);
				pos += new Vector3(interval * 2, 0,0);
				scroll += 2;
			SetView(true,mode);
			}else{
				SlideBase.transform.localPosition=new Vector3(interval * -2+left_pos, -5.91f, 17.03f);
				pos = SlideBase.transform.localPosition;
				SetView (false,mode);
			}
		} else if (SlideBase.transform.localPosition.x > left_pos) {
			if(scroll > -2){
				SlideBase.transform.localPosition -= new Vector3(interval * 2, 0,0);
				pos -= new Vector3(interval * 2, 0,0);
				scroll -= 2;
			}else{
				SlideBase.transform.localPosition=	new Vector3(left_pos, -5.91f, 17.03f);
				pos = SlideBase.transform.localPosition;
			}
			SetView(true,mode);
		}
		return ret_value;
	}

	/// <summary>
	/// Makes scroll the even number ceil(num / 2) * 2 - 4. Row 7 gives scroll 4 and shows on icon
	/// 3, and row 6 gives 2 and shows on icon 4. It also makes num the battle target.
	/// </summary>
	public void ForceSlide(int num){
		scroll =Mathf.CeilToInt(num/2f)*2-4;
		target_id = num;
		pre_target_id = num;
		battle_target_id = num;
		SetView(true,mode);
	}

	public bool CheckActionBtn(){
		return BtnAction.GetComponent<ClickCheck> ().OnCheck();
	}
	public bool CheckActionBtnNow(){
		return BtnAction.GetComponent<ClickCheck> ().OnCheckDownNow();
	}

	/// <summary>
	/// Reads and clears the tap flag.
	/// </summary>
	public bool CheckScrollTap(){
		bool ret=scroll_tap;
		scroll_tap = false; 
		return ret;
	}
	/// <summary>
	/// Returns and clears the tap only when it did not change the selection. A tap that moved the
	/// focus stays pending for CheckScrollTap.
	/// </summary>
	public bool CheckScrollTapDouble(){
		bool ret=false;
		
		if (pre_target_id == target_id) {
			ret=scroll_tap;
			scroll_tap = false; 
		}
		return ret;
	}

	public bool CheckSlideHelpTap(){
		SlideHelp.GetComponent<ClickCheck>().BtnOn(2);
		return SlideHelp.GetComponent<ClickCheck>().OnCheck();
	}

	public float GetActionBtnTapPos(){
		return BtnAction.GetComponent<ClickCheck> ().GetDragPosXDirect();
	}

	public bool CheckBackBtn(){
		return (BtnBack.GetComponent<ClickCheck> ().OnCheck() || BackBtnCheck());
	}

	public bool CheckLinkBtn(){
		BtnLink.GetComponent<ClickCheck> ().BtnOn(2);
		return BtnLink.GetComponent<ClickCheck> ().OnCheck();
	}

	public bool CheckSoundBtn(){
		BtnSound.GetComponent<ClickCheck> ().BtnOn(3);
		// The button frame is 1 - sound_on, so sound_on 1 shows frame 0.
		BtnSound.GetComponent<Tex>().btn(1-Save.data.sound_on);
		return BtnSound.GetComponent<ClickCheck> ().OnCheck();
	}

	public bool CheckResetBtn(){
		BtnReset.GetComponent<ClickCheck> ().BtnOn(3);
		return BtnReset.GetComponent<ClickCheck> ().OnCheck();
	}

	public bool CheckHelpBtn(){
		BtnHelp.GetComponent<ClickCheck> ().BtnOn(2);
		BtnHelp.GetComponent<Tex>().btn(1-Save.data.help_on);
		return BtnHelp.GetComponent<ClickCheck> ().OnCheck();
	}

	public bool CheckHelpPannelBtn(){
		Help.GetComponent<ClickCheck> ().BtnOn(3);
		return Help.GetComponent<ClickCheck> ().OnCheck();
	}

	public bool CheckHelpView(){
		return Help.GetComponent<Renderer>().enabled;
	}

	public void CheckHelpViewOff(){
		Help.GetComponent<help>().View(false);
		// Sets the help_data entry of the panel being closed to 1.
		Save.data.help_data[Help.GetComponent<help>().GetHelpNum()]=1;
	}

	/// <summary>
	/// Reports the Android Home, Escape or Menu key on the call after its release. It does nothing
	/// while a dialog is showing or BtnBack is hidden.
	/// </summary>
	public bool BackBtnCheck(){
		bool ret=false;
		if (Dialog.GetComponent<Dialog> ().CheckView ()) {
			
		} else if (BtnBack.GetComponent<Renderer> ().enabled == true) {
			if(Application.platform==RuntimePlatform.Android){
				if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)){
					BackKey=true;
				}else if(BackKey){
					ret=true;
					BackKey=false;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Applies the current selection for frag. It turns the map toward the selected spot and fills
	/// the info window. In battle, it refreshes the player panel each call.
	/// </summary>
	public void UICheck(string frag,float turn_speed){
		if (frag == "tittle") {
			Map.GetComponent<Map> ().Turn (turn_speed, spot_x, spot_y);
		} else if (frag == "map") {
			if (target_id >= 0) {
				map_target_id = target_id;
				SetTargetIcon ((int)ListData [(map_target_id) * ListDataWide]);
				map_lv = (int)ListData [(map_target_id) * ListDataWide + 2];
				spot_x = (int)ListData [(map_target_id) * ListDataWide + 3]; 
				spot_y = (int)ListData [(map_target_id) * ListDataWide + 4]; 
				// Column 19 of the map row supplies both window comment ids. Columns 3 and 4 give
				// the spot that later quest offsets are added to.
				WindowView(true,(int)ListData [(map_target_id) * ListDataWide + 19],(int)ListData [(map_target_id) * ListDataWide + 19],-1);
				Map.GetComponent<Map> ().Turn (turn_speed, spot_x, spot_y);
			}
		} else if (frag == "quest") {
			if (target_id >= 0) {
				quest_target_id=target_id;
				qu_spot_x = (int)ListData [(quest_target_id) * ListDataWide + 3]; 
				qu_spot_y = (int)ListData [(quest_target_id) * ListDataWide + 4]; 
				chara_id = (int)ListData [(quest_target_id) * ListDataWide + 5];
				time_id= (int)ListData [(quest_target_id) * ListDataWide + 6];
				int item_id_check=(int)ListData [(quest_target_id) * ListDataWide + 20];
				// TargetChange runs first so enemy_heart holds the newly selected character's
				// value before the meter is set.
				TargetChange ();
				SetTargetIcon ((int)ListData [(quest_target_id) * ListDataWide]);
				Map.GetComponent<Map> ().Turn (turn_speed, spot_x+qu_spot_x, spot_y+qu_spot_y);
				Chara2DView ((chara_id>=0));
				SetEnemyHeart(Save.data.enemy_heart,Save.data.heart_max);
				int item_id_use=-1;
				// With no character, or when the item in column 20 is held, the last non-negative
				// value in columns 10 to 19 is used. For values 4, -1, 7, -1, ... that is 7.
				if(chara_id == -1 || (item_id_check != -1 && (int)Save.data.item_data[item_id_check*Save.data.item_data_wide] >=1)){
					for(int i=0;i<10;i++){
						if((int)ListData [(quest_target_id) * ListDataWide+10+i] >=0){
							item_id_use = (int)ListData [(quest_target_id) * ListDataWide+10+i];
						}
					}
				}
				// The second comment id is 15 when an item is used. Otherwise it is column 7 when
				// column 6 is at most 900 or the girl's first girls_data field is below 20, and
				// 175 if not. The third argument is item_id_use * 2, which is -2 when no item is
				// used.
				WindowView(true,(int)ListData [(quest_target_id) * ListDataWide +7],((item_id_use != -1)?15:((time_id<=900 || (int)Save.data.girls_data[chara_id*Save.data.girls_data_wide]<20)?(int)ListData[(quest_target_id) * ListDataWide +7]:175)),item_id_use*2);
			}
		} else if (frag == "shop") {
			if (target_id >= 0) {
				shop_target_id = target_id;
			}
			Map.GetComponent<Map> ().Turn (turn_speed, spot_x+qu_spot_x, spot_y+qu_spot_y);
			if(shop_target_id!=-1){
				WindowView(true,(int)ListData [(shop_target_id) * ListDataWide+4],(int)ListData [(shop_target_id) * ListDataWide+5],-1);
			}
		} else if (frag == "battle") {
			TargetStstusAnime();
			// With PoseBack2 hidden, this shows the rate-adjusted attack plus bornus_ATK. With it
			// shown, it shows the raw battle_attack.
			PlayerATK.GetComponent<TextMesh>().text=((PoseBack2.GetComponent<Renderer>().enabled == false)?BornusZokuseiATK()+Save.data.bornus_ATK:Save.data.battle_attack).ToString();
			PlayerIcon.GetComponent<CharaIcon> ().SetIcon (target_chara, RateExp (target_lv, Mathf.CeilToInt (target_exp)), target_lv,Save.data.battle_zoku,-1,-1,false);
			if(target_chara >= Save.data.girl_start_num){
				PlayerName.GetComponent<Tex>().Text8(Save.data.battle_name,"monster");
				MonsterStory1.GetComponent<Tex>().Text16(Save.data.battle_story,"monster");
			}else{
				// Rows below girl_start_num use the next name and story entry once battle_lv
				// reaches evo_lv.
				PlayerName.GetComponent<Tex>().Text8(Save.data.battle_name+((Save.data.battle_lv<Save.data.evo_lv)?0:1),"monster");
				MonsterStory1.GetComponent<Tex>().Text16(Save.data.battle_story+((Save.data.battle_lv<Save.data.evo_lv)?0:1),"monster");
			}
			MonsterStory2.GetComponent<Tex>().Text16(Save.data.battle_passive,"passive");
			MonsterStory3.GetComponent<Tex>().Text16(Save.data.battle_f_skill,"f_skill");
			BornusATK_num.GetComponent<TextMesh>().text=Save.data.bornus_ATK.ToString();
			BornusSPD_num.GetComponent<TextMesh>().text=Save.data.bornus_SPD.ToString();
			BornusLUK_num.GetComponent<TextMesh>().text=Save.data.bornus_LUK.ToString();
			BornusGET_num.GetComponent<TextMesh>().text=Save.data.bornus_GET.ToString();
			PlayerSpeedUP.GetComponent<Renderer>().enabled=((Save.data.battle_speed==10)?false:true);
			ZokuseiBornus.GetComponent<Tex>().percent(Save.data.bornus_zokusei);
			PlayerLVMax.GetComponent<Renderer>().enabled=(Save.data.battle_lv==(int)Save.data.zokusei_lv[Save.data.battle_zoku]);
			// The battle target follows the selection only for rows whose monster_data level is
			// above 0.
			if(target_id>=0 && (int)Save.data.monster_data[Save.data.monster_data_wide*target_id] > 0){
				battle_target_id = target_id;
			}
		} else if (Map.GetComponent<Map>().TurnNow()) {
			Map.GetComponent<Map> ().Turn (turn_speed, spot_x, spot_y);
		}
		Map.GetComponent<Map> ().ZoomAnime (target_icon);


	}

	private int target_chara = -1;
	private float target_exp;
	private int target_lv;

	/// <summary>
	/// Snapshot that TargetStstusAnime animates from, so the bar starts at the pre-battle values.
	/// </summary>
	public void SetStartBattleData(){
		target_chara = Save.data.battle_chara;
		target_exp = Save.data.battle_exp;
		target_lv = Save.data.battle_lv;
	}

	/// <summary>
	/// Resets the shown values when the character changes. When the bar is full and the real level
	/// is higher, it steps one level per call. Otherwise it eases the shown exp toward battle_exp
	/// with weight 1/11 (100 toward 210 gives 110) and enlarges the icon until within 0.5.
	/// </summary>
	private void TargetStstusAnime(){
		if (target_chara != Save.data.battle_chara) {
			target_chara = Save.data.battle_chara;
			target_exp = Save.data.battle_exp;
			target_lv = Save.data.battle_lv;
		}
		if (RateExp (target_lv, Mathf.CeilToInt(target_exp)) == 1 && Save.data.battle_lv>target_lv) {
			target_lv++;
		} else if (Save.data.battle_exp-target_exp < 0.5f) {
			target_exp = Save.data.battle_exp;
			PlayerIcon.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
		} else {
			target_exp = (target_exp * 10f + Save.data.battle_exp) / 11f;
			PlayerIcon.transform.localScale = new Vector3(2.7f, 2.7f, 2.7f);
		}
	}

	public int GetBattleTarget(){
		return battle_target_id;
	}

	public void MapTargetSet(){
		target_id = map_target_id;
	}
	public void QuestTargetReset() {
		quest_target_id = 0;
	}
	public void QuestTargetNoActive() {
		quest_target_id = -1;
	}

	public void TargetReset(){
		target_id = -1;
		shop_target_id = -1;
	}

	private void TargetChange(){
		if (chara_id >= 0) {
			Save.data.enemy_girl_id = chara_id;
			// enemy_heart is copied from the first girls_data field of the selected character.
			Save.data.enemy_heart = (int)Save.data.girls_data [Save.data.girls_data_wide * chara_id];
			SetEnemyHeart(Save.data.enemy_heart,Save.data.heart_max);
		} else {
			Save.data.enemy_girl_id = -1;
		}
	}

	public void MapZoomIn(){
		Map.GetComponent<Map> ().ZoomInStart ();
	}
	public void MapZoomOut(){
		Map.GetComponent<Map> ().ZoomOutStart ();
	}
	public void MapZoomIn2(){
		Map.GetComponent<Map> ().ZoomIn2Start ();
	}
	public void MapZoomOut2(){
		Map.GetComponent<Map> ().ZoomOut2Start ();
	}

	public bool MapZoomEnd(){
		return Map.GetComponent<Map> ().ZoomAnimeEnd ();
	}

	/// <summary>
	/// Keeps the previous icon for ZoomAnime when there is no selection or the row has no icon.
	/// </summary>
	private void SetTargetIcon(int num){
		if(target_id>=0 && num >= 0){
			target_icon=num;
		}
	}

	public int GetQuestId(){
		return quest_target_id;
	}

	/// <summary>
	/// Indexes QuestListData by quest_target_id, so that id has to be a valid row.
	/// </summary>
	public int GetQuestData(int num){
		return (int)QuestListData [quest_target_id * QuestListDataWide + num];
	}

	public int GetListData(int num){
		return (int)ListData [target_id * ListDataWide + num];
	}

	public int GetMapId(){
		return map_target_id;
	}

	public int GetShopId(){
		return shop_target_id;
	}
	public int GetMapLV(){
		return map_lv;
	}

	/// <summary>
	/// Floors attack times the rate, so 37 * 1.75 = 64.75 gives 64.
	/// </summary>
	public int BornusZokuseiATK(){
		return Mathf.FloorToInt (Save.data.battle_attack*BornusZokuseiRate ());
	}

	/// <summary>
	/// bornus_zokusei must be 0 to 9. Index 5 gives 1.0, and lower indexes give larger rates.
	/// </summary>
	public float BornusZokuseiRate(){
		float[] rate_data= new float[10]{2.5f,2f,1.75f,1.5f,1.25f,1f,0.75f,0.5f,0.25f,0.01f};
		return rate_data [Save.data.bornus_zokusei];
	}

	/// <summary>
	/// An 8 by 8 lookup with rows for the player and columns for the enemy, both 0 to 7. Player 2
	/// against enemy 3 reads entry 19.
	/// </summary>
	public int MatchZokusei(int player_zokusei,int enemy_zokusei){
		int[] match = new int[64]{8,5,5,5,5,5,1,5,
					5,8,9,1,5,9,8,5,
					5,1,8,9,9,3,8,5,
					5,9,1,8,5,5,8,5,
					5,5,5,5,8,9,5,1,
					5,5,5,5,1,8,5,9,
					1,5,5,5,5,5,8,5,
					5,5,5,5,9,1,5,8};

		return match[player_zokusei * 8 + enemy_zokusei];
	}
	
	public void WindowView(bool view,int id,int id2,int id3){
		Window.GetComponent<Window>().View(view);
		Window.GetComponent<Window>().SetComment(id,id2,id3);
	}
	
	public void DialogView(int id){
		Dialog.GetComponent<Dialog>().TextData(id);
		Dialog.GetComponent<Dialog>().View(true);
	}
	/// <summary>
	/// Closes the dialog when NG is pressed and returns the OK state.
	/// </summary>
	public bool CheckDialog(){
		if(Dialog.GetComponent<Dialog>().CheckNgBtn()){
			Dialog.GetComponent<Dialog>().View(false);
		}
		return Dialog.GetComponent<Dialog>().CheckOkBtn();
	}
	public bool CheckOkDialog(){
		return Dialog.GetComponent<Dialog>().CheckOkBtn();
	}
	public bool CheckNgDialog(){
		return Dialog.GetComponent<Dialog>().CheckNgBtn();
	}
	public void DialogOff(){
		Dialog.GetComponent<Dialog>().View(false);
	}

	public void HelpOff(){
		Help.GetComponent<help>().View(false);
	}

	public void HelpOn(int num,int pos){
		Help.GetComponent<help>().TextData(num,pos);
		Help.GetComponent<help>().View(true);
	}

	public void SetVersionName(string data){
		VersionName.GetComponent<TextMesh>().text = data;
	}
}
