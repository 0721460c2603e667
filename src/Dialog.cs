/*
 * Shows or hides a yes/no dialog by switching its parts' renderers and colliders together, sets
 * its text, and polls its two buttons.
 */
using UnityEngine;//ゲームの本体

public class Dialog : MonoBehaviour {

	public GameObject Base;
	public GameObject BtnOk;
	public GameObject BtnNg;
	public GameObject Text1;

	public void View (bool view){
	Base.GetComponent<Renderer>().enabled=view;
	BtnOk.GetComponent<Renderer>().enabled=view;
	BtnNg.GetComponent<Renderer>().enabled=view;
	Text1.GetComponent<Renderer>().enabled=view;
	// Text1 keeps its collider either way; only the base and the two buttons change clickability.
	Base.GetComponent<Collider>().enabled=view;
	BtnOk.GetComponent<Collider>().enabled=view;
	BtnNg.GetComponent<Collider>().enabled=view;
	}
	public void TextData(int num1){
	Text1.GetComponent<Tex>().Text16(num1,"dialog");
	}
	public bool CheckOkBtn(){
	BtnOk.GetComponent<ClickCheck>().BtnOn (3);
	return BtnOk.GetComponent<ClickCheck>().OnCheck();
	}
	public bool CheckNgBtn(){
	BtnNg.GetComponent<ClickCheck>().BtnOn (3);
	return BtnNg.GetComponent<ClickCheck>().OnCheck();
	}
	/// <summary>
	/// Visibility is read from the base renderer alone.
	/// </summary>
	public bool CheckView(){
	return Base.GetComponent<Renderer>().enabled;
	}
}
