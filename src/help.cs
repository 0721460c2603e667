/*
 * Shows a help panel (a base and two texts) only while the caller asks for it, help is switched on
 * in the save data and this panel's help_data entry is zero.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class help : MonoBehaviour {


	public GameObject Base;

	public GameObject Text1;
	public GameObject Text2;


	private int help_num;


	public  void View(bool view){
		Base.GetComponent<Renderer>().enabled = view && (Save.data.help_on == 1) && ((int)Save.data.help_data[help_num] == 0);
		Base.GetComponent<Collider>().enabled = view && (Save.data.help_on == 1) && ((int)Save.data.help_data[help_num] == 0);
		Text1.GetComponent<Renderer>().enabled = view && (Save.data.help_on == 1) && ((int)Save.data.help_data[help_num] == 0);
		Text2.GetComponent<Renderer>().enabled = view && (Save.data.help_on == 1) && ((int)Save.data.help_data[help_num] == 0);
	}

	/// <summary>
	/// Call before View, since it sets which help_data entry gates the panel; it lowers the base by
	/// pos_y and loads help strings num*2 and num*2+1, so num 3 loads 6 and 7.
	/// </summary>
	public void TextData(int num ,int pos_y){
		help_num = num;
		Base.transform.localPosition = new Vector3(-2.11f,12.39f - pos_y,12.08f);
		Text1.GetComponent<Tex>().Text16(num * 2,"help");
		Text2.GetComponent<Tex>().Text16(num * 2 + 1,"help");
	}

	public int GetHelpNum(){
		return help_num;
	}
}
