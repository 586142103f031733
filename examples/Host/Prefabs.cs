// The host's part of Unity's asset database: the prefabs that the game loads with Resources.Load, registered
// under the names it loads them by. Each is a GameObject tree with the prefab's component and a child object for
// every widget or object that a public field of it points at; nothing is drawn. The character model is a blank
// placeholder rig.
using System;
using System.Reflection;
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		Prefab<RewardPopup>();
		Prefab<SocialStatePopup>();
		Prefab<ThrowBoyfriendPopup>();
		Prefab<DCBannerPopup>();
		Prefab<DealPopup>();
		Prefab<DailyVideoPopup>();
		// The other-device popup opens with neither save's toggle on.
		DetectDiffDevicePopup diffDevice = Prefab<DetectDiffDevicePopup>();
		diffDevice.spriteToggleA.spriteName = "setting_off";
		diffDevice.spriteToggleB.spriteName = "setting_off";
		Prefab<QuestSkipPopup>();
		Prefab<QuestCompletePopup>();
		Prefab<RestoreProgressPopup>();
		Prefab<DLCCompletePopup>();
		// The download popup: its bar holds the filled sprite, which the popup hides with the bar.
		DLCBetweenPopup download = Prefab<DLCBetweenPopup>();
		download.descLabel.AddComponent<UISysFontLabel>();
		download.filledSpriteProgress.transform.parent = Child(download.gameObject, "ProgressBar").transform;
		Prefab<RewardRow>();
		Prefab<DetectExistingUserPopup>().profilePicTextureObj.AddComponent<UITexture>();
		Prefab<DetectNewUserPopup>().profilePicTextureObj.AddComponent<UITexture>();
		DailyBonusPopup bonus = Prefab<DailyBonusPopup>();
		bonus.boxes = new DailyBonusBox[DailyBonus.cycleLength];
		for (int i = 0; i < bonus.boxes.Length; i++)
			bonus.boxes[i] = WithWidgets(Child(bonus.gameObject, "Day" + (i + 1)).AddComponent<DailyBonusBox>());

		// The quest list popup: the list centres on a card and shows an arrow on each side that has more; the
		// arrows sit beside the list, as the list destroys its children when it loads.
		GameObject questPopup = new GameObject("QuestPopup");
		questPopup.AddComponent<Popup>();
		GameObject questList = Child(questPopup, "QuestList");
		questList.AddComponent<UICenterOnChild>();
		QuestScrollListManager quests = questList.AddComponent<QuestScrollListManager>();
		quests.leftArrow = Child(questPopup, "leftArrow");
		quests.rightArrow = Child(questPopup, "rightArrow");
		Resources.Register("QuestPopup", questPopup);

		// The store: one price label per package.
		IAPPopup store = Prefab<IAPPopup>();
		store.priceLabels = Array.ConvertAll(Enum.GetNames(typeof(IAPPopup.IAPPackageIds)), id => Child(store.gameObject, id).AddComponent<UILabel>());

		// A quest card: the done stamp scales down onto the card when played; the stamp, the reward button
		// and the new mark show only when the card asks for them.
		QuestItem card = Prefab<QuestItem>();
		card.doneButton.AddComponent<ScaleTweener>();
		TweenScale stamp = card.doneButton.AddComponent<TweenScale>();
		stamp.from = new Vector3(2f, 2f, 2f);
		stamp.to = Vector3.one;
		stamp.duration = 0.2f;
		stamp.enabled = false;
		card.doneButton.SetActive(false);
		card.getRewardButton.SetActive(false);
		card.newBlock.SetActive(false);

		// The closet's rows: a category shows its icon, an item its tick, the cart the shops.
		Prefab<CategoryScrollListItem>().gameObject.AddComponent<UISprite>();
		Prefab<ClosetItem>();
		Prefab<ClosetCartItem>("ClosetCart").gameObject.AddComponent<UIPanel>();

		// A coin-drop bling star shrinks away as its tween plays.
		GameObject star = new GameObject("BlingStar");
		star.transform.localScale = new Vector3(40f, 20f, 1f);
		star.AddComponent<UISprite>();
		star.AddComponent<TweenScale>().to = new Vector3(0f, 0f, 1f);
		Resources.Register("Prefab/BlingStar", star);

		RegisterCharacter();
	}

	// The female character: the bones, face and eyeballs that CharacterManager looks up, with the materials it
	// colours, and the two hair parts it colours; no meshes, textures or clips.
	static void RegisterCharacter()
	{
		GameObject female = new GameObject("FEMALE");
		female.AddComponent<Animation>();
		Materials(Child(female, "body").AddComponent<SkinnedMeshRenderer>(), "body_mat");
		GameObject bone = female;
		foreach (string name in new string[] { "Bip001", "Bip001 Pelvis", "Bip001 Spine", "Bip001 Spine1", "Bip001 Spine2", "Bip001 Neck", "Bip001 Head" })
			bone = Child(bone, name);
		GameObject head = Child(bone, "head");
		head.AddComponent<Animation>();
		head.AddComponent<MegaMorph>();
		head.AddComponent<HeadMorphUpdater>();
		Materials(head.AddComponent<SkinnedMeshRenderer>(), "face_red_mat", "lips_mat", "eyeshadow_mat", "eyelash_mat", "head_uv_col");
		Materials(Child(Child(bone, "DM_Leyeball"), "eyeballL").AddComponent<MeshRenderer>(), "eyeball_mat");
		Materials(Child(Child(bone, "DM_Reyeball"), "eyeballR").AddComponent<MeshRenderer>(), "eyeball_mat");
		Resources.Register("CharacterAssets/FEMALE", female);

		foreach (string part in new string[] { "FRONTHAIR/item801", "BACKHAIR/item802" }) {
			GameObject hair = new GameObject(part);
			SkinnedMeshRenderer renderer = hair.AddComponent<SkinnedMeshRenderer>();
			renderer.sharedMesh = new Mesh();
			Materials(renderer, "hair_mat");
			Resources.Register("CharacterAssets/Parts/" + part, hair);
		}
	}

	static void Materials(Renderer renderer, params string[] names)
	{
		renderer.sharedMaterials = Array.ConvertAll(names, name => new Material { name = name, shader = Shader.Find("Unlit/Texture") });
	}

	// Registered under its class name, as PopupManager and the scroll lists load them, unless another is given.
	static T Prefab<T>(string path = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		T component = WithWidgets(go.AddComponent<T>());
		Resources.Register(path ?? typeof(T).Name, go);
		return component;
	}

	// Gives every empty public field that holds a GameObject or a component a child object of the field's name;
	// the tests build the objects of a scene with it too.
	public static T WithWidgets<T>(T owner) where T : MonoBehaviour
	{
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (field.GetValue(owner) != null)
				continue;
			if (field.FieldType == typeof(GameObject))
				field.SetValue(owner, Child(owner.gameObject, field.Name));
			else if (field.FieldType == typeof(Transform))
				field.SetValue(owner, Child(owner.gameObject, field.Name).transform);
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(owner, Child(owner.gameObject, field.Name).AddComponent(field.FieldType));
		}
		return owner;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
