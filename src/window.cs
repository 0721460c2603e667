/*
 * Shows or hides a three-text window, and SetComment fills it from the place and monster text
 * sets.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class Window : MonoBehaviour {


	public GameObject text;
	public GameObject text2;
	public GameObject text3;

	public void View(bool view){
		text.GetComponent<Renderer>().enabled = view;
		text2.GetComponent<Renderer>().enabled = view;
		text3.GetComponent<Renderer>().enabled = view;
	}

	public void SetComment(int num,int num2,int num3){	//comment を変更
		text2.GetComponent<Tex>().Text8(num,"place");
		text.GetComponent<Tex>().Text16(num2,"place");
		text3.GetComponent<Tex>().Text8(num3,"monster");
		// A monster index of -1 hides the third text until View next enables it.
		text3.GetComponent<Renderer>().enabled = !(num3 == -1);
	}
}
