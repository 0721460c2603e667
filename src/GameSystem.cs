/*
 * Runs the game's top-level loop on one Unity component, as a mode machine keyed by strings
 * (title, map, quest, battle, shop, story and touch). Start loads the save, reads five text tables
 * into flat ArrayLists with a column width for each, computes the bonuses and enters title mode.
 * Each Update drives the Field and UI animations and runs the handler for the current mode.
 * ModeChangeFix then does one-time setup when a handler has asked for a new mode through
 * ModeChange. Handlers read and write the shared Save.data and raise dirty flags, which SaveAll
 * writes to storage and clears when a battle, touch, shop or story session ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム全体をまとめているクラスです
/// 一番大本のクラスです
/// </summary>
public class GameSystem : MonoBehaviour {

	/// <summary>
	/// フィールドのゲームオブジェクト格納
	/// </summary>
	public GameObject Field;
	
	/// <summary>
	/// UIのゲームオブジェクト格納
	/// </summary>
	public GameObject UI;
	
	/// <summary>
	/// BGMのゲームオブジェクト格納
	/// </summary>
	public GameObject BGM;
	
	/// <summary>
	///MonsterData格納用配列
	/// </summary>
	private ArrayList MonsterData = new ArrayList();
	
	/// <summary>
	///MapData格納用配列
	/// </summary>
	private ArrayList MapData = new ArrayList();
	
	/// <summary>
	///ShopData格納用配列
	/// </summary>
	private ArrayList ShopData = new ArrayList();
	
	/// <summary>
	///QuestData格納用配列
	/// </summary>
	private ArrayList QuestData = new ArrayList();
	
	/// <summary>
	///ItemData格納用配列
	/// </summary>
	private ArrayList ItemData = new ArrayList();
	
	/// <summary>
	/// バージョンの確認用
	/// </summary>
	private string bundleVersion;
	
	/// <summary>
	/// modeの定義
	/// "tittle":タイトル画面
	/// "touch"：好感度UP画面
	/// "battle"：バトル画面
	/// "story"：イベント画面
	/// "map"：MAP一覧画面
	/// "quest"：Mapの中身画面
	/// "shop"：ショップ画面
	/// </summary>
	private string mode = "touch";
	
	/// <summary>
	/// 次に切り替えるmode
	/// </summary>
	private string mode_next = string.Empty;
	
	/// <summary>
	///	クエストが追加された時に使われるフラグ
	///	trueならセーブの更新をする
	/// </summary>
	private bool quest_add = false;
	
	/// <summary>
	///	モンスターが追加された時に使われるフラグ
	///	trueならセーブの更新をする
	/// </summary>
	private bool monster_add = false;
	
	/// <summary>
	///	プレイヤーのステータスに変動があった時に使われるフラグ
	///	trueならセーブの更新をする
	/// </summary>
	private bool player_add = false;
	
	/// <summary>
	///	仲間のステータスに変動があった時に使われるフラグ
	///	trueならセーブの更新をする
	/// </summary>
	private bool girl_add = false;
	
	/// <summary>
	///	アイテムのステータスに変動があった時に使われるフラグ
	///	trueならセーブの更新をする
	/// </summary>
	private bool item_add = false;
	
	/// <summary>
	///	ゲームの進行を止めている時に使われるフラグ
	///	trueなら進行を止める
	/// </summary>
	private bool walk_stop = false;
	
	/// <summary>
	/// 開始した時に使われるフラグ
	/// いっぱい使われるのでメモ、trueなら通常処理
	/// </summary>
	private bool start_frag = true;

	/// <summary>
	/// ゴールした時に使われるフラグ
	/// いっぱい使われるので、trueなら通常処理
	/// </summary>
	private bool goal_frag = true;
	
	/// <summary>
	/// stopをした時の時間を格納する変数
	/// </summary>
	private long stop_time;
	
	/// <summary>
	/// 現在のバトル相手のIDを格納
	/// </summary>
	private int battle_terget_id = -1;
	
	/// <summary>
	/// 各配列の横に何カラムあるかを共通の変数に格納
	/// data格納時に使われている
	/// (index % wide)＝元の配列の縦の並びではどのカラムか
	/// (index / wide)＝元の配列の縦の並び
	/// </summary>
	private int MonsterDataWide;
	
	/// <summary>
	/// 各配列の横に何カラムあるかを共通の変数に格納
	/// data格納時に使われている
	/// </summary>
	private int MapDataWide;
	
	/// <summary>
	/// 各配列の横に何カラムあるかを共通の変数に格納
	/// data格納時に使われている
	/// </summary>
	private int ShopDataWide;
	
	/// <summary>
	/// 各配列の横に何カラムあるかを共通の変数に格納
	/// data格納時に使われている
	/// </summary>
	private int QuestDataWide;
	
	/// <summary>
	/// 各配列の横に何カラムあるかを共通の変数に格納
	/// data格納時に使われている
	/// </summary>
	private int ItemDataWide;
	
	/// <summary>
	/// 処理をHitStop中か判断
	/// 0より大きく10未満の間はHitStop中
	/// </summary>
	private int hit_stop;
	
	/// <summary>
	/// true ならタップ直後にクエストリセットを行う
	/// </summary>
	private bool reset_quest;
	
	/// <summary>
	/// 好感度アップの時にお金をもらえる金額を計算するための変数
	/// </summary>
	private int touch_getcoin;
	
	/// <summary>
	/// story数の集計
	/// </summary>
	private int story_num;
	
	/// <summary>
	/// Index of the background track picked by soundChange. soundLoop hands it to Bgm every frame,
	/// so a change takes effect on the next Update.
	/// </summary>
	private int sound_num;
	
	/// <summary>
	/// ゲームスタートしたときのみに行う処理です
	/// </summary>
	private void Start(){
		//fpsを固定
		Application.targetFrameRate = 60;
		// The rest of Start depends on its order. The save is loaded before the tables are read,
		// and SetBornus needs both Save.data and the MonsterData and ItemData tables. mode starts
		// as "touch", so the forced switch to "tittle" differs from it and ModeChangeFix runs the
		// title setup at once.
		bundleVersion = Application.version;
		UI.GetComponent<UI>().SetVersionName(bundleVersion);
		//セーブデータ読み込み
		SaveData();
		//text処理
		DataMake();
		//ボーナス可視化
		SetBornus();
		//モードをタイトル画面に変更
		ModeChange("tittle");
		//モードの固定
		ModeChangeFix();
		// ModeChangeFix has already picked track 0 for the title, so this repeats that choice.
		soundChange(0);
	}
	
	/// <summary>
	/// 毎frame処理です
	/// </summary>
	private void Update(){
		//フィールド画像をスクロールする
		Field.GetComponent<Field>().Walk((mode == "battle"),(walk_stop || CheckStop()));
		// Walk above gets two values: whether the battle scene is active, and whether movement is
		// paused by walk_stop or by an active hit stop. CheckStop also counts hit_stop down as a
		// side effect. TouchTurn gets whether touch mode is active.
		Field.GetComponent<Field>().TouchTurn((mode == "touch"),1.0f);
		//UIの切り替え
		UI.GetComponent<UI>().UICheck(mode,2.0f);
		//各ボタンのタッチチェック
		UI.GetComponent<UI>().CheckBtn();
		// These view and animation calls run in every mode, before any mode handler.
		UI.GetComponent<UI>().UIView();
		UI.GetComponent<UI>().ImpactCameraAnime((!walk_stop));
		UI.GetComponent<UI>().Chara2DAnime();
		UI.GetComponent<UI>().Money2DAnime();
		UI.GetComponent<UI>().LoveAnime();
		// ModeChangeFix at the end of the previous frame already made mode equal to mode_next, so
		// this changes nothing. The handlers below see a stable mode for the whole frame, and a
		// ModeChange call inside them only takes effect through ModeChangeFix.
		mode = mode_next;
		//バトルモード処理
		BattleMode();
		// Each handler tests mode itself and does nothing when it is not its mode. mode does not
		// change before ModeChangeFix, so at most one handler does work per frame, and a handler
		// that asks for a new mode cannot trigger another handler in the same frame.
		TouchMode();
		MapMode();
		ShopMode();
		QuestMode();
		StoryMode();
		TittleMode();
		soundLoop();
		//モードをセットする
		ModeChangeFix();
	}
	
	/// <summary>
	/// モードチェンジ
	/// </summary>
	/// <param name="input_mode">
	/// 行いたいモード<see cref="System.String"/>
	/// </param>
	private void ModeChange(string input_mode){
		//次のモードに指定したモードを入れる
		mode_next = input_mode;
	}
	
	/// <summary>
	/// モードチェンジフィックス
	/// 行いたいモードに合わせてモードを更新する
	/// </summary>
	private void ModeChangeFix(){
		//モードが違うなら
		if(mode != mode_next){
			//モードを次のモードにする
			mode = mode_next;
			//modeがbatleのとき処理
			if(mode == "battle"){
				Field.GetComponent<Field>().BattleStart();
				// Battle setup. The list handed to UI holds every MonsterData row except those
				// with index from enemy_end_num up to girl_start_num - 1. Each row is copied
				// column by column, so it stays MonsterDataWide long.
				ArrayList tempArrayList = new ArrayList();
				//MonsterDataを一つずつチェックする
				for(int i=0;i< (MonsterData.Count / MonsterDataWide);i++){
					//女の子のデータでないかチェック
					if(i < Save.data.enemy_end_num || i >= Save.data.girl_start_num){
						for(int j=0;j<MonsterDataWide;j++){
							tempArrayList.Add((int)MonsterData[i*MonsterDataWide + j]);
						}
					}
				}
				UI.GetComponent<UI>().InputData(tempArrayList,MonsterDataWide,2);
				UI.GetComponent<UI>().ViewMode(mode);
				UI.GetComponent<UI>().SetView(false,mode);
				// Track 4 plays when the opponent is linked to a girl entry, and track 1 plays
				// otherwise.
				if(Save.data.enemy_girl_id == -1){
					soundChange(1);
				}else{
					soundChange(4);
				}
			//modeがtouchのとき処理
			}else if(mode == "touch"){
				UI.GetComponent<UI>().ViewMode(mode);
				soundChange(3);
				// This runs when the girl's heart has reached heart_max and her MonsterData save
				// row (enemy_girl_id offset by girl_start_num) still has 0 in column 0. That
				// column is set to 1, dialog 3 is shown and the monster data is saved at once, so
				// it can happen only once.
				if(Save.data.enemy_heart == Save.data.heart_max
					&& (int)Save.data.monster_data[(Save.data.enemy_girl_id + Save.data.girl_start_num)*Save.data.monster_data_wide] == 0){
					Save.data.monster_data[(Save.data.enemy_girl_id + Save.data.girl_start_num)*Save.data.monster_data_wide] = 1;
					UI.GetComponent<UI>().DialogView(3);
					Save.data.SaveMonsterData();
				}
			//modeがtittleのとき処理
			}else if(mode == "tittle"){
				UI.GetComponent<UI>().ViewMode(mode);
				soundChange(0);
			//modeがstoryのとき処理
			}else if(mode == "story"){
				UI.GetComponent<UI>().ViewMode(mode);
				// The first story page comes from quest columns 12, 10 and 11, and the last
				// argument is true when column 11 is -1. StoryMode continues with column triples
				// from 13 onward.
				UI.GetComponent<UI>().StoryView(true,
				                                UI.GetComponent<UI>().GetQuestData(12),
				                                UI.GetComponent<UI>().GetQuestData(10),
				                                (UI.GetComponent<UI>().GetQuestData(11) == -1));
				BGM.GetComponent<Bgm>().EventStart();
			//modeがmapのとき処理
			}else if(mode == "map"){
				//無事にmapの中のquestがすべてクリアされているか調べる処理
				CheckMapClear();
				// Map completion averages are refreshed before MapData goes to UI, so the list
				// shows current values.
				UI.GetComponent<UI>().InputData(MapData,MapDataWide,1);
				UI.GetComponent<UI>().ViewMode(mode);
				UI.GetComponent<UI>().SetView(false,mode);
				soundChange(6);
			//modeがquestのとき処理
			}else if(mode == "quest"){
				// Quest setup. Columns 6 to 15 of the selected MapData row hold up to ten quest
				// ids, with -1 for an empty slot. The whole QuestData row of each quest that is
				// present is appended, so the list is made of rows QuestDataWide long.
				ArrayList tempArrayList = new ArrayList();
				//mapのidを検索し
				int map_id = UI.GetComponent<UI>().GetMapId();
				//questのクリア状況の検索
				CheckClear(map_id);
				//mapの中のquestから一意のquestidの検出
				//検索しているmapが存在するmap内であることを前提
				for(int i=0;i<10;i++){
					// CheckClear has just refreshed the saved clear rates of these same quests.
					int quest_id = (int)MapData[map_id * MapDataWide + 6 + i];
					if(quest_id != -1){
						//一意のquestidから中のquestの情報の確認、UIに格納
						for(int j=0;j<QuestDataWide;j++){
							int temp_QD = (int)QuestData[quest_id * QuestDataWide + j];
							// Column 2 is offset by the map level, so a base of 3 on a level 2 map
							// becomes 5. QuestMode starts a battle when GetQuestData(2) is above
							// 0.
							if(j == 2){
								tempArrayList.Add(temp_QD + UI.GetComponent<UI>().GetMapLV());
							}else{
								tempArrayList.Add(temp_QD);
							}							
						}
					}
				}
				UI.GetComponent<UI>().InputData(tempArrayList,QuestDataWide,1);
				UI.GetComponent<UI>().QuestInputData(tempArrayList,QuestDataWide,1);
				UI.GetComponent<UI>().ViewMode(mode);
				UI.GetComponent<UI>().SetView(false,mode);
				BGM.GetComponent<Bgm>().EventEnd();
				soundChange(6);
			//modeがshopの時
			}else if(mode == "shop"){
				//ShopDataから値を取得
				ArrayList tempArrayList = new ArrayList();
				//questで設定したshop_tagを元にShopDataを探索
				for(int i=0;i<ShopDataWide;i++){
					//questでの-数字から実際のid値に返還している
					int shop_tag = UI.GetComponent<UI>().GetQuestData(6)*-1 - 1;
					// Quest column 6 stores the shop as a negative tag: -1 selects ShopData row 0
					// and -3 selects row 2. Each entry in that row that is not -1 is an item id,
					// and the full ItemData row for it is appended. shop_tag comes out the same on
					// every pass.
					int shop_id = (int)ShopData[shop_tag * ShopDataWide + i];
					if(shop_id != -1){
						//shop_idのカラム探索
						for(int j=0;j<ItemDataWide;j++){
							int item_id = (int)ItemData[shop_id * ItemDataWide + j];
							tempArrayList.Add(item_id);
						}
					}
				}
				UI.GetComponent<UI>().InputData(tempArrayList,ItemDataWide,1);
				UI.GetComponent<UI>().ViewMode(mode);
				UI.GetComponent<UI>().SetView(false,mode);
				BGM.GetComponent<Bgm>().EventStart();
			}
		}
	}
	
	/// <summary>
	/// マップ内のクエストをクリアしているか
	/// クリアしていないならクエスト内容を確認する（達成率）
	/// </summary>
	/// <param name="map_id">
	/// マップid<see cref="System.Int32"/>
	/// </param>
	private void CheckClear(int map_id){
		// For each quest slot in the map row, quests whose QuestData column 1 is 0 or above get a
		// clear rate. The rate is the share of their monster slots (QuestData columns 10 to 19)
		// whose saved monster column 0 is at least 1. Quests with a negative column 1 keep their
		// stored rate.
		int quest_id = -1;
		int quest_monster = -1;
		int monster_id = 0;
		int allnum = 0;
		int clearnum = 0;
		int clear = 0;
		for(int i=0;i<10;i++){
			quest_id = (int)MapData[map_id*MapDataWide + 6 + i];
			if(quest_id != -1){
				quest_monster = (int)QuestData[quest_id*QuestDataWide + 1];
				if(quest_monster >=0){
					allnum = 0;
					clearnum = 0;
					for(int j=0;j<10;j++){
						monster_id = (int)QuestData[quest_id*QuestDataWide + 10 + j];
						if(monster_id != -1){
							allnum++;
							if((int)Save.data.monster_data[monster_id*Save.data.monster_data_wide] >= 1){
								clearnum++;
							}
						}
					}
					// The percentage is floored: 3 of 4 monsters gives 75, and 2 of 3 gives 66. It
					// is written back only when it differs from the saved value.
					clear = Mathf.FloorToInt(clearnum * 100.0f / allnum);
					if((int)Save.data.quest_data[quest_id*Save.data.quest_data_wide + 1] != clear){
						Save.data.quest_data[quest_id*Save.data.quest_data_wide + 1] = clear;
					}
				}
			}
		}
	}

	/// <summary>
	/// 達成率からマップ全体での達成率を求める
	/// </summary>
	private void CheckMapClear(){
		// For each MapData row, this sums the saved rate (quest save column 1) of quests whose
		// save column 0 is 2 or more. It divides by the number of quest slots in use and stores
		// the result in the map's save column 0.
		int quest_id = 0;
		int quest_num = 0;
		int quest_clear = 0;
		for(int i=0;i<MapData.Count/MapDataWide;i++){
			quest_num = 0;
			quest_clear = 0;
			for(int j=0;j<10;j++){
				quest_id = (int)MapData[i*MapDataWide + 6 + j];
				if(quest_id >= 0){
					quest_num++;
					if((int)Save.data.quest_data[quest_id*Save.data.quest_data_wide] >= 2){
						quest_clear += (int)Save.data.quest_data[quest_id*Save.data.quest_data_wide + 1];
					}
				}
			}
			// A map with no counted progress keeps the value it already has.
			if(quest_clear != 0){
				// quest_clear / quest_num is integer division, so three quests
				// at 100, 100 and 50 give 250 / 3 = 83. Quests below state 2 count in quest_num
				// but add nothing, which pulls the average down.
				Save.data.map_data[i*Save.data.map_data_wide] = quest_clear / quest_num;
			}
		}
	}
	
	/// <summary>
	/// セーブデータの読み込み
	/// </summary>
	private void SaveData(){
		// Fills Save.data, which every later step in Start reads.
		Save.data.LoadData();
	}
	
	/// <summary>
	/// 各textデータからデータ配列を作る
	/// </summary>
	private void DataMake(){
		// Each LoadWide call comes right after its Load and is stored with that table, so swapping
		// these pairs would give a table the wrong width. Every table is a flat list in which cell
		// (row, col) sits at row * width + col.
		MonsterData = GetComponent<TextLoad>().Load("MonsterData");
		MonsterDataWide = GetComponent<TextLoad>().LoadWide();
		
		MapData = GetComponent<TextLoad>().Load("MapData");
		MapDataWide = GetComponent<TextLoad>().LoadWide();
		
		ShopData = GetComponent<TextLoad>().Load("ShopData");
		ShopDataWide = GetComponent<TextLoad>().LoadWide();
		
		QuestData = GetComponent<TextLoad>().Load("QuestData");
		QuestDataWide = GetComponent<TextLoad>().LoadWide();

		ItemData = GetComponent<TextLoad>().Load("ItemData");
		ItemDataWide = GetComponent<TextLoad>().LoadWide();

		// Field and UI are built only after all tables exist, and UI first gets MapData as its
		// list.
		Field.GetComponent<Field>().Make();
		UI.GetComponent<UI>().InputData(MapData,MapDataWide,2);
		UI.GetComponent<UI>().Make();

	}
	
	/// <summary>
	/// バトルモード時処理
	/// </summary>
	private void BattleMode(){
		//modeがbatleなら処理
		if(mode == "battle"){
			//初回処理
			if(start_frag){
				//格納しているid格納用変数
				battle_terget_id = UI.GetComponent<UI>().GetBattleTarget();
				// First battle frame only. BattleStart set start_frag to true, so the fighting
				// monster's data and the bonuses are loaded once and the start view is shown once.
				SetBattleData();
				UI.GetComponent<UI>().SetStartBattleData();
				SetBornus();
				start_frag = false;
				UI.GetComponent<UI>().STARTview();
			}
			//敵ダメージ有り無しを確認→ダメージ
			Field.GetComponent<Field>().Scroll(UI.GetComponent<UI>().CheckActionBtn(),(walk_stop || CheckStop()));
			// On a hit, the enemy loses the element-adjusted attack plus bornus_ATK. Coins spawn
			// only while enemy_money is above coin_limit: battle_get 20 and bornus_GET 35 give 20
			// + 3 = 23. Affinity rates of at least 1, 1.5 and 2 add more GetCoin calls, so rate 2
			// makes five calls and a rate below 1 makes one.
			if(Field.GetComponent<Field>().CheckDamege()){
				Save.data.enemy_HPnow -= (UI.GetComponent<UI>().BornusZokuseiATK()) + Save.data.bornus_ATK;
				//コイン獲得の限界ラインを決める、限界ラインは敵を倒した時の1/10＋α
				int coin_limit = Save.data.battle_get + Mathf.FloorToInt(Save.data.bornus_GET / 10f);
				if(Save.data.enemy_money > (coin_limit)){
					Field.GetComponent<Field>().GetCoin(coin_limit,0);
					//相性ボーナス値
					if(UI.GetComponent<UI>().BornusZokuseiRate() >= 1.0f){
						Field.GetComponent<Field>().GetCoin(coin_limit,1);
						Field.GetComponent<Field>().GetCoin(coin_limit,3);
						player_add = true;
					}
					//相性ボーナス値
					if(UI.GetComponent<UI>().BornusZokuseiRate() >= 1.5f){
						Field.GetComponent<Field>().GetCoin(coin_limit,5);
						player_add = true;
					}
					//相性ボーナス値
					if(UI.GetComponent<UI>().BornusZokuseiRate() >= 2f){
						Field.GetComponent<Field>().GetCoin(coin_limit,8);
						player_add = true;
					}
				}
				// Restarts the hit stop. CheckStop reports a stop once the counter has been
				// decremented into 9..1, so 20 unstopped decrements come first and then nine
				// stopped ones.
				hit_stop = 30;
			}
			//敵が死んでいるかチェック
			//条件となるのが、
			//敵HPが0以下
			//バトルステータスが終了しているか
			if(Field.GetComponent<Field>().CheckDead()){
				UI.GetComponent<UI>().EnemyDataView(false);
				// Random.Range with ints excludes the upper bound, so ball_rand runs from 0 to 9 +
				// enemy_rare. A ball drops only for a monster not yet obtained (save column 0 is
				// 0) and only when ball_rand is at most 10 + bornus_LUK. Rare 5 with no luck
				// succeeds on 11 of 15 values.
				int ball_rand = Random.Range(0,10 + Save.data.enemy_rare);
				// heart_rand runs from 0 to 99 + enemy_rare * (1 + enemy_heart). On the last
				// enemy, with the heart view on, a roll of at most bornus_LUK gives five heart
				// drops and any other roll gives one. Rare 2, heart 4 and luck 10 give a range of
				// 0 to 109, so 11 of 110 values win.
				int heart_rand = Random.Range(0,100 + (Save.data.enemy_rare*(1 + Save.data.enemy_heart)));
				//獲得できるボールを敵のレアリティと自分の運気とから算出
				if((int)Save.data.monster_data[Save.data.monster_data_wide * Save.data.enemy_id] == 0){
					if(ball_rand <= (10 + Save.data.bornus_LUK)){
						Field.GetComponent<Field>().GetBall(1,0);
					}
				}
				if(Save.data.battle_now == Save.data.battle_max && UI.GetComponent<UI>().CheckHeartView()){
					if(heart_rand <= (Save.data.bornus_LUK)){
						Field.GetComponent<Field>().GetHeart(1,80);
						Field.GetComponent<Field>().GetHeart(1,80);
						Field.GetComponent<Field>().GetHeart(1,80);
						Field.GetComponent<Field>().GetHeart(1,80);
						Field.GetComponent<Field>().GetHeart(1,80);
						girl_add = true;
					}else{
						Field.GetComponent<Field>().GetHeart(1,50);
						girl_add = true;
					}
				}
				//獲得するお金の量を算出。敵がボス級なら20％、それ以外なら5％
				int money_get = Mathf.FloorToInt((Save.data.enemy_money == Save.data.enemy_moneyMax) ? (Save.data.enemy_moneyMax / 5.0f) : (Save.data.enemy_moneyMax / 20.0f));
				Field.GetComponent<Field>().GetCoin(money_get,0);
				Field.GetComponent<Field>().GetCoin(money_get,1);
				Field.GetComponent<Field>().GetCoin(money_get,3);
				Field.GetComponent<Field>().GetCoin(money_get,5);
				Field.GetComponent<Field>().GetCoin(money_get,8);
				player_add = true;
				//表示用モンスターのstatusを更新
				Save.data.battle_exp += Save.data.enemy_exp;
				Save.data.enemy_exp = 0;
				UI.GetComponent<UI>().CheckLVUP();
				Save.data.monster_data[Save.data.monster_data_wide*battle_terget_id + 1] = Save.data.battle_exp;
				Save.data.monster_data[Save.data.monster_data_wide*battle_terget_id + 0] = Save.data.battle_lv;
				monster_add = true;
				UI.GetComponent<UI>().SetView(true,mode);
				// Reloads the fighting monster's stats and the bonuses from its updated level.
				SetBattleData();
				SetBornus();
			}
			//次の敵が表れるかチェック
			//条件は敵のHPが0以下かつ、消え去り演出が終了したかのbool型変数がtrueならば
			if(Field.GetComponent<Field>().CheckNextEnemy()){
				// After the last enemy, goal_frag lets the goal sequence run once. This quest
				// (column 8) moves from state 1 to 2, and the quests named in columns 9 and 21
				// move from 0 to 1. Unlocking column 9 also queues a quest list reset for when the
				// battle ends.
				if(Save.data.battle_now == Save.data.battle_max){
					UI.GetComponent<UI>().RunawayDataView(false);
					if(goal_frag){
						goal_frag = false;
						UI.GetComponent<UI>().GOALview();
						BGM.GetComponent<Bgm>().EventStart();
						if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] == 1){
							Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] = 2;
							quest_add = true;
						}
						if((UI.GetComponent<UI>().GetQuestData(9) >= 0) && (int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] == 0){
							Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] = 1;
							quest_add = true;
							reset_quest = true;
						}
						//ストーリー解放
						if(UI.GetComponent<UI>().GetQuestData(21) >= 0 && (int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(21) * Save.data.quest_data_wide] == 0){
							Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(21) * Save.data.quest_data_wide] = 1;
							quest_add = true;
						}
					}
				}else if(Save.data.battle_time_now > 0 || Save.data.battle_time_max == -1){
					Save.data.enemy_lv += 1;
					CharaChange();
					Field.GetComponent<Field>().NextEnemy();
					UI.GetComponent<UI>().EnemyDataView(true);
				}
			}
			//表示モンスターの切り替え処理が行われたか
			if(UI.GetComponent<UI>().BattleEnd() || UI.GetComponent<UI>().BattleRunaway()){
				if(Save.data.enemy_girl_id != -1){
					Save.data.girls_data[Save.data.girls_data_wide*Save.data.enemy_girl_id] = Save.data.enemy_heart;
					girl_add = true;
				}
				if(reset_quest){
					UI.GetComponent<UI>().TargetQuestReset();
					reset_quest = false;
				}
				//モードそのたも
				ModeChange("quest");
				Field.GetComponent<Field>().BattleEnd();
				SaveAll();
			}
			//背景画像の動きを止める調査
			if(walk_stop || CheckStop()){
				//何もしない
			//時間切れを確認
			//シリーズまでクリアしているなら処理しない
			//制限時間が-1のときは処理をしない
			}else if(Save.data.battle_now == Save.data.battle_max && Save.data.enemy_HPnow <= 0){
				// Once the last enemy is dead the timer no longer runs, and the pause view is
				// shown instead.
				UI.GetComponent<UI>().Poseview();
			}
			else if(Time.data.DateTime() - Save.data.battle_time_keep >= 100){
				int add_time = Mathf.FloorToInt((Time.data.DateTime() - Save.data.battle_time_keep) / 100f);
				Save.data.battle_time_now -= add_time;
				Save.data.battle_time_keep = Time.data.DateTime();
				// Running out of time (untimed battles excepted) clamps the timer to 0, clears any
				// pause and starts the runaway sequence once through goal_frag. Field.BossLost
				// runs when UI reports that the enemy is not dead.
				if(Save.data.battle_time_now < 0 && Save.data.battle_time_max != -1){
					Save.data.battle_time_now = 0;
					walk_stop = false;
					UI.GetComponent<UI>().Pose2view(false);
					//ゲーム終了演出開始
					UI.GetComponent<UI>().Poseview();
					if(goal_frag){
						goal_frag = false;
						UI.GetComponent<UI>().RUNAWAYview();
						BGM.GetComponent<Bgm>().EventStart();
						//逃走確定だった場合処理
						if(UI.GetComponent<UI>().CheckEnemyDead() == false){
							Field.GetComponent<Field>().BossLost();
						}
					}
				}
			}
			// The enemy HP bar is a fraction from 0 to 1, and the 1.0f keeps the division in
			// floating point.
			UI.GetComponent<UI>().SetEnemyP(1.0f * Save.data.enemy_HPnow / Save.data.enemy_HPmax,0);
			//背景画像の動きが止まっていた場合コインの動きを止める
			if(!walk_stop){
				Field.GetComponent<Field>().CoinAnime(mode);
				Field.GetComponent<Field>().HeartAnime();
				Field.GetComponent<Field>().GetBallAnime();
				UI.GetComponent<UI>().EnemyDataAnime();
				UI.GetComponent<UI>().RunawayDataAnime();
				UI.GetComponent<UI>().EnemyHeart(Save.data.enemy_heart,Save.data.heart_max);
				UI.GetComponent<UI>().viewAnime();
			}
			//back button タップ時処理
			if(UI.GetComponent<UI>().CheckBackBtn()){
				if(walk_stop){
					walk_stop = false;
					UI.GetComponent<UI>().Pose2view(false);
					BGM.GetComponent<Bgm>().EventEnd();
					Save.data.battle_time_keep += Time.data.DateTime() - stop_time;
				}else{
					UI.GetComponent<UI>().DialogView(2);
					BGM.GetComponent<Bgm>().EventStart();
					walk_stop = true;
					stop_time = Time.data.DateTime();
				}
			}
			//help　view の　off処理
			if(UI.GetComponent<UI>().CheckHelpView() && UI.GetComponent<UI>().CheckHelpPannelBtn() ){
				UI.GetComponent<UI>().CheckHelpViewOff();
			}
			//dialogがあるなら
			if(walk_stop){
				// While paused, confirming the dialog leaves the battle for quest mode and saves.
				// Declining resumes the battle and credits the paused span to the timer.
				if(UI.GetComponent<UI>().CheckOkDialog()){
					UI.GetComponent<UI>().DialogOff();
					ModeChange("quest");
					Field.GetComponent<Field>().BattleEnd();
					walk_stop = false;
					UI.GetComponent<UI>().Pose2view(false);
					SaveAll();
				}
				if(UI.GetComponent<UI>().CheckNgDialog()){
					walk_stop = false;
					UI.GetComponent<UI>().DialogOff();
					Save.data.battle_time_keep += Time.data.DateTime() - stop_time;
				}
			}
			//bar列が変更されたのをチェックする
			if(UI.GetComponent<UI>().GetBattleTarget() != battle_terget_id){
				// Switching the fighting monster in mid-battle reloads its stats through
				// SetBattleData.
				battle_terget_id = UI.GetComponent<UI>().GetBattleTarget();
				SetBattleData();
			}
			//bornusタップをしたらゲーム一時停止
			if(UI.GetComponent<UI>().CheckSlideHelpTap() && walk_stop == false){
				// Tapping the bonus help pauses the battle with the second pause view and
				// refreshes the bonuses. The action button resumes it below.
				walk_stop = true;
				UI.GetComponent<UI>().Pose2view(true);
				BGM.GetComponent<Bgm>().EventStart();
				BGM.GetComponent<Bgm>().EventStart();
				stop_time = Time.data.DateTime();
				SetBornus();
			}
			//battleストップ状態でactionボタンタップで戻る
			if(UI.GetComponent<UI>().CheckActionBtn() && walk_stop){
				walk_stop = false;
				UI.GetComponent<UI>().Pose2view(false);
				BGM.GetComponent<Bgm>().EventEnd();
				Save.data.battle_time_keep += Time.data.DateTime() - stop_time;
			}
		}
	}
	
	/// <summary>
	/// バトルを開始する
	/// </summary>
	private void BattleStart(){
		//なかまの最大数を出す
		Save.data.battle_max = 0;
		// battle_max is the number of enemy slots (quest columns 10 to 19) that are not -1, so a
		// quest with three filled slots fights three enemies.
		for(int i=0;i<10;i++){
			if(UI.GetComponent<UI>().GetQuestData(i+10) != -1){
				Save.data.battle_max += 1;
			}
		}
		// Restarts at the first enemy, which CharaChange reads from quest column 10. goal_frag and
		// start_frag are re-armed, so the goal and first-frame steps run again for this battle.
		Save.data.battle_now = 0;
		UI.GetComponent<UI>().CheckScrollTap();
		UI.GetComponent<UI>().BattleStartLVset();
		CharaChange();
		UI.GetComponent<UI>().BattleStart();
		goal_frag = true;
		start_frag = true;
		ModeChange("battle");
	}
	
	/// <summary>
	/// view関係のデータを書き換える
	/// </summary>
	private void SetBattleData(){
		// The level comes from column 0 of the save's monster row, and the base stats come from
		// MonsterData. Attack is column 5 times level squared plus 100, so a base of 4 at level 3
		// gives 136. Speed is 13 when quest column 1 matches the monster's column 11, and 10
		// otherwise.
		int lv = (int)Save.data.monster_data[Save.data.monster_data_wide * battle_terget_id];
		Save.data.battle_chara = (int)MonsterData[MonsterDataWide*battle_terget_id];
		Save.data.battle_name = (int)MonsterData[MonsterDataWide*battle_terget_id + 1];
		Save.data.battle_passive = (int)MonsterData[MonsterDataWide*battle_terget_id + 2];
		Save.data.battle_story = (int)MonsterData[MonsterDataWide*battle_terget_id + 3];
		Save.data.battle_zoku = (int)MonsterData[MonsterDataWide*battle_terget_id + 4];
		Save.data.battle_attack = (int)MonsterData[MonsterDataWide*battle_terget_id + 5] * lv * lv + 100;
		Save.data.battle_f_skill = (int)MonsterData[MonsterDataWide*battle_terget_id + 11];
		Save.data.battle_speed = (UI.GetComponent<UI>().GetQuestData(1) == Save.data.battle_f_skill) ? 13 : 10;
		Save.data.battle_lv = lv;
		Save.data.battle_exp = (int)Save.data.monster_data[Save.data.monster_data_wide*battle_terget_id + 1];
		Save.data.bornus_zokusei = UI.GetComponent<UI>().MatchZokusei(Save.data.battle_zoku,Save.data.enemy_zokusei);
		// Rows from girl_start_num on are drawn as the girl at that offset with value 0. Other
		// rows use battle_player and battle_cloth.
		if(Save.data.battle_chara >= Save.data.girl_start_num){
			Field.GetComponent<Field>().PlayerForceView((Save.data.battle_chara - Save.data.girl_start_num),0);
		}else{
			Field.GetComponent<Field>().PlayerForceView(Save.data.battle_player,Save.data.battle_cloth);
		}
	}
	
	/// <summary>
	/// ボーナスの調査と可視化
	/// </summary>
	private void SetBornus(){
		// MonsterData column 2 packs a passive. Its value divided by 3 picks the stat (0 ATK, 1
		// LUK, 2 SPD, 3 GET), and its value mod 3 plus 1 is a weight from 1 to 3. Each monster
		// adds weight * 5 * (level - evo_lv + 1), and nothing below evo_lv. A value of 4 at level
		// 12 with evo_lv 10 adds 2 * 5 * 3 = 30 luck.
		int bornus_atack = 0;
		int bornus_luck = 0;
		int bornus_speed = 0;
		int bornus_get = 0;
		for(int i=0;i<Save.data.monster_data_num;i++){
			int lv_k = (1 + (int)MonsterData[MonsterDataWide*i + 2] % 3);
			int temp_lv = (int)Save.data.monster_data[Save.data.monster_data_wide * i];
			if((int)MonsterData[MonsterDataWide*i + 2] / 3 == 0){
				bornus_atack += lv_k * 5 * ((temp_lv < Save.data.evo_lv) ? 0 : 1 + temp_lv - Save.data.evo_lv);
			}
			if((int)MonsterData[MonsterDataWide*i + 2] / 3 == 1){
				bornus_luck += lv_k * 5 * ((temp_lv < Save.data.evo_lv) ? 0 : 1 + temp_lv - Save.data.evo_lv);
			}
			if((int)MonsterData[MonsterDataWide*i + 2] / 3 == 2){
				bornus_speed += lv_k * 5 * ((temp_lv < Save.data.evo_lv) ? 0 : 1 + temp_lv - Save.data.evo_lv);
			}
			if((int)MonsterData[MonsterDataWide*i + 2] / 3 == 3){
				bornus_get += lv_k * 5 * ((temp_lv < Save.data.evo_lv) ? 0 : 1 + temp_lv - Save.data.evo_lv);
			}
		}
		Save.data.bornus_ATK = bornus_atack;
		Save.data.bornus_LUK = bornus_luck;
		Save.data.bornus_SPD = bornus_speed;
		Save.data.bornus_GET = bornus_get;
		
		// Each of the eight elements starts at 10. An owned item (save column 0 at least 1) raises
		// the element named in its column 1 by 5, 15 or 30, picked by its column 6 stored as -1,
		// -2 or -3. An owned element 1 item with -2 makes zokusei_lv[1] equal to 25.
		int normal_lv = 10;
		int fire_lv = 10;
		int leaf_lv = 10;
		int water_lv = 10;
		int electr_lv = 10;
		int ground_lv = 10;
		int fight_lv = 10;
		int fly_lv = 10;
		for(int i=0;i<Save.data.item_data_num;i++){
			//アイテムの属性を確認
			int tempbuff_id = (int)ItemData[ItemDataWide*i + 1];
			//アイテムの上下を確認
			int tempbuff_power = (int)ItemData[ItemDataWide*i + 6]*-1 - 1;
			//アイテムの有無チェック
			int tempbuff_item = (int)Save.data.item_data[Save.data.item_data_wide*i];
			//アイテムの上下から加算量を区切る
			int[] recover_lv = new int[]{5,15,30}; 
			if(tempbuff_id == 0 && tempbuff_item >= 1){
				normal_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 1 && tempbuff_item >= 1){
				fire_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 2 && tempbuff_item >= 1){
				leaf_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 3 && tempbuff_item >= 1){
				water_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 4 && tempbuff_item >= 1){
				electr_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 5 && tempbuff_item >= 1){
				ground_lv += recover_lv[tempbuff_power];	
			}
			if(tempbuff_id == 6 && tempbuff_item >= 1){
				fight_lv += recover_lv[tempbuff_power];
			}
			if(tempbuff_id == 7 && tempbuff_item >= 1){
				fly_lv += recover_lv[tempbuff_power];
			}
		}
		Save.data.zokusei_lv[0] = normal_lv;
		Save.data.zokusei_lv[1] = fire_lv;
		Save.data.zokusei_lv[2] = leaf_lv;
		Save.data.zokusei_lv[3] = water_lv;
		Save.data.zokusei_lv[4] = electr_lv;
		Save.data.zokusei_lv[5] = ground_lv;
		Save.data.zokusei_lv[6] = fight_lv;
		Save.data.zokusei_lv[7] = fly_lv;
		UI.GetComponent<UI>().LVDataViewSet();
	}
	
	/// <summary>
	/// 敵キャラクター変更用
	/// </summary>
	private void CharaChange(){
		// The enemy id comes from quest column battle_now + 10. HP max is level squared times
		// MonsterData column 6 plus 130, so level 3 with 20 gives 310, and the enemy starts at
		// full HP.
		int enemy_id = UI.GetComponent<UI>().GetQuestData(Save.data.battle_now + 10);
		Save.data.enemy_id = enemy_id;
		Save.data.enemy_chara = (int)MonsterData[MonsterDataWide * enemy_id + 0];
		Save.data.enemy_zokusei = (int)MonsterData[MonsterDataWide * enemy_id + 4];
		Save.data.enemy_HPmax = Save.data.enemy_lv * Save.data.enemy_lv * (int)MonsterData[MonsterDataWide * enemy_id + 6] + 130;
		Save.data.enemy_HPnow = Save.data.enemy_HPmax;
		// Money grows with the cube of the level: a column 7 of 50 at level 10 gives floor(50 * 3)
		// = 150. Exp is the ceiling of column 9 times level squared over 4, so 10 at level 3 gives
		// 23.
		Save.data.enemy_moneyMax = Mathf.FloorToInt((int)MonsterData[MonsterDataWide * enemy_id + 7] * (1 + (Save.data.enemy_lv * Save.data.enemy_lv * Save.data.enemy_lv) * 0.002f));
		Save.data.enemy_money = Save.data.enemy_moneyMax;
		Save.data.enemy_speed = (int)MonsterData[MonsterDataWide * enemy_id + 8];
		Save.data.enemy_exp = Mathf.CeilToInt((int)MonsterData[MonsterDataWide * enemy_id + 9] * 0.25f * Save.data.enemy_lv * Save.data.enemy_lv);
		Save.data.enemy_rare = (int)MonsterData[MonsterDataWide * enemy_id + 10];
		// Recomputed because the enemy's element has changed.
		Save.data.bornus_zokusei = UI.GetComponent<UI>().MatchZokusei(Save.data.battle_zoku,Save.data.enemy_zokusei);
	}
	
	/// <summary>
	/// 各処理の影響をhit_stop変数を経由して止められる
	/// </summary>
	/// <returns>
	/// The stop<see cref="System.Boolean"/>
	/// </returns>
	bool CheckStop(){
		// Decrements once per call, not once per frame, and several callers can run in one frame.
		// The stop window is hit_stop from 9 down to 1 after the decrement, and 0 is never
		// reported as a stop.
		if(hit_stop > 0) hit_stop--;
		return (10 > hit_stop && hit_stop > 0);
	}
	
	/// <summary>
	/// タッチのmode Upデート処理
	/// </summary>
	void TouchMode(){
		//modeがtouchなら
		if(mode == "touch"){
			//タッチボタンタップ時処理
			if(UI.GetComponent<UI>().CheckActionBtn()){
				// Each tap makes four GetCoin calls of touch_getcoin while enemy_money is above 0.
				// Once it reaches 0, love text 1 is shown instead.
				SE.sedata.GetComponent<SE>().Play(3);
				Field.GetComponent<Field>().TouchAction();
				//お金が減るモードの処理
				if(Save.data.enemy_money > 0){
					Field.GetComponent<Field>().GetCoin(touch_getcoin,0);
					Field.GetComponent<Field>().GetCoin(touch_getcoin,1);
					Field.GetComponent<Field>().GetCoin(touch_getcoin,3);
					Field.GetComponent<Field>().GetCoin(touch_getcoin,5);
					player_add = true;
				}else{
					UI.GetComponent<UI>().LoveTextView(1);
				}
			}
			//バックボタンタップ時処理
			if(UI.GetComponent<UI>().CheckBackBtn()){
				// Leaving stores the day number and the remaining money in the girl's columns 1
				// and 2, which TouchStart reads on the next visit. It also sets her quest's rate
				// to half her heart, rounded down, so heart 9 gives 4.
				Save.data.girls_data[Save.data.girls_data_wide*Save.data.enemy_girl_id + 1] = Time.data.DayTime();
				Save.data.girls_data[Save.data.girls_data_wide*Save.data.enemy_girl_id + 2] = Save.data.enemy_money;
				girl_add = true;
				SE.sedata.GetComponent<SE>().Play(4);
				Field.GetComponent<Field>().EndTouch();
				ModeChange("quest");
				//ストーリー解放
				if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] == 1){
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] = 2;
					quest_add = true;
				}
				if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide + 1] != Mathf.FloorToInt(Save.data.enemy_heart / 2f)){
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide + 1] = Mathf.FloorToInt(Save.data.enemy_heart / 2f);
					quest_add = true;
				}
				SaveAll();
			}
			//ダイアログの存在チェック
			if(UI.GetComponent<UI>().CheckDialog()){
				UI.GetComponent<UI>().DialogOff();
			}
			Field.GetComponent<Field>().CoinAnime(mode);
		}
	}
	
	/// <summary>
	/// タッチモードに移動する前の影響
	/// </summary>
	void TouchStart(){
		// Money builds up for each day away, for at most 7 days. Each day adds 100 * (heart + 1)
		// when heart is 100 or less, and 100 * (heart + 150) above that. Heart 20 after 3 days
		// adds 6300, and a visit on the same day adds nothing and shows text 1.
		Field.GetComponent<Field>().StartTouch();
		ModeChange("touch");
		int day_pass = Time.data.DayTime() - (int)Save.data.girls_data[Save.data.girls_data_wide*Save.data.enemy_girl_id + 1];
		Save.data.enemy_money = (int)Save.data.girls_data[Save.data.girls_data_wide*Save.data.enemy_girl_id + 2];
		player_add = true;
		if(day_pass > 0){
			Save.data.enemy_money += 100 * (Save.data.enemy_heart + ((Save.data.enemy_heart <= 100) ? 1 : 150)) * ((day_pass <= 7) ? day_pass : 7);
			player_add = true;
			UI.GetComponent<UI>().LoveTextView(0);
		}else{
			UI.GetComponent<UI>().LoveTextView(1);
		}
		// A tap is worth a tenth of the pool, rounded up, so 6305 gives 631.
		touch_getcoin = Mathf.CeilToInt(Save.data.enemy_money / 10f);
	}
	
	/// <summary>
	/// Mapモードの時の処理
	/// </summary>
	void MapMode(){
		//modeがmapなら
		if(mode == "map"){
			UI.GetComponent<UI>().MapAnime();
			//タップ時
			if(UI.GetComponent<UI>().CheckActionBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				// The entry rule comes from list column 17. A value of -1 always enters. A value
				// of -2 needs the saved column 0 of items 33, 39, ..., 69 to sum to at least 7.
				// Any other value must equal Time.data.WeekTime().
				int temp_mode_open = 0;
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*33];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*39];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*45];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*51];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*57];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*63];
				temp_mode_open += (int)Save.data.item_data[Save.data.item_data_wide*69];
				if(UI.GetComponent<UI>().GetListData(17) == -1
					|| (UI.GetComponent<UI>().GetListData(17) == -2
					    && temp_mode_open >= 7)
					|| UI.GetComponent<UI>().GetListData(17) == Time.data.WeekTime()){
					UI.GetComponent<UI>().MapZoomIn();
					ModeChange("quest");
				}
			}
			//バックボタンタップ時
			if(UI.GetComponent<UI>().CheckBackBtn()){
				SE.sedata.GetComponent<SE>().Play(4);
				// Back goes to the title only when MapZoomEnd reports true.
				if(UI.GetComponent<UI>().MapZoomEnd()){
					ModeChange("tittle");
				}
			}
			//ダイアログの存在チェック
			if(UI.GetComponent<UI>().CheckDialog()){
				UI.GetComponent<UI>().DialogOff();
			}
		}
	}
	
	/// <summary>
	/// Tittleモードの時の処理
	/// </summary>
	void TittleMode(){
		//modeがtittleなら
		if(mode == "tittle"){
			UI.GetComponent<UI>().MapAnime();
			//タップ時
			if(UI.GetComponent<UI>().CheckSoundBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				// (x + 1) % 2 flips the value between 0 and 1, and the system save is written
				// right away.
				Save.data.sound_on = (Save.data.sound_on + 1) % 2;
				Save.data.SaveSystemData();
			}
			//タップ時
			if(UI.GetComponent<UI>().CheckHelpBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				Save.data.help_on = (Save.data.help_on + 1) % 2;
				Save.data.SaveSystemData();
			}
			//タップ時
			if(UI.GetComponent<UI>().CheckResetBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				Debug.Log("Reset");
				// Dialog 1 asks for confirmation. When CheckDialog reports it, the save is reset
				// and the scene is loaded again.
				UI.GetComponent<UI>().DialogView(1);
			}
			if(UI.GetComponent<UI>().CheckDialog()){
				Save.data.ResetData();
				Application.LoadLevel("KatsuMon2");
			}
			//タップ時
			if(UI.GetComponent<UI>().CheckLinkBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				// Opens a fixed external page.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game004");
			}
			//タップ時
			if(UI.GetComponent<UI>().CheckActionBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				ModeChange("map");
			}
			//バックボタンタップ時
			if(UI.GetComponent<UI>().CheckBackBtn()){
				SE.sedata.GetComponent<SE>().Play(4);
				// Quits only when MapZoomEnd reports true.
				if(UI.GetComponent<UI>().MapZoomEnd()){
					Application.Quit();
					Debug.Log("To End");
				}
			}
		}
	}
	
	/// <summary>
	/// Questモードの時の処理
	/// </summary>
	void QuestMode(){
		//modeがquestなら
		if(mode == "quest"){
			//タップ時
			if(UI.GetComponent<UI>().CheckActionBtn()){
				SE.sedata.GetComponent<SE>().Play(3);
				//問題のIDが未格納でないかのチェック
				if(UI.GetComponent<UI>().GetQuestId() != -1){
					int battle_num = UI.GetComponent<UI>().GetQuestData(2);
					int monster_num = UI.GetComponent<UI>().GetQuestData(5);
					int shop_tag = UI.GetComponent<UI>().GetQuestData(6);
					//get item check
					int get_item = UI.GetComponent<UI>().GetQuestData(20);
					if(get_item == -1 || (int)Save.data.item_data[Save.data.item_data_wide * get_item] != 0){
						//戦闘勝利数が1以上ならバトル開始
						if(battle_num > 0){
							BattleStart();
						}else if(shop_tag == -99){
							//story　mode start
							StoryStart();
						}else if(shop_tag == 999){
							if((int)Save.data.girls_data[Save.data.girls_data_wide * monster_num] >= Save.data.heart_max/10f){
								TouchStart();
							}
						}else{
							//shop処理を行うならショップ処理を実行する
							UI.GetComponent<UI>().MapZoomIn2();
							ModeChange("shop");
						}
					}
				}
			}
			//バックボタンタップ時
			if(UI.GetComponent<UI>().CheckBackBtn()){
				SE.sedata.GetComponent<SE>().Play(4);
				// Back clears the quest target and returns to the map.
				UI.GetComponent<UI>().MapZoomOut();
				UI.GetComponent<UI>().QuestTargetReset();
				ModeChange("map");
			}
		}
	}
	
	/// <summary>
	/// Shopモードの時の処理
	/// </summary>
	void ShopMode(){
		//modeがshopなら
		if(mode == "shop"){
			//タップ時
			if(UI.GetComponent<UI>().CheckActionBtn()){
				// A purchase needs a selected item and money of at least its price (list column
				// 2). It unlocks the quest in list column 6, marks the item in list column 3 as
				// owned and pays. It then recomputes the bonuses, because owned items feed
				// zokusei_lv.
				SE.sedata.GetComponent<SE>().Play(3);
				//アイテムを買ったチェック、お金が足りてるかのチェック
				if(UI.GetComponent<UI>().GetShopId() != -1
					&& Save.data.money >= UI.GetComponent<UI>().GetListData(2)){
					//アイテムに関係する処理→ストーリー進行
					SetShopItem();
					//アイテム購入
					Save.data.item_data[UI.GetComponent<UI>().GetListData(3)*Save.data.item_data_wide] = 1;
					item_add = true;
					//お金を減らしつつ再計算
					Save.data.money -= UI.GetComponent<UI>().GetListData(2);
					player_add = true;
					UI.GetComponent<UI>().TargetReset();
					UI.GetComponent<UI>().SetView(true,mode);
					SetBornus();
				}
			}
			//バックボタンタップ時
			if(UI.GetComponent<UI>().CheckBackBtn()){
				// Leaving unlocks the quest named in column 9 and completes this quest. Its rate
				// comes from the items owned among the first nine slots of its ShopData row: 10 +
				// owned * 90 / listed, so 3 of 6 gives 55 and all of them give 100.
				SE.sedata.GetComponent<SE>().Play(4);
				UI.GetComponent<UI>().MapZoomOut2();
				//ストーリー解放
				if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] == 0){
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] = 1;
					quest_add = true;
				}
				//ストーリー解放
				if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] == 1){
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] = 2;
					quest_add = true;
				}
				//クリア率の調査と変更
				int tempsum = 0;
				int tempget = 0;
				int tempItemId = 0;
				for(int i=0;i<9;i++){
					tempItemId = (int)ShopData[ShopDataWide*(UI.GetComponent<UI>().GetQuestData(6) * -1 - 1) + i];
					if(tempItemId != -1){
						tempsum += 1;
						if((int)Save.data.item_data[tempItemId*Save.data.item_data_wide] >= 1){
							tempget += 1;
						}
					}
				}
				Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide + 1] = 10 + tempget*90 / tempsum;
				quest_add = true;
				ModeChange("quest");
				SaveAll();
			}
		}
	}
	
	/// <summary>
	/// ショップを完了時の変更
	/// </summary>
	void SetShopItem(){
		//ストーリー解放
		if(UI.GetComponent<UI>().GetListData(6) >= 0){
			// Runs only when list column 6 holds a quest id (0 or above), and sets that quest
			// straight to state 1.
			Save.data.quest_data[UI.GetComponent<UI>().GetListData(6) * Save.data.quest_data_wide] = 1;
			quest_add = true;
		}
	}
	
	/// <summary>
	/// Storyモードの時の処理
	/// </summary>
	void StoryMode(){
		//modeがstoryなら
		if(mode == "story"){
			//タップ時かバックボタンタップ時
			if(UI.GetComponent<UI>().CheckActionBtn() || UI.GetComponent<UI>().CheckBackBtn()){
				// Any tap advances the story. This quest moves from state 1 to 2 with a rate of
				// 100, and the outfit steps below apply once because each checks the current
				// battle_cloth.
				SE.sedata.GetComponent<SE>().Play(3);
				//ストーリー解放
				if((int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] == 1){
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide] = 2;
					Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(8) * Save.data.quest_data_wide + 1] = 100;
					quest_add = true;
				}
				//スペシャル
				if(UI.GetComponent<UI>().GetQuestData(21) == -99){
					// A column 21 of -99 sets state 1 on a fixed set of quest rows at once.
					Debug.Log("open");
					Save.data.quest_data[72 * Save.data.quest_data_wide] = 1;//6
					Save.data.quest_data[81 * Save.data.quest_data_wide] = 1;//7
					Save.data.quest_data[90 * Save.data.quest_data_wide] = 1;//8
					Save.data.quest_data[99 * Save.data.quest_data_wide] = 1;//9
					Save.data.quest_data[108 * Save.data.quest_data_wide] = 1;//10
					Save.data.quest_data[117 * Save.data.quest_data_wide] = 1;//11
					Save.data.quest_data[126 * Save.data.quest_data_wide] = 1;//12
					quest_add = true;
				}
				//限定装備変更(最初から)
				if(UI.GetComponent<UI>().GetQuestData(8) == 61 && Save.data.battle_cloth == 0){
					// The two steps chain in order: quest 61 moves battle_cloth from 0 to 1, and
					// quest 133 moves it from 1 to 2.
					Save.data.battle_cloth = 1;
					player_add = true;
				}
				//限定装備変更(イベント後)
				if(UI.GetComponent<UI>().GetQuestData(8) == 133 && Save.data.battle_cloth == 1){
					Save.data.battle_cloth = 2;
					player_add = true;
				}
				//もう一度storyに入っていいかのチェック
				if(UI.GetComponent<UI>().GetQuestData(13+story_num) != -1){
					// Further pages come in triples from column 13. Each page uses columns 15, 13
					// and 14 the way the setup used 12, 10 and 11. story_num steps by 3, so the
					// next tap reads columns 16 to 18, and a -1 in the middle column ends the
					// story.
					UI.GetComponent<UI>().StoryView(true,UI.GetComponent<UI>().GetQuestData(15+story_num),UI.GetComponent<UI>().GetQuestData(13+story_num),(UI.GetComponent<UI>().GetQuestData(14+story_num) == -1));
					story_num += 3;
				}else{
					//以下クエストモード時の戻るボタンの影響と全く同じ
					UI.GetComponent<UI>().MapZoomOut2();
					// Ending returns to quest mode, as the quest back button does, and unlocks the
					// quest named in column 9. When column 11 is 0 it goes on to the map and shows
					// dialog 0. That later ModeChange wins, because only the last mode_next is
					// applied.
					ModeChange("quest");
					if((UI.GetComponent<UI>().GetQuestData(9) >= 0) && (int)Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] == 0){
						Save.data.quest_data[UI.GetComponent<UI>().GetQuestData(9) * Save.data.quest_data_wide] = 1;
						quest_add = true;
						//一人目のストーリーが終了したタイミングでマップに戻す
						if(UI.GetComponent<UI>().GetQuestData(11) == 0){
							UI.GetComponent<UI>().MapZoomOut();
							UI.GetComponent<UI>().QuestTargetReset();
							ModeChange("map");
							BGM.GetComponent<Bgm>().EventEnd();
							UI.GetComponent<UI>().DialogView(0);
						}
					}
					SaveAll();
				}
			}
		}
	}
	
	/// <summary>
	/// mapモードからStoryモードへ行く前の影響
	/// </summary>
	void StoryStart(){
		// story_num is reset so that StoryMode starts again from column 13.
		UI.GetComponent<UI>().MapZoomIn2();
		story_num = 0;
		ModeChange("story");
	}
	
	/// <summary>
	/// 内部データをセーブする
	/// </summary>
	void SaveAll(){
		//モンスター追加ならモンスターをセーブ
		if(monster_add){
			// Only categories flagged since the last save are written. System data is written
			// every time, and then all flags are cleared.
			Save.data.SaveMonsterData();
		}
		//クエスト追加ならクエストをセーブ
		if(quest_add){
			Save.data.SaveQuestData();
		}
		//仲間変化あるなら仲間セーブ
		if(girl_add){
			Save.data.SaveGirlsData();
		}
		//アイテム変化あるならアイテムセーブ
		if(item_add){
			Save.data.SaveItemData();
		}
		//プレイヤー変化あるならプレイヤーセーブ
		if(player_add){
			Save.data.SavePlayerData();
		}
		Save.data.SaveSystemData();
		quest_add = false;
		monster_add = false;
		player_add = false;
		girl_add = false;
		item_add = false;
	}
	
	void soundLoop(){
		// Passes the current track index to Bgm on every frame.
		BGM.GetComponent<Bgm>().SoundStopCheck(sound_num);
	}
	
	void soundChange(int num){
		// Only stores the index; soundLoop applies it on the next Update.
		sound_num = num;
	}
}
