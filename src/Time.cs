using UnityEngine;

using System;

public class Time : MonoBehaviour {
	public static Time data;

	void Awake () {
		if(data == null) {
			data = this;
		}
	}

	/// <summary>
	/// Builds a mixed-radix stamp from the year down to hundredths of a second, in a long since it
	/// outgrows an int. Every field is read from the same Now.
	/// </summary>
	public long DateTime () {
		long hiduke;
		System.DateTime now = System.DateTime.Now;
		hiduke = now.Year;
		hiduke = hiduke * 365 + now.Month;
		hiduke = hiduke * 31 + now.Day;
		hiduke = hiduke * 24 + now.Hour;
		hiduke = hiduke * 60 + now.Minute;
		hiduke = hiduke * 60 + now.Second;
		hiduke = hiduke * 100 + now.Millisecond/10 % 100;
		return hiduke;
	}

	// 0: 日曜日
	// 1: 月曜日
	// 2: 火曜日
	// 3: 水曜日
	// 4: 木曜日
	// 5: 金曜日
	// 6: 土曜日
	public int WeekTime () {
		// The "d" format gives the numeric enum value, from 0 for Sunday to 6 for Saturday.
		return int.Parse (System.DateTime.Now.DayOfWeek.ToString("d"));
	}

	/// <summary>
	/// Minutes since midnight, from 0 to 1439. For example, 13:05 gives 785.
	/// </summary>
	public int HourTime () {
		int hiduke;
		System.DateTime now = System.DateTime.Now;
		hiduke = now.Hour;
		hiduke = hiduke * 60 + now.Minute;
		return hiduke;
	}

	/// <summary>
	/// Changes only when the date changes, so equal values mean the same day.
	/// </summary>
	public int DayTime () {
		int hiduke;
		System.DateTime now = System.DateTime.Now;
		hiduke = now.Year;
		hiduke = hiduke * 365 + now.Month;
		hiduke = hiduke * 31 + now.Day;
		return hiduke;
	}
}
