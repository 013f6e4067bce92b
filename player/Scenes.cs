// What the scene files and prefabs hold, built in code: each scene's objects and the fields the
// inspector would fill, and the content prefabs of the sample asset bundles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CotcSdk;
using FlowV1;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Cache of built prefabs keyed by name; Prefab builds each name only once, so the burger
	/// button (reached from two scenes) and Pilgrim (used by two crowd prefabs) each end up as one
	/// shared object.
	/// </summary>
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	public static void Register (bool _legacy)
	{
		SceneManager.Register ("Init", Init);
		// Each scene name maps to a builder; the cast to Action gives the conditional operator a
		// common type for the two method groups.
		SceneManager.Register ("MainMenu", _legacy ? (Action)LegacyMainMenu : MainMenu);
		// The lambda captures _legacy, so the same flag reaches ImageTargetScene whenever that
		// scene is built.
		SceneManager.Register ("ImageTargetScene", () => ImageTargetScene (_legacy));
		RegisterContent ();
	}

	static void Init ()
	{
		// New adds the component to a fresh object and fills its empty public fields, so nested
		// objects such as loadingObj already exist when the lines below use them.
		var data = New<DataManager> ("DataManager");
		data.burgerButtonModels = new List<BurgerMenuButtonModel> {
			Model ("Tentang Kami", UIEvents.AboutUs), Model ("Kontak", UIEvents.ContactUs),
			Model ("Toko", UIEvents.ToStore), Model ("Disclaimer", UIEvents.Disclaimer)
		};
		New<GameManager> ("GameManager");
		// CotcManager later looks entries up here by enviID; only ids 1 and 2 exist.
		New<SerialNumber.CotcManager> ("CotcManager").cotcKeys = new List<COTC_Keys_MODEL> {
			new COTC_Keys_MODEL { name = "Manasik Haji", enviID = 1 }, new COTC_Keys_MODEL { name = "Kartu Sampel", enviID = 2 }
		};
		New<CotcGameObject> ("CotcGameObject");
		New<OneSignalPushNotif> ("OneSignal").appId = "sample-onesignal-app-id";
		New<SerialNumber.TestSerialNumber> ("TestSerialNumber").serialNumber = "km000-test-0001";
		var init = New<InitManager> ("InitCanvas");
		init.defaultNewsValue = new List<NewsBannerDownloader.DefaultValues> { new NewsBannerDownloader.DefaultValues {
				// The default banner is built from SERVER_URL as it stands when Init runs.
				model = new NEWS_BANNER_MODEL { id = "default", imageurl = GameParam.SERVER_URL + "banners/banner0.png", linkurl = GameParam.SERVER_URL },
				bannerSprite = Blank ("defaultBanner")
			} };
		init.loadingObj.AddComponent<Text> ().text = "Loading...";
		init.notificationButton.AddComponent<Button> ();
		init.notificationButton.SetActive (false);
	}

	static void MainMenu ()
	{
		var ui = New<MainMenuUIManager> ("MainMenuUI");
		ui.mainMenu.aboutUs.AddComponent<Text> ().text = "Tentang kami: kartu AR";
		// Putting closeButton under aboutUs makes the SetActive(false) below hide both.
		ui.mainMenu.closeButton.transform.SetParent (ui.mainMenu.aboutUs.transform);
		ui.mainMenu.aboutUs.SetActive (false);
		Burger (ui.burgerMenu);
		// The card button prefab is built on the first visit and taken from the cache on later
		// ones.
		ui.cardListMenu.cardMenuPrefab = Prefab ("CardMenuButton", go => {
			var card = Filled<UICardMenuButton> (go);
			card.playButton.AddComponent<Image> ();
			// The cast works only because Image was added first: a UI Graphic requires a
			// RectTransform, so Unity swaps the plain Transform for one.
			card.rectTransform = (RectTransform)card.playButton.transform;
			card.cardListPlayButton = ScriptableObject.CreateInstance<CardListMenuConfig> ();
			// Range(0, 7) gives seven entries, with blank sprites named playButton0 to
			// playButton6.
			card.cardListPlayButton.cardListData = Enumerable.Range (0, 7).Select (i => new CardListData { sprite = Blank ("playButton" + i) }).ToList ();
		});
		var serial = ui.inputSerialView;
		// info moves under the serial view root, so it stays shown when the prompt root is hidden
		// below.
		serial.authenticatePromt.info.transform.SetParent (serial.root.transform);
		serial.authenticatePromt.root.SetActive (false);
		New<UI_StorageNotification> ("StorageNotification").storageNotificationObject.AddComponent<Text> ().text = "Konten kartu disimpan di penyimpanan perangkat";
	}

	static void LegacyMainMenu ()
	{
		var ui = New<UIManager> ("UIManager");
		ui.menuSelection.buttonPrefab = Prefab ("MenuSelectionButton", go => Filled<UIMenuSelectionButton> (go));
		ui.loading.root.SetActive (false);
		ui.download.root.SetActive (false);
		ui.infoPopup.mainRoot.SetActive (false);
	}

	static void ImageTargetScene (bool _legacy)
	{
		New<ImageTargetSceneManager> ("ImageTargetSceneManager");
		var notification = New<UI_Notification> ("UI_Notification");
		notification.notificationWindow.AddComponent<Text> ().text = "Kamera tidak dapat dijalankan";
		notification.notificationButton.transform.SetParent (notification.notificationWindow.transform);
		notification.notificationWindow.SetActive (false);
		if (_legacy) {
			var back = New<UIBackToMainMenu> ("UIBackToMainMenu");
			// The back button is a child of the manager's own object, and a click calls
			// BackToMainMenu on that same manager.
			Child (back.gameObject, "backToMainMenu").AddComponent<Button> ().onClick.AddListener (back.BackToMainMenu);
			// The legacy scene stops here, without the trackable and overlay UI built below.
			return;
		}
		var ui = New<ImageTargetSceneUIManager> ("ImageTargetUI");
		ui.trackableUI.mainRoot_.SetActive (false);
		ui.loading.AddComponent<Text> ().text = "Loading...";
		ui.loading.SetActive (false);
		var overlay = ui.overlayUI;
		overlay.aboutUsWindow.AddComponent<Text> ().text = "Tentang kami: kartu AR";
		overlay.aboutUsCloseButton.transform.SetParent (overlay.aboutUsWindow.transform);
		overlay.aboutUsWindow.SetActive (false);
		// This prefab's component is added without Fill, so its public fields keep their defaults.
		overlay.switchSceneButtonPrefab = Prefab ("SwitchSceneButton", go => go.AddComponent<UISwitchSceneButton> ());
		Burger (overlay.burgerMenu);
		var share = overlay.FBShare;
		// The share group and screenshot background go under the UI root, outside the overlay root
		// that standardUI lists.
		share.facebookShareGroup.transform.SetParent (ui.transform);
		share.bGScreenShot.transform.SetParent (ui.transform);
		share.fbShareButton.transform.SetParent (overlay.mainRoot_.transform);
		share.standardUI.Add (overlay.mainRoot_);
	}

	/// <summary>
	/// Shared by the main menu and the AR scene; on the second call the button prefab comes from
	/// the cache, so its builder does not run again.
	/// </summary>
	static void Burger (UIBurgerMenu _menu)
	{
		_menu.menuPanel.SetActive (false);
		_menu.endScale = 1;
		_menu.duration = 0.2f;
		_menu.menuButtonPrefab = Prefab ("BurgerMenuButton", go => {
			var button = go.AddComponent<BurgerMenuButton> ();
			button.thisButton = go.GetComponent<Button> ();
			Fill (button, go);
		});
	}

	static BurgerMenuButtonModel Model (string _name, UnityEngine.Events.UnityAction _function)
	{
		// Each model gets a blank icon named after its label plus Icon, and a fresh UnityEvent
		// that calls the given action.
		var model = new BurgerMenuButtonModel { name = _name, icon = Blank (_name + "Icon"), function = new UnityEngine.Events.UnityEvent () };
		model.function.AddListener (_function);
		return model;
	}

	// The content prefabs of the sample bundles (J10).
	static void RegisterContent ()
	{
		// Each registration pairs a prefab name with a builder that adds that prefab's scripts and
		// child objects.
		AssetBundle.RegisterPrefab ("KM_HAJI_OBJ12", go => {
			var crowds = go.AddComponent<KM_HAJI_OBJ12_CrowdsManager> ();
			crowds.crowdVariables = new KM_HAJI_OBJ12_CrowdsManager.CrowdVariables {
				crowdPrefabs = new List<GameObject> { Pilgrim () }, toThrowPrefab = Prefab ("Pebble", p => { }),
				crowdCounts = 4, minThrowCounts = 1, maxThrowCounts = 3, minThrowDelay = 0.5f, maxThrowDelay = 1.5f
			};
			// The spawn area is centred on a child named jamarat, with radii from 1 to 2 on both
			// axes.
			crowds.spawnPoint = new KM_HAJI_OBJ12_CrowdsManager.SpawnPoint { centerPoint = Child (go, "jamarat").transform, minRadiusX = 1, minRadiusY = 1, maxRadiusX = 2, maxRadiusY = 2 };
			// Three labels, each a child whose name and Text are the same string, kept in this
			// order.
			crowds.displayText = new[] { "Jumrah Ula", "Jumrah Wustha", "Jumrah Aqabah" }.Select (t => Label (go, t)).ToList ();
			crowds.particles = new List<ParticleSystem> { Child (go, "pebbles").AddComponent<ParticleSystem> () };
			crowds.distancebetweenThrow = 1;
			Child (go, "model").AddComponent<Animator> ();
		});
		AssetBundle.RegisterPrefab ("ThrowingCrowds", go => {
			var crowds = go.AddComponent<ThrowingCrowdManager> ();
			crowds.crowdVariables = new ThrowingCrowdManager.CrowdVariables {
				crowdPrefabs = new List<GameObject> { Pilgrim () }, crowdCounts = 3, minThrowCounts = 1, maxThrowCounts = 3, minThrowDelay = 0.5f, maxThrowDelay = 1.5f
			};
			crowds.spawnPoint = new ThrowingCrowdManager.SpawnPoint { centerPoint = Child (go, "center").transform, minRadiusX = 1, minRadiusY = 1, maxRadiusX = 2, maxRadiusY = 2 };
		});
		AssetBundle.RegisterPrefab ("Tawaf", go => {
			var crowds = go.AddComponent<RotateAroundCrowdsManager> ();
			crowds.crowdPrefabs = new[] { Prefab ("Walker", p => { }) };
			crowds.crowdCount = 3;
			crowds.crowdVariables = new RotateAroundCrowdsManager.CrowdVariables { minSpeed = 0.5f, maxSpeed = 1 };
			// Four waypoints at quarter turns on a circle of radius 3: i=0 gives (0,0,3), i=1
			// gives (3,0,0), i=2 gives (0,0,-3) and i=3 gives (-3,0,0), up to float rounding.
			for (int i = 0; i < 4; i++) {
				var point = Child (go, "wayPoint" + i).AddComponent<WayPoints> ();
				point.radius = 0.5f;
				point.transform.localPosition = new Vector3 (Mathf.Sin (i * Mathf.PI / 2) * 3, 0, Mathf.Cos (i * Mathf.PI / 2) * 3);
				crowds.wayPoints.Add (point);
			}
		});
		AssetBundle.RegisterPrefab ("KM_SAMPLE", go => {
			var anim = go.AddComponent<KM_SAMPLE_ANIM> ();
			var demo = go.AddComponent<KM_SAMPLE_PlayCharDemo> ();
			// Chained assignment gives both scripts the same Animator; the packaging Animator and
			// the character object below are shared the same way.
			anim.parentAnim = demo.parentAnim = go.AddComponent<Animator> ();
			anim.packagingAnim = demo.packagingAnim = Child (go, "packaging").AddComponent<Animator> ();
			anim.characterDemo = demo.characterDemo = Child (go, "characterDemo");
			// Only the animation script gets the character Animator, which sits on a child of
			// characterDemo.
			anim.characterAnim = Child (anim.characterDemo, "character").AddComponent<Animator> ();
		});
		AssetBundle.RegisterPrefab ("FadeCard", go => {
			// A fully transparent image, with a DoFade transition of 0.5.
			go.AddComponent<Image> ().color = Color.clear;
			go.AddComponent<DoFade> ().transition = 0.5f;
		});
	}

	static GameObject Pilgrim ()
	{
		// Both crowd prefabs get this one cached Pilgrim; palm is a child of hand, which is a
		// child of the pilgrim.
		return Prefab ("Pilgrim", go => {
			var crowd = go.AddComponent<ThrowingCrowd> ();
			crowd.hand = Child (go, "hand").transform;
			crowd.palmNode = Child (crowd.hand.gameObject, "palm").transform;
		});
	}

	static GameObject Label (GameObject _parent, string _text)
	{
		var label = Child (_parent, _text);
		label.AddComponent<Text> ().text = _text;
		return label;
	}

	static GameObject Child (GameObject _parent, string _name)
	{
		var go = new GameObject (_name);
		go.transform.SetParent (_parent.transform);
		return go;
	}

	/// <summary>
	/// A 4x4 texture with unset pixels, cut whole into a sprite whose pivot is the bottom-left
	/// corner.
	/// </summary>
	static Sprite Blank (string _name)
	{
		return Sprite.Create (new Texture2D (4, 4) { name = _name }, new Rect (0, 0, 4, 4), Vector2.zero);
	}

	static GameObject Prefab (string _name, Action<GameObject> _build)
	{
		// A missing entry, or one whose object was destroyed (Unity compares that equal to null),
		// is rebuilt.
		if (!prefabs.TryGetValue (_name, out GameObject prefab) || prefab == null) {
			// The entry is cached before _build runs, so a builder that asks for its own name gets
			// this object back instead of recursing.
			prefabs [_name] = prefab = Child (Engine.AssetRoot, _name);
			_build (prefab);
		}
		return prefab;
	}

	static T New<T> (string _name) where T : Component
	{
		return Filled<T> (new GameObject (_name));
	}

	static T Filled<T> (GameObject _go) where T : Component
	{
		// Fill runs after AddComponent, so fields already set by the component's own initializers
		// are kept.
		var component = _go.AddComponent<T> ();
		Fill (component, _go);
		return component;
	}

	// What Unity's serializer and the inspector give an empty field: a named child object for an
	// object or component, a blank sprite, an empty list, and a [Serializable] instance whose first
	// GameObject field is the child that holds the others.
	static void Fill (object _target, GameObject _owner)
	{
		// Only public instance fields are filled, inherited ones included; private serialized
		// fields stay empty.
		foreach (var field in _target.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType;
			// Fields declared by types in UnityEngine's own assembly are skipped, and so is any
			// field that already holds a value.
			if (field.DeclaringType.Assembly == typeof(GameObject).Assembly || field.GetValue (_target) != null)
				continue;
			object value = null;
			// GameObject and Transform are tested before the general Component case, because a
			// Transform cannot be added and every object already has one.
			if (type == typeof(GameObject))
				value = Child (_owner, field.Name);
			else if (type == typeof(Transform))
				value = Child (_owner, field.Name).transform;
			else if (typeof(Component).IsAssignableFrom (type)) {
				// Each component field gets its own child, and the recursive Fill turns that
				// component's empty fields into children of that child.
				var child = Child (_owner, field.Name);
				value = child.AddComponent (type);
				Fill (value, child);
			} else if (type == typeof(Sprite))
				value = Blank (field.Name);
			else if (type.IsArray)
				value = Array.CreateInstance (type.GetElementType (), 0);
			else if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>))
				value = Activator.CreateInstance (type);
			else if (type.IsClass && type != typeof(string) && type.IsDefined (typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom (type)) {
				// Activator needs a public parameterless constructor on the type.
				value = Activator.CreateInstance (type);
				// For example, a view whose first GameObject field (first in GetFields order) is
				// root gets a child named after the field, assigned to root; the recursive Fill
				// then skips root, which is no longer null, and hangs the other fields under it.
				// With no GameObject field, the nested fields go straight onto _owner.
				var root = type.GetFields ().FirstOrDefault (f => f.FieldType == typeof(GameObject));
				var holder = root == null ? _owner : Child (_owner, field.Name);
				root?.SetValue (value, holder);
				Fill (value, holder);
			}
			// Strings, value types and other kinds leave value null, so those fields keep their
			// defaults.
			if (value != null)
				field.SetValue (_target, value);
		}
	}
}
