/*
 * Plays sound effects by index, in the order Start fills SEData: 0 is SEcoin through 8 for
 * SEheart. serate holds each index's volume multiplier, doubling the base 0.5 for indices 0, 6 and
 * 8.
 */
using UnityEngine;
using System.Collections;

public class SE : MonoBehaviour {
	public static SE sedata;
	
	public GameObject SEcoin;
	public GameObject SEdamage;
	public GameObject SEmiss;
	public GameObject SEaction;
	public GameObject SEback;
	public GameObject SEselect;
	public GameObject SElvup;
	public GameObject SEget;
	public GameObject SEheart;

	ArrayList SEData = new ArrayList();

	//SE再生補正---------
	float volume = 0.5f;
	int[] serate = new int[]{2,1,1,1,1,1,2,1,2};

	void Awake(){
		// The first SE to wake becomes SE.sedata, and later ones leave it alone.
		if(sedata == null) sedata = this;
	}
	
	void Start(){
		SEData.Add (SEcoin);
		SEData.Add (SEdamage);
		SEData.Add (SEmiss);
		SEData.Add (SEaction);
		SEData.Add (SEback);
		SEData.Add (SEselect);
		SEData.Add (SElvup);
		SEData.Add (SEget);
		SEData.Add (SEheart);
	}

	//再生
	public void Play(int num){
		if (Save.data.sound_on == 0) {
			return;
		}

		GameObject sound = (GameObject)SEData [num];
		
		sound.GetComponent<AudioSource>().volume = volume * serate[num];
		sound.GetComponent<AudioSource>().Play();
	}
}
