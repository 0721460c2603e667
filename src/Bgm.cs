/*
 * Plays one background track at a time from seven AudioSource objects and switches tracks with a
 * fade spread over repeated Play calls. Start must fill BGMData before Play or SoundStopCheck
 * index it, and EventStart and EventEnd only move the volume target that Play eases toward.
 */
using UnityEngine;
using System.Collections;

public class Bgm : MonoBehaviour
{
	// 再生するBGM音源
	public GameObject	BgmTittle;
	public GameObject	BgmBattle;
	public GameObject	BgmBoss;
	public GameObject	BgmShop;
	public GameObject	BgmLove;
	public GameObject	BgmStory;
	public GameObject	BgmMap;
	
	// フェードサウンド
	private int fade_sound;
	
	// BGMデータ
	private ArrayList BGMData = new ArrayList();
	
	// 現在再生音源
	private int play_num = -1;
	
	// ボリューム調整
	private float volume_target = 0.3f;
	private float volume_now = 0.3f;
	
	//==============================
	//■ スタート
	//==============================
	void Start ()
	{
		// サウンドデータ追加
		BGMData.Add(BgmTittle);
		// The indices Play takes follow this add order: title 0, battle 1, shop 2, love 3, boss 4,
		// story 5, map 6.
		BGMData.Add(BgmBattle);
		BGMData.Add(BgmShop);
		BGMData.Add(BgmLove);
		BGMData.Add(BgmBoss);
		BGMData.Add(BgmStory);
		BGMData.Add(BgmMap);
	}
	
	//==============================
	//■ サウンド再生
	//==============================
	public void Play (int num)
	{
		// A new number fades the current track first, with fade_sound dropping 3 per call. From
		// 100 it takes 34 calls before the 35th stops the old track and starts the new one.
		// fade_sound begins at 0, so the very first track starts on the first call.
		if (num != play_num){
			// フェードアウト
			if (fade_sound > 0){
				fade_sound -= 3;
				if (play_num >= 0){
					GameObject obj = (GameObject)BGMData[play_num];
					obj.GetComponent<AudioSource>().volume = volume_now * (fade_sound/100.0f);
				}
			// フェードアウト終了
			} else {
				// 今の音色を停止
				if (play_num >= 0){
					GameObject obj = (GameObject)BGMData[play_num];
					obj.GetComponent<AudioSource>().Stop();
				}
				GameObject obj2 = (GameObject)BGMData[num];
				obj2.GetComponent<AudioSource>().Play();
				obj2.GetComponent<AudioSource>().volume = volume_now;
				play_num = num;
				fade_sound = 100;
			}
		} else {
			// ボリューム調整
			volume_now = (volume_now * 30.0f + volume_target)/31.0f;
			GameObject obj = (GameObject)BGMData[num];
			obj.GetComponent<AudioSource>().volume = volume_now;
		}
	}
	
	// バトルイベント演出開始
	public void EventStart ()
	{
		volume_target = 0.2f;
	}
	
	// バトルイベント演出終了
	public void EventEnd ()
	{
		volume_target = 0.3f;
	}
	
	//==============================
	//■ サウンド▼オン▲オフチェック
	//==============================
	public void SoundStopCheck (int num)
	{
		if (Save.data.sound_on == 0){
			if (play_num >= 0){
				GameObject obj = (GameObject)BGMData[play_num];
				obj.GetComponent<AudioSource>().Stop();
				play_num = -1;
				// With fade_sound at 0, the next Play after sound is switched back on starts its
				// track at once, without a fade.
				fade_sound = 0;
			}
		} else {
			Play (num);
		}
	}
}
