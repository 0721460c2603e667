/*
 * Builds the game's scene by hand. Build first clears its two registries. Each object is then made
 * through Make, which parents and places it, adds its components and records it, and the prefab
 * templates are passed to Engine.MakePrefab. Wire comes last: by reflection it fills every
 * still-null public GameObject field of every script, looking under the script's own object first
 * and then up the name. It therefore needs every object to exist before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does what loading the game's scene would: creates its objects, with the components that the
/// scripts ask of them, and sets the fields and values that the scene holds. Art is blank: a
/// Renderer draws nothing, and the screen print shows its texture offset.
/// </summary>
public static class Scene
{
	static readonly Type R = typeof(Renderer), C = typeof(Collider), CC = typeof(ClickCheck), T = typeof(Tex), TM = typeof(TextMesh);
	/// <summary>
	/// Holds the first object made under each name. Base and Text1 each name two objects, and the
	/// dialog's, made earlier, is the one kept, so Build's lookups and Wire's fallback reach that
	/// one.
	/// </summary>
	static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	static readonly List<GameObject> all = new List<GameObject>();

	static GameObject Make(string name, GameObject parent, float x, float y, float z, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		foreach (Type t in comps) go.AddComponent(t);
		if (!named.ContainsKey(name)) named[name] = go;
		all.Add(go);
		return go;
	}

	/// <summary>
	/// Returns the object so it can wrap a Make call; width and height become local x and y scale,
	/// z stays 1.
	/// </summary>
	static GameObject Size(GameObject go, float w, float h)
	{
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	/// <summary>
	/// Takes only an object with a Renderer: GetComponent gives null otherwise and the assignment
	/// throws.
	/// </summary>
	static void Hide(GameObject go) { go.GetComponent<Renderer>().enabled = false; }

	/// <summary>Objects with these names, under the given parent, each with the given components.</summary>
	static void Many(GameObject parent, string names, params Type[] comps)
	{
		foreach (string n in names.Split(' ')) Make(n, parent, 0, 0, 0, comps);
	}

	/// <summary>
	/// Serves PlayerIcon, EnemyIcon and the CharaIconPfab template. Their parts share names, so
	/// only the first icon's parts are in the registry, and each icon's script finds its own parts
	/// through Below.
	/// </summary>
	static GameObject Icon(string name, GameObject parent, float x, float y, float z)
	{
		GameObject icon = Make(name, parent, x, y, z, typeof(CharaIcon), CC, C);
		Many(icon, "Chara EXP LV Back Zokusei", R, T);
		Many(icon, "Line Line2 PriceBack SPDMark", R);
		Make("Price", icon, 0, 0, 0, R, TM);
		return icon;
	}

	/// <summary>Builds the scene; Engine.LoadScene runs Awake afterwards.</summary>
	public static void Build()
	{
		// LoadScene calls Build again on a reload; without this clearing, the first-made-wins
		// registry would keep pointing at the last scene's dead objects.
		named.Clear();
		all.Clear();
		Make("Main Camera", null, 0, 0, -50, typeof(Camera));
		Make("UI Camera", null, 0, 0, -100, typeof(Camera));

		GameObject system = Make("GameSystem", null, 0, 0, 0, typeof(GameSystem), typeof(TextLoad), typeof(Save), typeof(Time));
		Save save = system.GetComponent<Save>();
		save.monster_data_num = 43; save.monster_data_wide = 2;
		save.girls_data_num = 1; save.girls_data_wide = 3;
		save.quest_data_num = 134; save.quest_data_wide = 2;
		save.map_data_num = 3; save.map_data_wide = 1;
		save.item_data_num = 70; save.item_data_wide = 1;
		save.zokusei_num = 8; save.evo_lv = 10; save.heart_max = 200;

		GameObject bgm = Make("BGM", null, 0, 0, 0, typeof(Bgm));
		const string tracks = "BgmTittle BgmBattle BgmBoss BgmShop BgmLove BgmStory BgmMap";
		Many(bgm, tracks, typeof(AudioSource));
		foreach (string n in tracks.Split(' ')) named[n].GetComponent<AudioSource>().loop = true;
		GameObject se = Make("SE", null, 0, 0, 0, typeof(SE));
		Many(se, "SEcoin SEdamage SEmiss SEaction SEback SEselect SElvup SEget SEheart", typeof(AudioSource));

		// The screen: buttons in front (z -20), the dialog before all, the list behind.
		GameObject ui = Make("UI", null, 0, 0, 0, typeof(UI));
		Make("SlideBase", ui, -8.27f, -5.91f, 17.03f);
		Make("SlideHelp", named["SlideBase"], 0, 0, 16, R, C, CC);
		Many(ui, "SlideBack PlayerATKBase PlayerLVMax PlayerSpeedUP Bornus BornusBack EnemyHP EnemyHPBase BattleFieldHelp START GOAL RUNAWAY PoseBack2 Chara2D_big Tittle TittleBack BtnLinkText LoveBack", R);
		Many(ui, "ZokuseiBornus BornusATK BornusSPD BornusLUK BornusGET MonsterStory1 MonsterStory2 MonsterStory3 BattleField HeartMeter HeartMeterBase Chara2D Chara2D_2 StoryText LoveText", R, T);
		Many(ui, "BornusATK_num BornusSPD_num BornusLUK_num BornusGET_num BattleNum RunawayTime VersionName", R, TM);
		Make("PlayerStatus", ui, -12, 10, 40);
		Icon("PlayerIcon", named["PlayerStatus"], 0, 0, 0);
		Make("PlayerName", named["PlayerStatus"], 0, 2, 0, R, T);
		Make("PlayerATK", named["PlayerStatus"], 0, 3, 0, R, TM);
		Make("EnemyStatus", ui, 12, 14.2f, 40);
		Icon("EnemyIcon", named["EnemyStatus"], 0, 0, 0);
		Make("RunawayBase", ui, 0, 14.2f, 40, R);
		Make("MoneyBase", ui, 14.83f, -1.3f, 40, R);
		Make("MoneyNum", named["MoneyBase"], 0, 0, 0, R, TM);
		Make("BtnAction", ui, 6, 8, -20, R, C, CC, T);
		Make("BtnBack", ui, -6, 8, -20, R, C, CC, T);
		Make("BtnLink", ui, -4, 4, -20, R, C, CC);
		Make("BtnSound", ui, -2, 4, -20, R, C, CC, T);
		Make("BtnReset", ui, 0, 4, -20, R, C, CC);
		Make("BtnHelp", ui, 2, 4, -20, R, C, CC, T);
		// The raycast takes the enabled collider with the smallest world z whose square holds the
		// tap. These 60 by 60 squares cover the buttons, so while PoseBack's collider is enabled
		// it catches taps before the buttons at -20.
		Size(Make("StoryBack", ui, 0, 0, -10, R, C), 60, 60);
		Size(Make("PoseBack", ui, 0, 0, -25, R, C), 60, 60);

		// Dialog sits at -30, so its Base covers everything else; BtnOk and BtnNg end at -31, in
		// front of that Base, and take the taps on them.
		GameObject dialog = Make("Dialog", ui, 0, 0, -30, typeof(Dialog));
		Size(Make("Base", dialog, 0, 0, 0, R, C), 60, 60);
		Make("BtnOk", dialog, -2, 0, -1, R, C, CC);
		Make("BtnNg", dialog, 2, 0, -1, R, C, CC);
		Make("Text1", dialog, 0, 2, -1, R, T);
		GameObject help = Make("Help", ui, -2.11f, 12.39f, 12.08f, R, C, CC, typeof(help));
		Many(help, "Text1 Text2", R, T);
		// Set before Wire so it stays: Wire would otherwise find no Base under Help and fall back
		// to the registry's Base, which is the dialog's.
		help.GetComponent<help>().Base = help;
		GameObject window = Make("Window", ui, 0, 0, 30, typeof(Window));
		Many(window, "text text2 text3", R, T);

		GameObject map = Make("Map", ui, 0, 0, 0, typeof(Map));
		Make("mapview_base", map, 0, 5.4f, 42.2f);
		Make("mapview", named["mapview_base"], 0, 0, 0, R);
		Make("mapback", map, 0, 0, 50, R);
		Make("maptarget", map, 0, 5.4f, 23.2f, R, T);

		GameObject lv = Make("LVData", ui, 0, 3.04f, 8.17f, R, typeof(LVData));
		Many(lv, "Normal_icon Fire_icon Leaf_icon Water_icon Electr_icon Ground_icon Fight_icon Fly_icon", R, T);
		Many(lv, "Normal_lv Fire_lv Leaf_lv Water_lv Electr_lv Ground_lv Fight_lv Fly_lv", R, TM);
		Make("LVSetsumei", lv, 0, 0, 0, R);

		// The 3D field, its targets away from where coins, hearts and balls start.
		GameObject field = Make("Field", null, 0, 0, 0, typeof(Field));
		Make("PlayerPos", field, 0, 30, -20);
		Make("EnemyPos", field, 0, 30, 10);
		Make("PlayerBreak", named["PlayerPos"], 0, 2, -1, R, T);
		// This second Base stays out of the registry; a script on Field with a Base field still
		// gets this one, as Wire looks under the script's own object first.
		GameObject ground = Make("Base", field, 0, 30, -5);
		Many(ground, "Field1 Field2 Field3 Field4 Field5 Field6 Field7 Field8 Field9 Field1_Side Field2_Side Field3_Side Field4_Side Field5_Side Field6_Side Field7_Side Field8_Side Field9_Side", R, T);
		Make("Field_back", field, 0, 30, 60, R);
		Make("CoinTarget", field, 20, 50, -20);
		Make("CoinTarget2", field, 15, 140, -10);
		Make("HeartTarget", field, -20, 50, -20);
		Make("BallTarget", field, -10, 60, -20);
		GameObject fukidashi = Make("Fukidashi", field, 3, 40, 10, typeof(Fukidashi));
		Hide(Make("text", fukidashi, 0, 0, -1, R, T));
		Hide(Make("base_tex", fukidashi, 0, 0, 0, R));
		foreach (string n in "PlayerBreak PoseBack2 Bornus BornusBack MonsterStory1 MonsterStory2 MonsterStory3 BornusATK BornusSPD BornusLUK BornusGET BornusATK_num BornusSPD_num BornusLUK_num BornusGET_num".Split(' ')) Hide(named[n]);

		// Prefabs: templates outside the scene that Instantiate copies.
		Engine.MakePrefab(Icon("CharaIconPfab", null, 0, 0, 0));
		// Each template still enters the registry and the object list, so Wire can point a field
		// of the same name at it, while MakePrefab keeps it out of SceneObjects, frames, taps and
		// Show.
		Engine.MakePrefab(Make("CoinPfab", null, 0, 0, 0, R));
		Engine.MakePrefab(Make("HeartPfab", null, 0, 0, 0, R));
		Engine.MakePrefab(Make("GetBallPfab", null, 0, 0, 0, R));
		// One model template per public GameObject field of CharaMecanim, named after the field,
		// with an Animator and five Renderer parts, is set on CharaPfab's script; those fields are
		// then non-null, so Wire skips them.
		GameObject chara = Engine.MakePrefab(Make("CharaPfab", null, 0, 0, 0, typeof(CharaMecanim)));
		foreach (FieldInfo f in typeof(CharaMecanim).GetFields().Where(f => f.FieldType == typeof(GameObject))) {
			GameObject model = Engine.MakePrefab(Make(f.Name, null, 0, 0, 0, typeof(Animator)));
			Many(model, "face body head hand skirt", R);
			f.SetValue(chara.GetComponent<CharaMecanim>(), model);
		}

		Wire();
	}

	/// <summary>
	/// Points each public GameObject field at its object: the one of that name under the
	/// component's own object, else the one of that name in the scene.
	/// </summary>
	static void Wire()
	{
		// Fills only fields still null, so values set in Build stand; prefab scripts are wired
		// too. A name found neither below the object nor in the registry makes named throw
		// KeyNotFoundException.
		foreach (GameObject go in all)
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				foreach (FieldInfo f in mb.GetType().GetFields())
					if (f.FieldType == typeof(GameObject) && f.GetValue(mb) == null)
						f.SetValue(mb, Below(go.transform, f.Name) ?? named[f.Name]);
	}

	/// <summary>
	/// Depth first: a direct child of that name wins at each level, else each child's subtree is
	/// searched in turn, children taken in the order of all; null when nothing below matches.
	/// </summary>
	static GameObject Below(Transform t, string name)
	{
		Transform c = t.Find(name);
		if (c != null) return c.gameObject;
		foreach (GameObject go in all)
			if (go.transform.parent == t) {
				GameObject found = Below(go.transform, name);
				if (found != null) return found;
			}
		return null;
	}
}
