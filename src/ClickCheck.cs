/*
 * Turns mouse input into press, release and drag state for one collider, using the camera named UI
 * Camera that Start finds along with the object's rest position and scale. BtnOn advances the
 * state on each call. A press that raycasts onto this object sets on_once, on_once_down and
 * on_down and records where the drag began. A later mouse release sets on_check, and the call
 * after that clears the flags. The query methods only read or clear these flags, and the drag
 * methods measure the pointer in UI camera world space from the recorded start.
 */
using UnityEngine;

public class ClickCheck : MonoBehaviour
{
	Ray ray;
	
	public bool	DrugBtn;
	private Vector3 btn_pos;
	private Vector3 btn_scale;
	private Vector3 drag_start_pos;
	private Vector3 scroll_start_pos;
	private GameObject UICamera;
	private bool on_once;
	private bool on_once_down;
	private bool on_down;
	private bool on_check;
	private float drag_speed;
	
	//=================================
	//■ スタート
	//=================================
	void Start ()
	{
		btn_pos = transform.localPosition;
		btn_scale = transform.localScale;
		UICamera = GameObject.Find("UI Camera");
	}

	//=================================
	// ■ クリックチェック
	//=================================
	public bool OnCheck ()
	{
		return on_check;
	}
	
	//=================================
	// ■ クリックダウンチェック
	//=================================
	public bool OnCheckDownNow ()
	{
		return on_down;
	}
	
	//=================================
	// ■ クリックダウンチェック
	//=================================
	public bool OnCheckDown ()
	{
		// This is true once per press, because the down flag is cleared when read while on_once
		// stays set until BtnOn finishes the click.
		bool ret = (on_once == true && on_once_down == true) ? true : false;
		on_once_down = false;
		return ret;
	}
	
	//=================================
	// ■ ドラッグチェック
	//=================================
	public bool OnDrag ()
	{
		return on_once;
	}
	
	//=================================
	// ■ タッチポイント
	//=================================
	public float TapPos ()
	{
		return 0.0f;
	}
	
	//=================================
	// ■ チェックリセット
	//=================================
	public void DragReset ()
	{
		on_check = true;
		on_once = false;
		on_check = false;
	}
	
	
	//=================================
	// ■ クリックダウンチェック
	//=================================
	public bool OnDrugEnd ()
	{
		// Reads the mouse directly, so it is true on the frame the button is released anywhere,
		// not only over this object.
		return Input.GetMouseButtonUp(0);
	}
	
	//=================================
	// ■ クリック終了チェック
	//=================================
	public void ClickEnd ()
	{
		transform.localScale = btn_scale;
	}
	
	//=================================
	// ■ ドラッグ終了時座標
	//=================================
	public float GetDragPosY ()
	{
		return UICamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).y - drag_start_pos.y;
	}
	
	
	//=================================
	// ■ ライン位置設定
	//=================================
	public void SetDragPosY (float min_y, float max_y)
	{
		// Inside [min_y, max_y] the object follows the drag from where it was at press time.
		// Outside that range, a position already past a bound snaps to that bound with x and z set
		// to 0, and a position still inside stays where it last was. For example, with bounds -10
		// and 0, a press at y -2 and a drag of +3 gives 1, so the object keeps its last y.
		if (GetDragPosY() + scroll_start_pos.y >= min_y && GetDragPosY() + scroll_start_pos.y <= max_y ){
			transform.localPosition = new Vector3 (0, GetDragPosY(), 0) + scroll_start_pos;
		} else {
			Vector3 pos = transform.localPosition;
			if (pos.y < min_y){
				transform.localPosition = new Vector3 (0, min_y, 0);
			} else if (transform.localPosition.y > max_y){
				transform.localPosition = new Vector3 (0, max_y, 0);
			}
		}
	}

	//=================================
	// ■ ドラッグ終了時座標
	//=================================
	public float GetDragPosX ()
	{
		return UICamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).x - drag_start_pos.x;
	}
	
	//=================================
	// ■ ドラッグ完了時座標
	//=================================
	public float GetDragPosXDirect ()
	{
		return UICamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).x;
	}
	
	//=================================
	// ■ ライン位置設定
	//=================================
	public void SetDragPosX (float min_x, float max_x)
	{
		if (GetDragPosX() + scroll_start_pos.x >= min_x && GetDragPosX() + scroll_start_pos.x <= max_x ){
			transform.localPosition = new Vector3 (GetDragPosX(), 0, 0) + scroll_start_pos;
		} else {
			Vector3 pos = transform.localPosition;
			if (pos.x < min_x){
				transform.localPosition = new Vector3 (min_x, 0, 0);
			} else if (transform.localPosition.x > max_x){
				transform.localPosition = new Vector3 (max_x, 0, 0);
			}
		}
	}
	
	//========================================
	// ■ クリックチェック
	//========================================
	public void BtnOn (int mode)
	{
		// The call after a completed click clears all the flags, so OnCheck is true for only one
		// BtnOn cycle.
		if (on_check == true && on_once == true){
			on_once = false;
			on_check = false;
			on_once_down = false;
		} else {
			// While on_once is set, a second press is ignored until the first click finishes. Mode
			// 0 lifts the object by 0.2, and modes 1, 2 and 3 enlarge it by 0.7, 2.0 and 0.2.
			if (Click() && on_once == false){
				if (mode == 0){
					transform.localPosition = btn_pos + new Vector3 (0, 0.2f, 0);
				} else if (mode == 1){
					transform.localScale = btn_scale + new Vector3 (0.7f, 0.7f, 0);
				}
				
				if (mode == 2){
					transform.localScale = btn_scale + new Vector3 (2.0f, 2.0f, 0);
				}
				if (mode == 3){
					transform.localScale = btn_scale + new Vector3 (0.2f, 0.2f, 0);
				}
				on_once = true;
				on_once_down = true;
				on_down = true;
				drag_start_pos = UICamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				scroll_start_pos = transform.localPosition;
				drag_speed *= 0.5f;
			}
			// Once this object has been pressed, a release anywhere on screen ends the click. It
			// restores the rest position, and for modes 1 to 3 the rest scale as well.
			if (Input.GetMouseButtonUp(0) && on_once == true && on_check == false){
				if (mode == 0){
					transform.localPosition = btn_pos;
				} else if (mode == 1){
					transform.localScale = btn_scale;
					transform.localPosition = btn_pos;
				}

				if (mode == 2){
					transform.localScale = btn_scale;
					transform.localPosition = btn_pos;
				}

				if (mode == 3){
					transform.localScale = btn_scale;
					transform.localPosition = btn_pos;
				}
				on_check = true;
				on_down = false;
			}
		}

	}
	
	//========================================
	// ■ 表示
	//========================================
	public void View (bool view)
	{
		GetComponent<Renderer>().enabled = view;
		GetComponent<Collider>().enabled = view;
	}
	
	//========================================
	// ■ タイトル機能テキスト（レア側）
	//========================================
	public void Tex (int num)
	{
		// Each step of num shifts the y offset by -0.0488, so num 3 gives -0.1464.
		Vector2 pos = new Vector2 (0, num*-0.0488f);
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", pos);
	}
	
	//=================================
	// ■ クリックチェック
	//=================================
	bool Click ()
	{
		bool ret = false;
		if (Input.GetMouseButtonDown(0)){
			ray = UICamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)){
				// Only a hit on this exact transform counts, not one on a child collider, and only
				// on the frame the button goes down.
				if (hit.transform == gameObject.transform){
					ret = true;
				}
			}
		}
		return ret;
	}
}
