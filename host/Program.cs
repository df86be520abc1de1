// The start: the host's part, which the engine and a scene do in the game. It builds the objects a
// scene would hold, with their fields wired, runs frames and takes typed commands (see README.md).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float FRAME = 1 / 30f;

	static void Main (string[] args)
	{
		string[] size = (args.Length > 0 ? args[0] : "640x960").Split ('x');
		Screen.width = int.Parse (size[0]);
		Screen.height = int.Parse (size[1]);
		GameObject root = Build ();
		Application.Step (FRAME);
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			string[] words = line.Trim ().Split (new[] { ' ' }, 2);
			if (words[0] == "click") {
				Click (words[1]);
				Application.Step (FRAME);
			} else if (words[0] == "wait") {
				for (int i = 0; i < Math.Round (double.Parse (words[1]) * 30); i++) {
					Application.Step (FRAME);
				}
			} else if (words[0] == "show") {
				Show (root, string.Empty);
			}
		}
		Application.Quit ();
	}

	/// <summary>
	/// The scene: every serialized field wired, each object named after the field that holds it.
	/// </summary>
	public static GameObject Build ()
	{
		GameObject root = new GameObject ("UI Root");
		root.SetActive (false);
		root.AddComponent<Ratio> ();
		Add<Factory> ("Factory", root);
		Wire (Add<NewBie> ("NewBie", root));
		SoundPlay sound = Add<SoundPlay> ("SoundPlay", root);
		sound.click = Clip ("click", 0.1f);
		sound.fuck = Clip ("fuck", 0.5f);
		sound.common = Clip ("common", 10);
		sound.eat = Clip ("eat", 3);
		// Every child of SoundPlay is a playing sound, so its button stands beside it.
		Wire (sound, root);
		sound.on_off.gameObject.AddComponent<UISprite> ();

		Operate operate = Add<Operate> ("Operate", root);
		GameObject scroll = Add<UIScrollView> ("scroll", root).gameObject;
		operate.gameUI = Add<GameUI> ("gameUI", scroll).gameObject;
		operate.storeUI = Add<StoreUI> ("storeUI", scroll).gameObject;
		operate.systemUI = Add<Stat> ("systemUI", scroll).gameObject;
		Wire (operate);
		int x = -220;
		foreach (Button tab in new[] { operate.gameBtn, operate.storeBtn, operate.systemBtn }) {
			tab.gameObject.AddComponent<UISprite> ();
			tab.transform.localPosition = new Vector3 (x, -430, 0);
			x += 220;
		}

		GameObject gameUI = operate.gameUI;
		Wire (gameUI.GetComponent<GameUI> ());
		Wire (gameUI.AddComponent<TitleInfo> ());
		Wire (gameUI.AddComponent<Lighting> ());
		Wire (gameUI.AddComponent<ShareInfo> ());
		Wire (Add<Button> ("Toy", gameUI).gameObject.AddComponent<Toy> ());

		// The store cell prefab, kept inactive outside the scene.
		GameObject prefab = new GameObject ("item");
		prefab.SetActive (false);
		prefab.transform.localPosition = new Vector3 (0, 200, 0);
		prefab.AddComponent<Button> ();
		prefab.AddComponent<UIDragScrollView> ();
		ItemCtr cell = prefab.AddComponent<ItemCtr> ();
		Wire (cell);
		cell.arraw.SetActive (false);

		StoreUI store = operate.storeUI.GetComponent<StoreUI> ();
		store.itemPrefab = prefab;
		Wire (store);
		Wire (operate.systemUI.GetComponent<Stat> ());
		MyItems items = Add<MyItems> ("myItems", operate.systemUI);
		items.itemPrefab = prefab;
		Wire (items);
		MyAchievement achievement = Add<MyAchievement> ("myAchievement", operate.systemUI);
		achievement.itemPrefab = prefab;
		Wire (achievement);

		Wire (Add<BuyDialog> ("BuyDialog", root));
		Wire (Add<MessageBox> ("MessageBox", root));
		Wire (Add<UnlockDialog> ("UnlockDialog", root));
		root.SetActive (true);
		return root;
	}

	static T Add<T> (string name, GameObject parent) where T : Component, new()
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Fills each empty public field that holds an object with a new child named after it.
	/// </summary>
	static void Wire (Component c, GameObject parent = null)
	{
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue (c) != null || !typeof (UnityEngine.Object).IsAssignableFrom (f.FieldType)) {
				continue;
			}
			GameObject go = new GameObject (f.Name);
			go.transform.parent = (parent ?? c.gameObject).transform;
			if (f.FieldType == typeof (GameObject)) {
				f.SetValue (c, go);
			} else if (f.FieldType == typeof (Transform)) {
				f.SetValue (c, go.transform);
			} else {
				f.SetValue (c, typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (f.FieldType).Invoke (go, null));
			}
		}
	}

	static AudioClip Clip (string name, float seconds)
	{
		return AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>
	/// Sends OnClick to the active object of that name, else to the active store cell of that item.
	/// </summary>
	static void Click (string name)
	{
		GameObject target = GameObject.Find (name);
		if (target == null) {
			ItemCtr cell = UnityEngine.Object.FindObjectsOfType<ItemCtr> ().FirstOrDefault (c => c.item.itemName == name);
			target = cell == null ? null : cell.gameObject;
		}
		if (target == null) {
			Console.WriteLine ("nothing to click: " + name);
			return;
		}
		target.SendMessage ("OnClick");
	}

	static void Show (GameObject go, string path)
	{
		if (!go.activeSelf) {
			return;
		}
		path += go.name;
		string line = path;
		UILabel label = go.GetComponent<UILabel> ();
		UISprite sprite = go.GetComponent<UISprite> ();
		AudioSource source = go.GetComponent<AudioSource> ();
		Vector3 p = go.transform.localPosition, s = go.transform.localScale;
		if (label != null) {
			line += " \"" + label.text + "\"";
		}
		if (sprite != null) {
			line += " sprite " + sprite.spriteName + " " + sprite.color;
		}
		if (p.x != 0 || p.y != 0 || p.z != 0) {
			line += " at " + p;
		}
		if (s.x != 1 || s.y != 1 || s.z != 1) {
			line += " scale " + s;
		}
		if (source != null && source.isPlaying) {
			line += " playing " + source.clip.name;
		}
		Console.WriteLine (line);
		foreach (Transform child in go.transform) {
			Show (child.gameObject, path + "/");
		}
	}
}
