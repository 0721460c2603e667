/*
 * Selects one cell of a sprite sheet in a 2048-pixel texture by shifting the material's
 * main-texture offset. Each public method passes its sheet's cell width, height and cells per run
 * to TexSet, which turns a cell index into a UV offset; HeartMeter instead shifts vertically by a
 * fraction.
 */
using UnityEngine;

// マテリアルのテクスチャをスプライトで切り替えるプログラム
public class Tex : MonoBehaviour {
	/// <summary>
	/// Texture side in pixels; dividing pixel sizes by it gives UV units.
	/// </summary>
	private float size = 2048.0f;

	public void Map(int num) {
		// Only even cells are used: num 3 selects cell 6, x offset 6*64/2048.
		TexSet (num*2, true, 64, 64, 32);
	}

	public void IconChara(int num) {
		TexSet (num, true, 16, 16, 128);
	}

	public void IconEXP(int num) {
		TexSet (num, true, 104, 104, 19);
	}

	public void IconLV(int num) {
		TexSet (num, true, 8, 8, 100);
	}

	public void IconBack(int num) {
		TexSet (num, true, 91, 91, 2);
	}

	public void IconZokusei(int num) {
		TexSet (num, true, 8, 8, 100);
	}

	public void TapAdvice(int num) {
		TexSet (num, true, 448, 56, 4);
	}

	public void IconTarget(int num) {
		TexSet (num, true, 16, 16, 128);
	}

	public void HeartMeter(float rate) {
		// Negative y moves the view down; rate 1 shifts it 48 pixels.
		Vector2 offs = new Vector2 (0,rate * -48.0f/size);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offs);
	}

	public void Chara2D(int num) {
		TexSet (num, true, 342, 512, 6);
	}

	public void Fukidashi(int num) {
		TexSet(num, true, 120, 80, 4);
	}

	public void percent(int num) {
		TexSet (num, true, 20, 8, 5);
	}

	public void story(int num) {
		TexSet(num, false, 200, 80, 25);
	}

	public void lovetext(int num) {
		TexSet (num, false, 200, 32, 60);
	}

	public void btn(int num) {
		TexSet(num, true, 90, 32, 2);
	}

	public void breakview(int num) {
		TexSet(num, true, 256, 32, 2);
	}

	public void Text8(int num, string select) {
		int num_line = -1;
		if (select == "place")
			num_line = 0;
		else if (select == "monster")
			num_line = 1;
		else if (select == "chara")
			num_line = 2;
		// Each select names a 128-cell column, so cell num lands in that column at row num.
		TexSet(num + num_line*128, false, 100, 16, 128);
	}

	public void Text16(int num, string select) {
		int num_line = -1;
		if (select == "place") {
			num_line = 0;
		} else if (select == "monster") {
			num_line = 2;
		} else if (select == "passive") {
			num_line = 1;
		} else if (select == "f_skill") {
			num_line = 1;
			// f_skill shares column 1 with passive, starting 36 rows in.
			num += 36;
		} else if (select == "chara") {
			num_line = 2;
		} else if (select == "dialog") {
			num_line = 7;
		} else if (select == "help") {
			num_line = 7;
			num += 11;
		}
		TexSet(num + num_line*128, false, 200, 16, 128);
	}

	private void TexSet (int num, bool right_turn, int n_x, int n_y, int length) {
		Vector2 offs;
		int minus = 0;
		// With right_turn, cells run row by row (column num % length); otherwise column by column.
		if (right_turn && num<0) {
			// Wraps a negative index upward: num -1 with length 32 gives minus 1 and num 31, so
			// column 31 of row -1.
			minus = Mathf .CeilToInt (num * (-1f) / length);
			num += length * minus;
		}
		if (right_turn) {
			// Rows step by negative y, so later rows sit lower in the texture.
			offs = new Vector2 (n_x / size * (num % length), (-1) * (n_y / size) * (num / length-minus));
		} else {
			offs = new Vector2 (n_x / size * (num / length), (-1) * (n_y / size) * (num % length));
		}
	
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", offs);
	}

	private void TexSetAdd (int num, bool right_turn, int n_x, int n_y, int length, float add) {
		Vector2 offs;
		if (right_turn) {
			offs = new Vector2 (add + n_x / size * (num % length), (-1) * (n_y / size) * (num / length));
		} else {
			offs = new Vector2 (add + n_x / size * (num / length), (-1) * (n_y / size) * (num % length));
		}
	
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", offs);
	}

}
