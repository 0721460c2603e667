/*
 * Action shows the next message and sets scale to π. Each Anime call then lowers it by 0.1, so the
 * bubble swells from 1.5 to 2.5 and back over about 32 calls before hiding.
 */
using UnityEngine;//ゲームの本体
public class Fukidashi : MonoBehaviour {

	public GameObject text;
	public GameObject base_tex;
	private int mes;
	private float scale;

	public void View (bool view) {
	text.GetComponent<Renderer>().enabled=view;
	base_tex.GetComponent<Renderer>().enabled=view;
	}
	public void Action () {
	text.GetComponent<Tex>().Fukidashi(mes);
	// Advances 1 to 3 of the 7 messages, so the same one never shows twice in a row.
	mes=(mes+1+Random.Range(0,3))%7;
	View (true);
	scale=Mathf.PI;
	}
	public void Anime () {
	if(scale>0){
	scale-=0.1f;
	transform.localScale=new Vector3(1.5f+Mathf.Sin(scale),1.5f+Mathf.Sin(scale),1.5f+Mathf.Sin(scale));
	}else{
	View(false);
	}
	}
}
