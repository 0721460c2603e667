/*
 * Holds the game's shared state on one Save instance, Save.data, and writes five categories of it
 * (player, monster, girls, quest and item) to files in persistentDataPath with BinaryFormatter.
 * Each category keeps two files ending in 0 and 1. A save flips that category's Ver field and
 * writes the other file, so the previous one remains, and SystemData.dat records which file is
 * current. LoadData reads SystemData first, then for each category tries the recorded file, then
 * the other one, then falls back to the Reset method. Every read goes through SaveDataBinder,
 * which limits the types a file may contain.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Only these three values persist from the player state; DefultPlayerData rebuilds the battle and
/// bonus fields.
/// </summary>
[System.Serializable]
class PlayerData
{
	public int money;
	public int battle_cloth;
	public int battle_player;
}
[System.Serializable]
class MonsterData
{
	int frag;
	public MonsterData(int input){
		frag = input;
	}
}

[System.Serializable]
class GirlsData
{
	int frag;
	public GirlsData(int input){
		frag = input;
	}
}

[System.Serializable]
class QuestData
{
	int frag;
	public QuestData(int input){
		frag = input;
	}
}

[System.Serializable]
class ItemData
{
	int frag;
	public ItemData(int input){
		frag = input;
	}
}

/// <summary>
/// The six Ver fields are each 0 or 1 and select a category file; sound_on and help_on are stored
/// alongside them.
/// </summary>
[System.Serializable]
class SystemData
{
	public int sound_on;
	public int help_on;
	
	public int PlayerDataVer;
	public int BattleDataVer;
	public int MonsterDataVer;
	public int GirlsDataVer;
	public int QuestDataVer;
	public int ItemDataVer;
}

//セーブデータで使う型だけを復元する
class SaveDataBinder : SerializationBinder
{
	/// <summary>
	/// ArrayList, object[] and int cover the category lists, whose backing array holds boxed ints.
	/// </summary>
	static readonly System.Type[] allowed = new System.Type[]{
		typeof(PlayerData), typeof(SystemData), typeof(ArrayList), typeof(object[]), typeof(int)
	};

	/// <summary>
	/// Matches on the full type name only and ignores assemblyName. Any type not in the list throws
	/// SerializationException, which ends the Deserialize call.
	/// </summary>
	public override System.Type BindToType(string assemblyName, string typeName){
		foreach (System.Type type in allowed) {
			if (type.FullName == typeName) return type;
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}


public class Save : MonoBehaviour {

	//セーブしないデータ
	public static Save data;

	/// <summary>
	/// map_data, zokusei_lv and help_data are filled at the end of LoadData and are not written by
	/// any save method here. LVData.SetData reads zokusei_lv at indices 0 to 7.
	/// </summary>
	public ArrayList map_data = new ArrayList ();
	public ArrayList zokusei_lv = new ArrayList ();
	public ArrayList help_data = new ArrayList ();

	public int money;
	public int battle_cloth;
	public int battle_player;

	//戦闘用のデータ
	public int battle_max;
	public int battle_now;

	public int battle_time_max;
	public int battle_time_now;

	public long battle_time_keep;

	public int battle_chara;//仲間の変動
	public int battle_lv;
	public int battle_exp;//戦闘時経験値

	public int battle_name;
	public int battle_story;//0:1ゲーム 1ストーリー 2おまけ
	public int battle_passive;//パッシブ番号
	public int battle_f_skill;//フレンドスキル番号
	
	public int battle_zoku;//仲間の属性
	public int battle_attack;
	public int battle_get;
	public int battle_luck;
	public int battle_speed;

	public int bornus_ATK;
	public int bornus_SPD;
	public int bornus_LUK;
	public int bornus_GET;
	public int bornus_zokusei;

	public int girl_start_num;
	public int enemy_end_num;

	public int map_target;

	public int enemy_lv;
	public int enemy_id;
	public int enemy_chara;//出る敵の番号
	public int enemy_girl_id;//相棒の番号

	public int enemy_HPmax;
	public int enemy_HPnow;

	public int enemy_money;
	public int enemy_moneyMax;

	public int enemy_speed;

	public int enemy_heart;
	public int enemy_zokusei;
	public int enemy_exp;//倒したときの経験値
	public int enemy_rare;

	/// <summary>
	/// Each category list is flat: record i starts at index i times wide, for num times wide ints
	/// in all. The Reset methods size the lists from these counts, so the counts must be set before
	/// LoadData.
	/// </summary>
	public ArrayList monster_data;
	public int monster_data_num;
	public int monster_data_wide;

	public ArrayList girls_data;
	public int girls_data_num;
	public int girls_data_wide;

	public ArrayList quest_data;
	public int quest_data_num;
	public int quest_data_wide;

	public int map_data_num;
	public int map_data_wide;

	public ArrayList item_data;
	public int item_data_num;
	public int item_data_wide;

	//ここからゲーム中の計算用変数
	//--------------------------------------------
	public int zokusei_num;
	public int evo_lv;
	public int heart_max;
	//--------------------------------------------

	//ここからセーブするデータ
	public int sound_on;
	public int help_on;

	/// <summary>
	/// Each Ver field is 0 or 1 and names the file that holds that category's latest save.
	/// </summary>
	public int PlayerDataVer = 0;
	public int BattleDataVer = 0;
	public int MonsterDataVer = 0;
	public int GirlsDataVer = 0;
	public int QuestDataVer = 0;
	public int ItemDataVer = 0;

	void Awake(){
		if(data == null) data = this;
	}

	//セーブデータを削除する
	public void ResetData(){
		// Removes both copies of every category plus the system file. Fields in memory keep their
		// values, so a following LoadData finds no files and falls back to every Reset method.
		FileDelete ("SystemData.dat");
		
		FileDelete ("PlayerData0.dat");
		FileDelete ("BattleData0.dat");
		FileDelete ("MonsterData0.dat");
		FileDelete ("GirlsData0.dat");
		FileDelete ("QuestData0.dat");
		FileDelete ("ItemData0.dat");
		
		FileDelete ("PlayerData1.dat");
		FileDelete ("BattleData1.dat");
		FileDelete ("MonsterData1.dat");
		FileDelete ("GirlsData1.dat");
		FileDelete ("QuestData1.dat");
		FileDelete ("ItemData1.dat");
	}

	/// <summary>
	/// Missing files are skipped, so calling ResetData with no saves present does nothing.
	/// </summary>
	void FileDelete(string name){
		if (File.Exists(FilePath(name))){
			File.Delete(FilePath(name));
		}
	}

	// Save, load and delete all find a file by its name inside persistentDataPath.
	string FilePath(string name){
		return Path.Combine(Application.persistentDataPath, name);
	}

	//セーブ　プレイヤー
	public void ResetPlayerData(){
		
		// Starts the player category over at version 0, so the first save writes PlayerData1.dat.
		PlayerDataVer = 0;

		money = 0;
		battle_cloth = 0;
		battle_player = 16;

		// LoadData also calls DefultPlayerData after reading a file, so these battle defaults
		// apply on every load, not just on a new game.
		DefultPlayerData ();

	}

	public void DefultPlayerData(){
		battle_max = 3;
		battle_now = 1;

		battle_time_max = 30;
		battle_time_now = 0;
		
		battle_chara = 0;
		battle_lv = 0;
		battle_exp = 0;

		battle_time_keep = Time.data.DateTime ();
		
		map_target = 0;

		battle_speed = 100;
		battle_attack = 200;
		battle_story = 0;
		battle_zoku = 0;
		
		battle_name = 0;
		battle_get = 5;
		battle_luck = 0;
		battle_passive = 0;

		bornus_ATK = 9;
		bornus_SPD = 8;
		bornus_LUK = 70;
		bornus_GET = 60;
		bornus_zokusei = 5;

		girl_start_num = 42;
		enemy_end_num = 31;
	}

	public void SavePlayerData(){
		
		// Flipping first sends the write to the file that is not current: from Ver 0 it writes
		// PlayerData1.dat, and PlayerData0.dat stays as the previous copy. SystemData still names
		// the old file until SaveSystemData runs, so LoadData would open the old one before then.
		PlayerDataVer = (PlayerDataVer + 1) % 2;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("PlayerData" + PlayerDataVer.ToString() + ".dat"));

		PlayerData data = new PlayerData();
		data.money = this.money;
		data.battle_cloth = this.battle_cloth;
		data.battle_player = this.battle_player;

		bf.Serialize(file,data);
		file.Close();
	}

	//セーブ　システム
	public void ResetSystemData(){
		// Only the two settings are reset. The Ver fields keep whatever they held, which on a
		// first load are their 0 initializers.
		sound_on = 1;
		help_on = 1;
	}

	/// <summary>
	/// Stores which of the two files is current for each category. LoadData reads this before any
	/// category file. It is written whole beside the old one, then moved over it, so a write cut
	/// short never leaves a broken system file.
	/// </summary>
	public void SaveSystemData(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("SystemData.tmp"));

		SystemData data = new SystemData();
		data.sound_on = this.sound_on;
		data.help_on = this.help_on;
		
		data.PlayerDataVer = this.PlayerDataVer;
		data.BattleDataVer = this.BattleDataVer;
		data.MonsterDataVer = this.MonsterDataVer;
		data.GirlsDataVer = this.GirlsDataVer;
		data.QuestDataVer = this.QuestDataVer;
		data.ItemDataVer = this.ItemDataVer;

		bf.Serialize(file,data);
		file.Close();
		File.Move(FilePath("SystemData.tmp"), FilePath("SystemData.dat"), true);
	}

	//セーブ　図鑑
	public void ResetMonsterData(){
		
		MonsterDataVer = 0;
		
		monster_data = new ArrayList ();
		for(int i = 0;i < monster_data_num * monster_data_wide; i++ ){
			monster_data.Add (0);
		}
		
		// Only record 0 starts with its first slot at 1; every other entry stays 0.
		monster_data [0 * monster_data_wide] = 1;

	}

	public void SaveMonsterData(){
		
		// Uses the same two-file rotation as SavePlayerData. The list is written as it stands, so
		// its length on load is whatever was saved, not num times wide.
		MonsterDataVer = (MonsterDataVer + 1) % 2;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("MonsterData" + MonsterDataVer.ToString() + ".dat"));

		bf.Serialize(file,monster_data);
		file.Close();
	}

	//セーブ　女の子
	public void ResetGirlsData(){
		
		GirlsDataVer = 0;

		girls_data = new ArrayList ();
		for(int i = 0;i < girls_data_num * girls_data_wide; i++ ){
			girls_data.Add (0);
		}

		//何日前か
		for(int i = 0;i < girls_data_num;i++){
			// Slot 1 of each record gets Time.data.DayTime() minus 1; with a width of 4, record 2
			// writes index 9.
			girls_data [(girls_data_wide * i) + 1] = Time.data.DayTime () - 1;
		}
		
	}
	
	public void SaveGirlsData(){

		GirlsDataVer = (GirlsDataVer + 1) % 2;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("GirlsData" + GirlsDataVer.ToString() + ".dat"));

		bf.Serialize(file,girls_data);
		file.Close();
	}

	//セーブ　クエスト
	public void ResetQuestData(){
		
		QuestDataVer = 0;

		quest_data = new ArrayList ();
		for(int i = 0;i < quest_data_num * quest_data_wide; i++ ){
			quest_data.Add (0);
		}

		// Slot 1 of every record is set to 0 again after the fill, and record 0's first slot
		// becomes 1, as in ResetMonsterData.
		for (int i = 0; i < quest_data_num; i++) {
			quest_data [i * quest_data_wide + 1] = 0;
		}
		
		quest_data [0 * quest_data_wide] = 1;
		
	}
	
	public void SaveQuestData(){

		QuestDataVer = (QuestDataVer + 1) % 2;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("QuestData" + QuestDataVer.ToString() + ".dat"));

		bf.Serialize(file,quest_data);
		file.Close();
	}

	//セーブ　アイテム
	public void ResetItemData(){
		
		ItemDataVer = 0;

		// Unlike the other lists, no slot is preset, so every item entry starts at 0.
		item_data = new ArrayList ();
		for(int i = 0;i < item_data_num * item_data_wide; i++ ){
			item_data.Add (0);
		}
		
	}
	
	public void SaveItemData(){

		ItemDataVer = (ItemDataVer + 1) % 2;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file  = File.Create(FilePath("ItemData" + ItemDataVer.ToString() + ".dat"));

		bf.Serialize(file,item_data);
		file.Close();
	}
	
	/// <summary>
	/// SystemData must be read first, because it sets the Ver fields that choose each category
	/// file. zokusei_num and the num and wide counts must also be set beforehand.
	/// </summary>
	public void LoadData(){
		
		//データがあるかどうか、バージョンは何か、データを取得する
		
		//システムのロード---------
		if (File.Exists(FilePath("SystemData.dat"))){
			
			BinaryFormatter bf = new BinaryFormatter();
			// Every read attaches a fresh SaveDataBinder before Deserialize, so the cast that
			// follows only sees the listed types.
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open(FilePath("SystemData.dat"), FileMode.Open);

			SystemData data = (SystemData)bf.Deserialize(file);
			file.Close();
			
			sound_on = data.sound_on;
			help_on = data.help_on;

			PlayerDataVer = data.PlayerDataVer;
			BattleDataVer = data.BattleDataVer;
			MonsterDataVer = data.MonsterDataVer;
			GirlsDataVer = data.GirlsDataVer;
			QuestDataVer = data.QuestDataVer;
			ItemDataVer = data.ItemDataVer;
			
			
		}else
		{//データがない場合
			// With no system file, the Ver fields keep their current values, 0 on a first run, so
			// the category loads below try file 0 first.
			ResetSystemData ();
		}
		//--
		//プレイヤーのロード---------
		if (File.Exists (FilePath("PlayerData" + PlayerDataVer.ToString() + ".dat"))) {

			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("PlayerData" + PlayerDataVer.ToString() + ".dat"), FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();
			
			money = data.money;
			battle_cloth = data.battle_cloth;
			battle_player = data.battle_player;

			// DefultPlayerData runs after the copy and touches none of the three loaded values, so
			// only the battle state is reset.
			DefultPlayerData();
		}
		//別のバージョンでもいいからとにかく何かあったら
		else if(File.Exists (FilePath("PlayerData" + ((PlayerDataVer + 1) % 2).ToString() + ".dat"))){
			
			// The fallback flips the Ver field to the file actually read. If SystemData named 1
			// but only PlayerData0.dat exists, Ver becomes 0 and the next save writes file 1.
			PlayerDataVer = (PlayerDataVer + 1) % 2;
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("PlayerData" + PlayerDataVer.ToString() + ".dat"), FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();
			
			money = data.money;
			battle_cloth = data.battle_cloth;
			battle_player = data.battle_player;

			DefultPlayerData();
		}
		else{
			ResetPlayerData();
		}

		//図鑑のロード---------
		if (File.Exists (FilePath("MonsterData" + MonsterDataVer.ToString() + ".dat"))) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("MonsterData" + MonsterDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			monster_data = data;
			
		}
		//別のバージョンでもいいからとにかく何かあったら
		else if(File.Exists (FilePath("MonsterData" + ((MonsterDataVer + 1) % 2).ToString() + ".dat"))){
			
			MonsterDataVer = (MonsterDataVer + 1) % 2;
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("MonsterData" + MonsterDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			monster_data = data;
		}
		else{
			ResetMonsterData();
		}

		//図鑑のロード------終わり

		//女の子のロード---------
		if (File.Exists (FilePath("GirlsData" + GirlsDataVer.ToString() + ".dat"))) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("GirlsData" + GirlsDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			girls_data = data;
			
		}
		//別のバージョンでもいいからとにかく何かあったら
		else if(File.Exists (FilePath("GirlsData" + ((GirlsDataVer + 1) % 2).ToString() + ".dat"))){
			
			GirlsDataVer = (GirlsDataVer + 1) % 2;

			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("GirlsData" + GirlsDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			girls_data = data;
		}
		else{
			ResetGirlsData ();
		}
		
		//女の子のロード------終わり
		//-------------------
		//クエストのロード---------
		if (File.Exists (FilePath("QuestData" + QuestDataVer.ToString() + ".dat"))) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("QuestData" + QuestDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			quest_data = data;
			
		}
		//別のバージョンでもいいからとにかく何かあったら
		else if(File.Exists (FilePath("QuestData" + ((QuestDataVer + 1) % 2).ToString() + ".dat"))){
			
			QuestDataVer = (QuestDataVer + 1) % 2;
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("QuestData" + QuestDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			quest_data = data;
		}
		else{
			ResetQuestData ();
		}
		
		//クエストのロード------終わり

		//アイテムのロード---------
		if (File.Exists (FilePath("ItemData" + ItemDataVer.ToString() + ".dat"))) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("ItemData" + ItemDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			item_data = data;
			
		}
		//別のバージョンでもいいからとにかく何かあったら
		else if(File.Exists (FilePath("ItemData" + ((ItemDataVer + 1) % 2).ToString() + ".dat"))){
			
			ItemDataVer = (ItemDataVer + 1) % 2;
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (FilePath("ItemData" + ItemDataVer.ToString() + ".dat"), FileMode.Open);
			ArrayList data = (ArrayList)bf.Deserialize(file);
			file.Close();
			
			item_data = data;
		}
		else{
			ResetItemData();
		}

		//アイテムのロード------終わり

		//------

		//属性レベルの設定
		for(int i = 0;i < zokusei_num;i++){
			// zokusei_lv gets zokusei_num entries of 5, appended after whatever the list already
			// holds.
			zokusei_lv.Add (5);
		}

		//マップの生成
		for(int i = 0; i < map_data_num * map_data_wide; i++){
			// map_data gets num times wide zeros, and help_data gets one 0 per quest record;
			// neither is read from a file.
			map_data.Add(0);
		}

		//ヘルプ確認画面表示の有無
		for(int i = 0;i < quest_data_num; i++){
			help_data.Add (0);
		}
	}
}
