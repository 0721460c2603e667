using UnityEngine;
using System.IO;
using System.Collections;

public class TextLoad : MonoBehaviour {
	private TextAsset assetMessage;
	private int wide;

	private string StringSplit (string line) {
		string text = string.Empty;
		string temp_line = line;
		int pos;

		do {
			pos = temp_line.IndexOf("|");
			if (pos != -1) {
				text += temp_line.Substring (0, pos) + "\n";
				temp_line = temp_line.Substring (pos + 1);
			} else {
				text += temp_line;
			}
		} while (pos!=-1);

		return text;
	}

	/// <summary>
	/// Integer cells are added as ints, and other cells as strings with "|" turned into a newline.
	/// Cells starting with "/" and blank lines are dropped, so one line's cells are never kept apart
	/// from the next line's.
	/// </summary>
	public ArrayList Load (string filename) {
		ArrayList cont = new ArrayList();

		assetMessage = (TextAsset)Instantiate (Resources.Load ("Text/"+filename));
		StringReader reader = new StringReader(assetMessage.text);
			string line;
		while ((line = reader.ReadLine()) != null) {
			if (line.Length == 0) continue;
			string[] autoStr = line.Split (',');
			// This holds only the field count of the last line read.
			wide = autoStr.Length;
			for (int i = 0; i < autoStr.Length; i++) {
				int val;
				if (int.TryParse (autoStr [i], out val)) {
					cont.Add (int.Parse (autoStr [i]));
				} else {
					if (!autoStr[i].StartsWith("/")) {
						cont.Add (StringSplit (autoStr [i]));
					}
				}
			}
		}

		return cont;
	}

	public int LoadWide () {
		return wide;
	}
}
