/*
 * Shows eight level readouts, each an icon with a TextMesh number, for indices 0 to 7 of
 * Save.data.zokusei_lv. Start tags each icon with its index through the Tex component's
 * IconZokusei. View and ViewPos show, hide and place the panel. SetData copies the values in, so
 * LoadData must already have filled zokusei_lv.
 */
using UnityEngine;

public class LVData : MonoBehaviour {
	
	/// <summary>
	/// Each _icon and _lv pair shares one index, 0 for Normal through 7 for Fly. Start and SetData
	/// both use that index, so changing one side alone mismatches icons and numbers.
	/// </summary>
	public GameObject Normal_icon;
	public GameObject Normal_lv;
	public GameObject Fire_icon;
	public GameObject Fire_lv;
	public GameObject Leaf_icon;
	public GameObject Leaf_lv;
	public GameObject Water_icon;
	public GameObject Water_lv;
	public GameObject Electr_icon;
	public GameObject Electr_lv;
	public GameObject Ground_icon;
	public GameObject Ground_lv;
	public GameObject Fight_icon;
	public GameObject Fight_lv;
	public GameObject Fly_icon;
	public GameObject Fly_lv;

	public GameObject LVSetsumei;

	void Start(){
		Normal_icon.GetComponent<Tex> ().IconZokusei (0);
		Fire_icon.GetComponent<Tex> ().IconZokusei (1);
		Leaf_icon.GetComponent<Tex> ().IconZokusei (2);
		Water_icon.GetComponent<Tex> ().IconZokusei (3);
		Electr_icon.GetComponent<Tex> ().IconZokusei (4);
		Ground_icon.GetComponent<Tex> ().IconZokusei (5);
		Fight_icon.GetComponent<Tex> ().IconZokusei (6);
		Fly_icon.GetComponent<Tex> ().IconZokusei (7);
	}

	/// <summary>
	/// Sets this object's renderer and those of all seventeen referenced objects to the same state,
	/// so the panel shows or hides as one.
	/// </summary>
	public void View(bool view){
		GetComponent<Renderer> ().enabled = view;
		Normal_icon.GetComponent<Renderer> ().enabled = view;
		Normal_lv.GetComponent<Renderer> ().enabled = view;
		Fire_icon.GetComponent<Renderer> ().enabled = view;
		Fire_lv.GetComponent<Renderer> ().enabled = view;
		Leaf_icon.GetComponent<Renderer> ().enabled = view;
		Leaf_lv.GetComponent<Renderer> ().enabled = view;
		Water_icon.GetComponent<Renderer> ().enabled = view;
		Water_lv.GetComponent<Renderer> ().enabled = view;
		Electr_icon.GetComponent<Renderer> ().enabled = view;
		Electr_lv.GetComponent<Renderer> ().enabled = view;
		Ground_icon.GetComponent<Renderer> ().enabled = view;
		Ground_lv.GetComponent<Renderer> ().enabled = view;
		Fight_icon.GetComponent<Renderer> ().enabled = view;
		Fight_lv.GetComponent<Renderer> ().enabled = view;
		Fly_icon.GetComponent<Renderer> ().enabled = view;
		Fly_lv.GetComponent<Renderer> ().enabled = view;
		LVSetsumei.GetComponent<Renderer> ().enabled = view;
	}

	/// <summary>
	/// Only y depends on the flag: 2.29 when hight is true, else 3.04.
	/// </summary>
	public void ViewPos(bool hight){
		transform.localPosition = new Vector3 (-0.05f, hight ? 2.29f : 3.04f, 8.17f);
	}

	/// <summary>
	/// The x scale is half the y and z scale, cut to 70 percent once a level passes 99 to narrow
	/// three-digit numbers; for level 120, x is 0.08389721 times 0.7, about 0.0587. All eight
	/// readouts are rewritten on each call, so it must run again after a level changes.
	/// </summary>
	public void SetData(){
		Normal_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[0]).ToString();
		Normal_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[0] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Fire_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[1]).ToString();
		Fire_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[1] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Leaf_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[2]).ToString();
		Leaf_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[2] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Water_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[3]).ToString();
		Water_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[3] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Electr_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[4]).ToString();
		Electr_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[4] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Ground_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[5]).ToString();
		Ground_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[5] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Fight_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[6]).ToString();
		Fight_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[6] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
		Fly_lv.GetComponent<TextMesh> ().text = ((int) Save.data.zokusei_lv[7]).ToString();
		Fly_lv.transform.localScale = new Vector3 (0.08389721f * ((int)Save.data.zokusei_lv[7] <= 99 ? 1 : 0.7f), 0.1677944f, 0.1677944f);
	}
}
