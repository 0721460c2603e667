/*
 * Animates a map view. Each Turn call moves a tilt angle on mapview_base and a spin angle on
 * mapview toward their targets by at most one speed step. Each ZoomAnime call steps a zoom counter
 * and derives the map and marker scale and position from it. The ZoomStart methods set the mode
 * flags and jump the counter to a start value, and ZoomAnimeEnd reports when the counter has
 * reached the level those flags ask for.
 */
using UnityEngine;

public class Map : MonoBehaviour 
{
	public GameObject mapview;
	public GameObject mapview_base;
	public GameObject mapback;
	public GameObject maptarget;
	//------------------------
	float now_x = 0;//X軸=空面
	float now_y = 0;//Y軸=球面

	bool turn_now = false;
	bool turn_on = false;//自動回転フラグ

	/// <summary>
	/// Zoom counter, moved 5 per ZoomAnime call among the levels 0, 100 and 200.
	/// </summary>
	int zoom_anime = 0;
	
	bool zoom_in = false;
	bool zoom_in2 = false;

	float zoom_defult = 0.6684567f;

	public void Make () 
	{

	}

	/// <summary>
	/// Each axis snaps to its target once it is within one step, and then leaves turn_now false.
	/// The spin takes the short way round: for now_y 350, target 10 and speed 2, the gap of -340 is
	/// below -180, so now_y rises to 352 and later wraps, as 361 becomes 1.
	/// </summary>
	public void Turn(float turn_speed,float target_x,float target_y)
	{
		turn_now = false;

		turn_speed *= zoom_in ? 0.5f : 1.0f;
		//X軸を目標まで動かす処理
		//-------------------------------------------------
		if(target_x - now_x > turn_speed)
		{
			now_x += turn_speed;
			turn_now = true;
		}
		else if(target_x - now_x < turn_speed * -1.0f)
		{
			now_x -= turn_speed;
			turn_now = true;
		}
		else now_x = target_x;
		//-------------------------------------------------

		//自動回転時の挙動
		if(turn_on)
		{
			// Auto rotation replaces the y target with a drift of 0.1 per call and never sets
			// turn_now.
			now_y -= 0.1f;
		}
		//y軸を目標まで動かす処理
		//-------------------------------------------------
		else if(target_y - now_y > turn_speed)
		{
			if(target_y - now_y < 180)
			{
				now_y += turn_speed;
				turn_now = true;
			}
			else
			{
				now_y -= turn_speed;
				turn_now = true;
			}
		}
		else if(target_y - now_y < turn_speed * -1.0f)
		{
			if(target_y - now_y > -180)
			{
				now_y -= turn_speed;
				turn_now = true;
			}
			else
			{
				now_y += turn_speed;
				turn_now = true;
			}
		}
		else now_y = target_y;
		
		//y値を0~360の範囲にする
		now_y = (now_y + 360) % 360;
		
		//-------------------------------------------------

		//ゲームオブジェクトを回転させる
		//-------------------------------------------------
		mapview.transform.localEulerAngles = new Vector3(0,now_y,0);
		mapview_base.transform.localEulerAngles = new Vector3(now_x,0,0);

		//-------------------------------------------------
	}


	public bool TurnNow()
	{
		// True only while the map is shown and the last Turn call moved an angle.
		return mapview.GetComponent<Renderer> ().enabled && turn_now;
	}

	public void View(bool view)
	{
		mapview.GetComponent<Renderer> ().enabled = view;
		mapback.GetComponent<Renderer> ().enabled = view;
		maptarget.GetComponent<Renderer> ().enabled = view;
	}

	public void TargetView(bool view)
	{
		maptarget.GetComponent<Renderer> ().enabled = view;
	}

	public void TurnAuto(bool on)
	{
		turn_on = on;
	}

	/// <summary>
	/// zoom_in2 wins and climbs to 200; otherwise zoom_in settles at 100 from either side;
	/// otherwise the counter falls to 0. It takes 20 calls to cross one level. At 100 the map scale
	/// is zoom_defult plus 0.5, its x shift is -1 and the marker scale is 3.
	/// </summary>
	public void ZoomAnime(int num){
		if (zoom_in2) {
			if (zoom_anime < 200)
				zoom_anime += 5;
		} else if (zoom_in) {
			if (zoom_anime < 100)
				zoom_anime += 5;
			else if (zoom_anime > 100)
				zoom_anime -= 5;
		} else {
			if (zoom_anime > 0)
				zoom_anime -= 5;
		}

		mapview_base.transform.localScale = new Vector3(zoom_defult + zoom_anime/200.0f,zoom_defult + zoom_anime/200.0f,zoom_defult + zoom_anime/200.0f);
		mapview_base.transform.localPosition = new Vector3(zoom_anime/-100.0f, 5.4f, 42.2f);

		maptarget.transform.localPosition = new Vector3(zoom_anime/-100.0f, 5.4f, 23.2f);

		if (zoom_in) {
			// The target icon from num shows only at rest, with the counter on a multiple of 100
			// and no turning.
			if (zoom_anime % 100 == 0 && !TurnNow()) {
				maptarget.GetComponent<Tex> ().IconTarget (num - 384);
			} else {
				maptarget.GetComponent<Tex> ().IconTarget (0);
				maptarget.transform.localScale = new Vector3 (2 + zoom_anime / 100.0f, 2 + zoom_anime / 100.0f, 2 + zoom_anime / 100.0f);
			}
		}else {
			maptarget.GetComponent<Tex> ().IconTarget (0);
			maptarget.transform.localScale = new Vector3 (2 + zoom_anime / 100.0f, 2 + zoom_anime / 100.0f, 2 + zoom_anime / 100.0f);
		}
	}

	public void ZoomInStart(){
		zoom_in = true;
		zoom_anime = 0;
	}

	public void ZoomOutStart(){
		zoom_in = false;
		zoom_anime = 100;
	}

	public void ZoomIn2Start(){
		zoom_in2 = true;
		zoom_anime = 100;
	}

	public void ZoomOut2Start(){
		zoom_in2 = false;
		zoom_anime = 200;
	}

	/// <summary>
	/// If zoom_in is false, only 0 counts as finished, whatever zoom_in2 holds.
	/// </summary>
	public bool ZoomAnimeEnd(){
		bool keep = false;

		if (zoom_in) {
			if (zoom_in2)
				keep = (zoom_anime == 200);
			else
				keep = (zoom_anime == 100);
		} else {
			keep = (zoom_anime == 0);
		}

		return keep;
	}
}
