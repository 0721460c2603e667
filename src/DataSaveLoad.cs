/*
 * Keeps player progress in PlayerPrefs: stage, time, gold and one flag per stage under the keys
 * "clear0", "clear1" and so on. The flags are mirrored in an in-memory list that MakeStage must
 * size first. Two clock helpers sit alongside.
 */
using UnityEngine;//ゲームの本体
using System.Collections;

public class DataSaveLoad : MonoBehaviour {
	private int stage_num;//ステージ番号
	private ArrayList clear=new ArrayList();//ステージクリアフラグ
	private int save_now=1000;
	/// <summary>
	/// Each call appends num more entries, so calling it twice gives a list as long as both counts
	/// added together. Until it runs, Save and LoadClear touch no clear keys.
	/// </summary>
	public void MakeStage (int num){
		stage_num=num;
		for(int j=0;j<stage_num;j++){
			clear.Add(-1);//-1...放置フラグなし，0...放置フラグOFF 1...放置フラグON
		}
	}
	/// <summary>
	/// Packs the clock, read once, into one long in hundredths of a second, since the product
	/// outgrows an int.
	/// </summary>
	public long DateTime(){//デバイス時間の取得
		long out_time;
		System.DateTime date=System.DateTime.Now;
		out_time=date.Year;
		out_time*=365;
		out_time+=date.Month;
		out_time*=31;
		out_time+=date.Day;
		out_time*=24;
		out_time+=date.Hour;
		out_time*=60;
		out_time+=date.Minute;
		out_time*=60;
		out_time+=date.Second;
		out_time*=100;
		out_time+=date.Millisecond/10%100;
		return	out_time;
	}
	public int WeekTime(){//デバイス時間の取得
		// The "d" format writes the weekday as its number, Sunday 0 through Saturday 6, and
		// int.Parse turns that text back into an int.
		return	int.Parse(System.DateTime.Now.DayOfWeek.ToString("d"));
	}
	public void SaveVarsion(){
		PlayerPrefs.SetInt ("save",save_now);
	}
	public void Reset() {
		for(int j=0;j<clear.Count;j++){
			clear[j]=0;
		}
		Save (0,0,0);
	}
	public void Save (int stage,int time,int gold) {
		PlayerPrefs.SetInt("stage",stage);
		PlayerPrefs.SetInt("time",time);
		PlayerPrefs.SetInt("gold",gold);
		for(int j=0;j<clear.Count;j++){//ステージクリア状況報告
			PlayerPrefs.SetInt("clear"+j.ToString(),(int)clear[j]);
		}
	}
	public int LoadStage(){
		return PlayerPrefs.GetInt("stage");
	}
	public int LoadTime(){
		return PlayerPrefs.GetInt("time");
	}
	public int LoadGold(){
		return PlayerPrefs.GetInt("gold");
	}
	/// <summary>
	/// Returns the field itself, refreshed in place, so callers share it. Keys that were never
	/// saved read as 0.
	/// </summary>
	public ArrayList LoadClear() {
		for(int j=0;j<clear.Count;j++){//ステージクリア状況報告
			clear[j]=PlayerPrefs.GetInt("clear"+j.ToString());
		}
		return clear;
	}
}
