/*
 * Runs the battle and touch scenes, and Make must come first: it builds the player and enemy
 * characters and fixed pools of coin, heart and ball pickups. Each frame, Walk scrolls the ground
 * and eases the gap between the two characters. Scroll moves the shared battle_length toward or
 * away from contact and handles hits, and the *Anime methods fly pickups to their targets,
 * crediting Save.data on arrival. Events reach callers through flags that CheckDamege, CheckDead
 * and CheckNextEnemy clear on read, and BattleStart or NextEnemy reset the distances for each
 * fight.
 */
using UnityEngine;//ゲームの本体
using System.Collections;

public class Field : MonoBehaviour {

	public GameObject UI;
	public GameObject CharaPfab;
	public GameObject PlayerPos;
	public GameObject PlayerBreak;
	public GameObject EnemyPos;
	public GameObject Base;
	public GameObject Field1;
	public GameObject Field2;
	public GameObject Field3;
	public GameObject Field4;
	public GameObject Field5;
	public GameObject Field6;
	public GameObject Field7;
	public GameObject Field8;
	public GameObject Field9;
	public GameObject Field1_Side;
	public GameObject Field2_Side;
	public GameObject Field3_Side;
	public GameObject Field4_Side;
	public GameObject Field5_Side;
	public GameObject Field6_Side;
	public GameObject Field7_Side;
	public GameObject Field8_Side;
	public GameObject Field9_Side;
	public GameObject Field_back;
	public GameObject CoinPfab;
	public GameObject CoinTarget;
	public GameObject CoinTarget2;
	public GameObject HeartPfab;
	public GameObject HeartTarget;
	public GameObject BallTarget;
	public GameObject GetBallPfab;
	public GameObject Fukidashi;
	private GameObject PlayerObj;
	private GameObject EnemyObj;
	private GameObject Obj;
	private GameObject Obj2;
	/// <summary>
	/// Tiles are stored in pairs, top at j*2 and side at j*2+1. The Field8 pair is added twice,
	/// which gives 10 pairs.
	/// </summary>
	private ArrayList FieldObj=new ArrayList();
	private float scroll_speed=0.4f;
	private float scroll;
	/// <summary>
	/// This gap is added to the enemy's z in BattlePosAnime, and Walk eases it toward
	/// battle_length/100.
	/// </summary>
	private float player_length=30.0f;
	private float player_longs;
	/// <summary>
	/// A flat pool with four slots per coin: object, flight direction, amount and wait frames.
	/// HeartObj and GetBallObj use the same layout, and the *_id fields wrap, so a new pickup
	/// reuses the oldest slot.
	/// </summary>
	private ArrayList CoinObj=new ArrayList();
	private int coin_id;
	private float speed=1.3f;
	private ArrayList HeartObj=new ArrayList();
	private int heart_id;
	private float heart_speed=0.8f;
	private ArrayList GetBallObj=new ArrayList();
	private int getball_id;
	//バトル
	private float player_speed;
	private float enemy_speed;
	/// <summary>
	/// Chase distance, set to 2100 at the start of each fight, lowered as the player gains and
	/// raised back on a hit.
	/// </summary>
	private float battle_length=2100.0f;
	/// <summary>
	/// Distance gained since the last hit; a hit hands part of it back to battle_length.
	/// </summary>
	private float add_length;
	private bool hit_p_e;
	private bool damage_on;
	private float dush_rate=200;
	private int impact_counter;
	private int break_anime;
	private float break_scale=2.5f;
	private bool dead_frag;
	private bool next_frag;
	private int enemy_mob;
	private bool mob_on;



	public void Make () {
	FieldObj.Add(Field1);
	FieldObj.Add(Field1_Side);
	FieldObj.Add(Field2);
	FieldObj.Add(Field2_Side);
	FieldObj.Add(Field3);
	FieldObj.Add(Field3_Side);
	FieldObj.Add(Field4);
	FieldObj.Add(Field4_Side);
	FieldObj.Add(Field5);
	FieldObj.Add(Field5_Side);
	FieldObj.Add(Field6);
	FieldObj.Add(Field6_Side);
	FieldObj.Add(Field7);
	FieldObj.Add(Field7_Side);
	FieldObj.Add(Field8);
	FieldObj.Add(Field8_Side);
	FieldObj.Add(Field8);
	FieldObj.Add(Field8_Side);
	FieldObj.Add(Field9);
	FieldObj.Add(Field9_Side);
	PlayerObj=Instantiate (CharaPfab);
	PlayerObj.transform.parent=PlayerPos.transform;
	PlayerObj.transform.localPosition=new Vector3(-1.3f,-0.9f,-4.1f);
	PlayerObj.transform.localEulerAngles=new Vector3(0,11,0);
	PlayerObj.GetComponent<CharaMecanim>().Make();
	PlayerObj.GetComponent<CharaMecanim>().View(Save.data.battle_player,false);
	EnemyObj=Instantiate (CharaPfab);
	EnemyObj.transform.parent=EnemyPos.transform;
	EnemyObj.transform.localPosition=new Vector3(0,0,-1f);
	EnemyObj.transform.localEulerAngles=new Vector3(0,0,0);
	EnemyObj.GetComponent<CharaMecanim>().Make();
	EnemyObj.GetComponent<CharaMecanim>().View(-1,false);
	// Every pair starts with map 0 on top and 1 on the side until SetFieldColcor picks maps per
	// quest.
	for(int j=0;j<FieldObj.Count/2;j++){
	Obj=(GameObject)FieldObj[j*2];
	Obj.GetComponent<Tex>().Map(0);
	Obj=(GameObject)FieldObj[j*2+1];
	Obj.GetComponent<Tex>().Map(1);
	}
	//コイン
	for(int j=0;j<20;j++){
	Obj=Instantiate (CoinPfab);
	Obj.transform.parent=this.transform;
	Obj.GetComponent<Renderer>().enabled=false;
	CoinObj.Add (Obj);
	CoinObj.Add(new Vector3(0,0,0));
	CoinObj.Add(0);
	CoinObj.Add(0);//待ち時間
	}
	//ハート
	for(int j=0;j<5;j++){
	Obj=Instantiate (HeartPfab);
	Obj.GetComponent<Renderer>().enabled=false;
	Obj.transform.localEulerAngles=new Vector3(0,70,0);
	HeartObj.Add(Obj);
	HeartObj.Add(new Vector3(0,0,0));
	HeartObj.Add(0);
	HeartObj.Add(0);//待ち時間
	}
	//辞典
	for(int j=0;j<1;j++){
	Obj=Instantiate (GetBallPfab);
	Obj.GetComponent<Renderer>().enabled=false;
	Obj.transform.localEulerAngles=new Vector3(0,70,0);
	GetBallObj.Add(Obj);
	GetBallObj.Add(new Vector3(0,0,0));
	GetBallObj.Add(0);
	GetBallObj.Add(0);//待ち時間
	}
	}
	public void SetFieldColcor(){
	for(int j=0;j<FieldObj.Count/2;j++){
	// Two entries per quest, top then side, so GetQuestData(1) must be 0 to 7. Quest 1, for
	// example, reads entries 2 and 3, which are 5 and 1.
	int[]field_map={
	0,0,5,1,3,2,0,3,4,4,5,5,6,4,7,7
	};
	Obj=(GameObject)FieldObj[j*2];
	Obj.GetComponent<Tex>().Map(field_map[UI.GetComponent<UI>().GetQuestData(1)*2]);
	Obj=(GameObject)FieldObj[j*2+1];
	Obj.GetComponent<Tex>().Map(field_map[UI.GetComponent<UI>().GetQuestData(1)*2+1]);
	}
	}
	public void Walk(bool frag,bool stop) {
	if(stop){
	PlayerObj.GetComponent<CharaMecanim>().WalkSpeed(0);
	EnemyObj.GetComponent<CharaMecanim>().WalkSpeed(0);
	}else{
	if(frag){
	// Turns speed into a rate around 1; for example, player_speed 200 gives 1.2.
	float walk_speed_p=player_speed/1000+1;
	float walk_speed_e=enemy_speed/1000+1;
	float turn_speed=battle_length/100;
	scroll-=(Save.data.battle_speed!=10?1.6f:1.2f)*scroll_speed*walk_speed_p;
	player_longs+=walk_speed_p;
	// Moves a 31st of the way toward battle_length/100 each frame. From 30 with battle_length
	// 2100: (21+900)/31 ≈ 29.71.
	player_length=(turn_speed+player_length*30)/31;
	// Wraps scroll so it stays above -17, looping the base over 20 units.
	if(scroll<=-17){scroll+=20;}
	Base.transform.localPosition=new Vector3(0,30,scroll-5);
	PlayerObj.GetComponent<CharaMecanim>().AnimeState();
	EnemyObj.GetComponent<CharaMecanim>().AnimeState();
	// Above 1.5 the rate counts only a tenth, so rate 2 plays at 1.7 before the 2.0 or 1.5 factor
	// is applied.
	PlayerObj.GetComponent<CharaMecanim>().WalkSpeed((Save.data.battle_speed!=10?2.0f:1.5f)*(walk_speed_p>1.5?1.5f+walk_speed_p/10:walk_speed_p));
	EnemyObj.GetComponent<CharaMecanim>().WalkSpeed(walk_speed_e>1.5?1.5f+walk_speed_e/10:walk_speed_e);
	this.Fukidashi.GetComponent<Fukidashi>().Anime();
	}
	}
	}
	public float PlayerHitEnemy(){
	return (PlayerPos.transform.position-EnemyPos.transform.position).z;
	}
	public void GetCoin(int get_coin,int wait) {
	// Pays at most what the enemy still holds: 50 wanted with 30 left pays 30, and nothing spawns
	// at 0. The money leaves enemy_money now but reaches Save.data.money only when the coin
	// arrives.
	int money=Save.data.enemy_money<=get_coin?Save.data.enemy_money:get_coin;
	if(money>0){
	Obj=(GameObject)CoinObj[coin_id*4];
	Obj.GetComponent<Renderer>().enabled=true;
	Obj.transform.position=EnemyPos.transform.position+new Vector3(0,8f,3f);
	// The launch angle fans out by slot plus a random 0 to 4. Slot 3 gives (15+10+5+r)·π/50, about
	// 108° to 122°; over all slots the angles span about 18° to 194°.
	float a=(coin_id%8*5+coin_id%2*10+5+Random.Range(0,5))*Mathf.PI/50;
	CoinObj[coin_id*4+1]=new Vector3(Mathf.Cos(a),Mathf.Sin(a),-0.5f);
	CoinObj[coin_id*4+2]=money;
	CoinObj[coin_id*4+3]=wait;
	coin_id=(coin_id+1)%(CoinObj.Count/4);
	Save.data.enemy_money-=money;
	}
	}
	public void CoinAnime(string mode) {
	Vector3 target=new Vector3(0,0,0);
	Vector3 scale=new Vector3(0,0,0);
	// Any other mode leaves the target at the origin. The vector named scale is applied as Euler
	// angles, not size.
	if(mode=="battle"){
	target=CoinTarget.transform.position;
	scale=new Vector3(0,90,0);
	}
	if(mode=="touch"){
	target=CoinTarget2.transform.position;
	scale=new Vector3(0,0,0);
	}
	for(int j=0;j<CoinObj.Count/4;j++){
	Obj=(GameObject)CoinObj[j*4];
	if(Obj.GetComponent<Renderer>().enabled){
	if((int)CoinObj[j*4+3]>0){
	CoinObj[j*4+3]=(int)CoinObj[j*4+3]-1;
	}else{
	Vector3 a,b;
	Vector3 c=Obj.transform.position-target;
	// Within 2 units the coin hides and pays out. Otherwise it steps 1.3 along its direction and
	// turns that direction one part in six toward the target, so its path curves in.
	if(c.magnitude<2){
	Obj.GetComponent<Renderer>().enabled=false;
	Save.data.money+=(int)CoinObj[j*4+2];
	}else{
	a=(Vector3)CoinObj[j*4+1];
	b=(target-Obj.transform.position)/(Obj.transform.position-target).magnitude;
	Obj.transform.eulerAngles=scale;
	Obj.transform.position+=a.normalized*speed;
	a=(a*5+b)/6;
	CoinObj[j*4+1]=a;
	}
	}
	}
	}
	}
	public void CoinReset() {
	for(int j=0;j<CoinObj.Count/4;j++){
	Obj=(GameObject)CoinObj[j*4];
	Obj.GetComponent<Renderer>().enabled=false;
	}
	}
	public void GetHeart(int heart_num,int wait) {
	if(heart_num>0){
	Obj=(GameObject)HeartObj[heart_id*4];
	Obj.GetComponent<Renderer>().enabled=true;
	Obj.transform.position=EnemyPos.transform.position+new Vector3(0,5,0);
	float a=(heart_id%8*5+heart_id%2*10+5+Random.Range(0,5))*Mathf.PI/50;
	HeartObj[heart_id*4+1]=new Vector3(Mathf.Cos(a),Mathf.Sin(a),-0.5f);
	HeartObj[heart_id*4+2]=heart_num;
	HeartObj[heart_id*4+3]=wait;
	heart_id=(heart_id+1)%(HeartObj.Count/4);
	}
	}
	public void HeartAnime() {
	for(int j=0;j<HeartObj.Count/4;j++){
	Obj=(GameObject)HeartObj[j*4];
	if(Obj.GetComponent<Renderer>().enabled){
	// While the wait is above 10 it counts down and sets the size to wait/20: from 30 the size
	// goes from 1.45 down to 0.5, and only then does the heart fly.
	if((int)HeartObj[j*4+3]>10){
	HeartObj[j*4+3]=(int)HeartObj[j*4+3]-1;
	Obj.transform.localScale=new Vector3(1.0f,1.0f,1.0f)*((int)HeartObj[j*4+3]/20f);
	}else{
	Vector3 a,b;
	Vector3 c=Obj.transform.position-HeartTarget.transform.position;
	if(c.magnitude<2){
	Obj.GetComponent<Renderer>().enabled=false;
	// Adds the heart's count unless enemy_heart is exactly heart_max; the sound plays either way.
	if(Save.data.enemy_heart!=Save.data.heart_max){
	Save.data.enemy_heart+=(int)HeartObj[j*4+2];
	}
	SE.sedata.GetComponent<SE>().Play(8);
	}else{
	a=(Vector3)HeartObj[j*4+1];
	b=(HeartTarget.transform.position-Obj.transform.position)/(Obj.transform.position-HeartTarget.transform.position).magnitude;
	Obj.transform.position+=a.normalized*heart_speed;
	// Size pulses between 5/6 and 7/6 with the distance left, and the turn toward the target is
	// one part in eleven, a wider curve than for coins.
	Obj.transform.localScale=new Vector3(1.0f,1.0f,1.0f)*(1+(Mathf.Sin((Obj.transform.position-HeartTarget.transform.position).magnitude)/6));
	a=(a*10+b)/11;
	HeartObj[j*4+1]=a;
	}
	}
	}
	}
	}
	public void HeartReset() {
	for(int j=0;j<HeartObj.Count/4;j++){
	Obj=(GameObject)HeartObj[j*4];
	Obj.GetComponent<Renderer>().enabled=false;
	}
	}
	public void GetBall(int getball_num,int wait) {
	if(getball_num>0){
	Obj=(GameObject)GetBallObj[getball_id*4];
	Obj.GetComponent<Renderer>().enabled=true;
	Obj.transform.position=EnemyPos.transform.position+new Vector3(0,5,0);
	// There is no random term here; slot 0, the only one, launches at 45·π/50, which is 162°.
	float a=(getball_id%8*5+getball_id%2*10+45)*Mathf.PI/50;
	GetBallObj[getball_id*4+1]=new Vector3(Mathf.Cos(a),Mathf.Sin(a),-0.5f);
	// Stores the enemy id at launch, so the flag set on arrival belongs to the enemy that dropped
	// the ball.
	GetBallObj[getball_id*4+2]=Save.data.enemy_id;
	GetBallObj[getball_id*4+3]=wait;
	getball_id=(getball_id+1)%(GetBallObj.Count/4);
	}
	}
	public void GetBallAnime() {
	for(int j=0;j<GetBallObj.Count/4;j++){
	Obj=(GameObject)GetBallObj[j*4];
	if(Obj.GetComponent<Renderer>().enabled){
	if((int)GetBallObj[j*4+3]>10){
	GetBallObj[j*4+3]=(int)GetBallObj[j*4+3]-1;
	}else{
	Vector3 a,b;
	Vector3 c=Obj.transform.position-BallTarget.transform.position;
	if(c.magnitude<2){
	Obj.GetComponent<Renderer>().enabled=false;
	// Entries are monster_data_wide apart. Only an entry still at 0 is set to 1, slides the UI and
	// plays the sound. ForceSlide gets the current enemy_id, not the stored one.
	if((int)Save.data.monster_data[Save.data.monster_data_wide*(int)GetBallObj[j*4+2]]==0){
	Save.data.monster_data[Save.data.monster_data_wide*(int)GetBallObj[j*4+2]]=1;
	UI.GetComponent<UI>().ForceSlide(Save.data.enemy_id);
	SE.sedata.GetComponent<SE>().Play(7);
	}
	}else{
	a=(Vector3)GetBallObj[j*4+1];
	b=(BallTarget.transform.position-Obj.transform.position)/(Obj.transform.position-BallTarget.transform.position).magnitude;
	Obj.transform.position+=a.normalized*heart_speed;
	// Size is (40+distance)/60: 1 at 20 units, about 0.7 on arrival.
	Obj.transform.localScale=new Vector3(1.0f,1.0f,1.0f)*((40+(Obj.transform.position-BallTarget.transform.position).magnitude)/60);
	a=(a*10+b)/11;
	GetBallObj[j*4+1]=a;
	}
	}
	}
	}
	}
	public void GetBallReset() {
	for(int j=0;j<GetBallObj.Count/4;j++){
	Obj=(GameObject)GetBallObj[j*4];
	Obj.GetComponent<Renderer>().enabled=false;
	}
	}
	//バトル
	public void Scroll(bool check_btn,bool stop) {
	if(!stop){
	// For example, bornus_SPD 200 gives (1000+100)·0.1 = 110.
	float dush_def=(1000+Save.data.bornus_SPD/2f)*0.1f;
	BattlePosAnime();
	BreakAnime();
	if(impact_counter>=0){impact_counter--;}
	if(check_btn){
	player_speed=dush_def+dush_rate;
	UI.GetComponent<UI>().ImpactCamera(1.5f);
	}
	// Once the enemy is dead the distance drops at a fixed pace. Before that it drops by
	// battle_speed·(50·player/enemy speed)/100: values 10, 110 and 100 give 5.5 per frame, or
	// battle_speed/100 when enemy_speed is 0.
	if(UI.GetComponent<UI>().CheckEnemyDead()){
	battle_length-=30+Save.data.battle_speed*dush_def/100;
	add_length+=30+Save.data.battle_speed*dush_def/100;
	}else{
	battle_length-=Save.data.battle_speed*(enemy_speed!=0?50*player_speed/enemy_speed:1)/100;
	add_length+=Save.data.battle_speed*(enemy_speed!=0?50*player_speed/enemy_speed:1)/100;
	}
	// Decays 3% a frame toward battle_speed·dush_def/10, snapping to it within 0.1; values 10 and
	// 110 give a floor of 110.
	if(player_speed>Save.data.battle_speed*dush_def/10+0.1f){
	player_speed*=0.97f;
	}else{
	player_speed=Save.data.battle_speed*dush_def/10;
	}
	if(!UI.GetComponent<UI>().CheckBattleRunaway()){
	// Eases 10% a frame back to the saved enemy speed, but is held at 500 while CheckBattleRunaway
	// is true.
	if(enemy_speed>Save.data.enemy_speed+0.1f){
	enemy_speed*=0.9f;
	}else{
	enemy_speed=Save.data.enemy_speed;
	}
	}else{
	enemy_speed=500;
	}
	if(!UI.GetComponent<UI>().CheckEnemyDead()){
	// Being at -2 or below arms hit_p_e, so entering the zone above -2 scores one hit. Above -1 it
	// re-arms every frame and hits each time.
	if(PlayerHitEnemy()>-2){
	if(PlayerHitEnemy()>-1){
	hit_p_e=true;
	}
	if(hit_p_e){
	Break();
	hit_p_e=false;
	// Knockback is twice the enemy speed plus dush_rate, unless dush_def+100 is larger; for
	// example, enemy speed 100 gives 400.
	enemy_speed=Save.data.enemy_speed*2+dush_rate>dush_def?Save.data.enemy_speed*2+dush_rate:dush_def+100;
	// Hands back 60% of add_length 30% of the time and 80% otherwise, floored: 500 returns 300 or
	// 400.
	int a=Mathf.FloorToInt(add_length*(6+((Random.Range(0,100)<30)?0:2))/10);
	battle_length+=a;
	add_length-=a;
	damage_on=true;
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("walk");
	EnemyObj.GetComponent<CharaMecanim>().Anime("damage");
	EnemyObj.GetComponent<CharaMecanim>().AnimeState();
	if(!mob_on){
	this.Fukidashi.GetComponent<Fukidashi>().Action();
	}
	}
	}else{
	hit_p_e=true;
	}
	}else{
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("walk");
	EnemyObj.GetComponent<CharaMecanim>().Anime("end");
	// z is -20+player_length, so this needs player_length below -20, which means battle_length has
	// fallen past about -2000.
	if(EnemyPos.transform.localPosition.z<-40){
	next_frag=true;
	}
	}
	}
	}
	public void Break() {
	float rate=UI.GetComponent<UI>().BornusZokuseiRate();
	PlayerBreak.GetComponent<Renderer>().enabled=true;
	// A rate of 1 or more picks the larger effect and sound 1; below that, the smaller effect and
	// sound 2.
	if(rate>=1){
	PlayerBreak.GetComponent<Tex>().breakview(0);
	break_scale=2.0f;
	SE.sedata.GetComponent<SE>().Play(1);
	}else{
	PlayerBreak.GetComponent<Tex>().breakview(1);
	break_scale=1.2f;
	SE.sedata.GetComponent<SE>().Play(2);
	}
	break_anime=50;
	PlayerBreak.transform.localScale=new Vector3(break_scale*break_anime/100,break_scale*break_anime/100,break_scale*break_anime/100);
	}
	public void BreakAnime() {
	if(PlayerBreak.GetComponent<Renderer>().enabled){
	// Scales from 0.5 to 1.0 times break_scale over six calls, then hides on the next call.
	if(break_anime<110){
	PlayerBreak.transform.localScale=new Vector3(break_scale*break_anime/100,break_scale*break_anime/100,break_scale*break_anime/100);
	break_anime+=10;
	}else{
	PlayerBreak.GetComponent<Renderer>().enabled=false;
	}
	}
	}
	public bool CheckImpact(){
	return impact_counter>0;
	}
	public void CharaAnimeReset() {
	EnemyObj.GetComponent<CharaMecanim>().AnimeResetAll();
	EnemyObj.GetComponent<CharaMecanim>().View(-1,false);
	}
	/// <summary>
	/// Read-and-clear, so it reports each hit once.
	/// </summary>
	public bool CheckDamege(){
	bool out1=damage_on;
	damage_on=false;
	return out1;
	}
	public bool CheckDead(){
	// True only on the first call after the enemy dies; NextEnemy clears dead_frag for the next
	// enemy.
	bool out1=(!dead_frag)&&(UI.GetComponent<UI>().CheckEnemyDead());
	dead_frag=UI.GetComponent<UI>().CheckEnemyDead();
	return out1;
	}
	public bool CheckNextEnemy(){
	bool out1=next_frag;
	next_frag=false;
	return out1;
	}
	public void NextEnemy() {
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("end");
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("damage");
	EnemyObj.GetComponent<CharaMecanim>().Anime("stand");
	// This advances for the first enemy too, since StartEnemy calls this method.
	Save.data.battle_now++;
	dead_frag=false;
	UI.GetComponent<UI>().SetEnemyPReset(1);
	player_length=30;
	battle_length=2100;
	add_length=0;
	// The last battle shows the girl when one is set and view 11 otherwise. Earlier battles cycle
	// views 19 to 23, and enemy_mob advances only outside the girl case.
	if(Save.data.battle_now==Save.data.battle_max&&Save.data.enemy_girl_id!=-1){
	EnemyObj.GetComponent<CharaMecanim>().View(Save.data.enemy_girl_id,Save.data.enemy_heart==0);
	mob_on=false;
	}else{
	if(Save.data.battle_now==Save.data.battle_max){
	EnemyObj.GetComponent<CharaMecanim>().View(11,false);
	mob_on=false;
	}else{
	EnemyObj.GetComponent<CharaMecanim>().View(19+enemy_mob%5,false);
	mob_on=true;
	}
	enemy_mob++;
	}
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("end");
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("stand");
	EnemyObj.GetComponent<CharaMecanim>().Anime("walk");
	}
	public void StartEnemy() {
	NextEnemy();
	}
	public void BattleStart() {
	PlayerObj.GetComponent<CharaMecanim>().View(Save.data.battle_player,false);
	PlayerObj.GetComponent<CharaMecanim>().SetBody(Save.data.battle_cloth);
	PlayerObj.GetComponent<CharaMecanim>().AnimeReset("stand");
	PlayerObj.GetComponent<CharaMecanim>().Anime("walk2");
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("stand");
	EnemyObj.GetComponent<CharaMecanim>().Anime("walk");
	player_length=30;
	battle_length=2100;
	add_length=0;
	player_speed=0;
	// Requires GetQuestData(1) to be 0 to 7, because SetFieldColcor indexes by it.
	SetFieldColcor();
	}
	public void BossLost() {
	battle_length=3000;
	enemy_speed=50;
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("damage");
	EnemyObj.GetComponent<CharaMecanim>().Anime("walk");
	this.Fukidashi.GetComponent<Fukidashi>().View(false);
	}
	public void BattleEnd() {
	CharaAnimeReset();
	CoinReset();
	HeartReset();
	}
	
	public void BattlePos(float posx){
	}
	public void BattlePosAnime(){
	PlayerPos.transform.localPosition=new Vector3(0,30,-20);
	PlayerObj.transform.localEulerAngles=new Vector3(350,0,0);
	// For example, player_length 30 puts the enemy at z 10, 30 units ahead of the player.
	EnemyPos.transform.localPosition=new Vector3(0,30,-20+player_length);
	}
	
	public void EnemyView(int input_chara_id){
	EnemyObj.GetComponent<CharaMecanim>().View(input_chara_id,Save.data.enemy_heart==0);
	}
	public void SetEnemyPos(string mode) {
	if(mode=="battle"){
	}
	if(mode=="touch"){
	EnemyPos.transform.localPosition=new Vector3(0.69f,129,-0.12f);
	}
	}
	public void PlayerView(int input_chara_id){
	PlayerObj.GetComponent<CharaMecanim>().View(input_chara_id,false);
	PlayerObj.GetComponent<CharaMecanim>().SetBody(Save.data.battle_cloth);
	}
	public void PlayerForceView(int input_chara_id,int cloth){
	PlayerObj.GetComponent<CharaMecanim>().AnimeReset("stand");
	PlayerObj.GetComponent<CharaMecanim>().Anime("walk2");
	PlayerObj.GetComponent<CharaMecanim>().View(input_chara_id,false);
	PlayerObj.GetComponent<CharaMecanim>().SetBody(cloth);
	}
	public void StartTouch() {
	EnemyObj.GetComponent<CharaMecanim>().View(Save.data.enemy_girl_id,false);
	EnemyObj.GetComponent<CharaMecanim>().AnimeReset("stand");
	}
	float touchRot;
	float turnWait;
	public void EndTouch() {
	CharaAnimeReset();
	Base.transform.localEulerAngles=new Vector3(0,0,0);
	EnemyPos.transform.localEulerAngles=new Vector3(0,30,0);
	}
	public void TouchTurn(bool frag,float turn_speed) {
	if(frag){
	// At speed 2 starting from 180, touchRot turns for about 90 calls. The method then waits until
	// turnWait drops below -300 and restarts at 180.
	turnWait-=turn_speed;
	if(turnWait>=0){
	touchRot=(touchRot+360-turn_speed)%360;
	}else if(turnWait<-300){
	turnWait=180;
	}
	EnemyPos.transform.localEulerAngles=new Vector3(0,140,0);
	EnemyObj.GetComponent<CharaMecanim>().AnimeState();
	}
	}
	public void TouchAction() {
	EnemyObj.GetComponent<CharaMecanim>().Anime("jump");
	}
}
