/*
 * Builds and animates a dressed character from a Player profile. EnumGenerateCharacter walks the
 * female character's part subcategories and keeps one SkinnedMeshRenderer per part under this
 * object. For each worn item it runs the ChangePart coroutine, which loads a prefab from Resources
 * or a .dlc asset bundle in persistentDataPath and rebinds its bones, by name, to this object's
 * own transforms. FacialStuff then applies hair, skin, eye, lip, brow and makeup settings parsed
 * from '_'-separated item meta strings. Animations run through a queue: InsertAnimation replaces
 * it and crossfades, and Update advances it when the root Animation stops, reporting each finished
 * name through onAnimEnd. Static helpers build random comma-separated item id strings for a
 * default outfit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Linq;

public class CharacterManager : MonoBehaviour 
{
	
	#region Class Variables

	/// <summary>
	/// Set at the start of each generation run and read later by ChangePart and FacialStuff for
	/// hair colour and the other worn items.
	/// </summary>
	private Player profile;
	private Character character;
	
	/// <summary>
	/// This object's transform and all its descendants, refreshed during generation; ChangePart
	/// matches a loaded mesh's bone names against it so the new mesh is driven by this skeleton.
	/// </summary>
	private Transform[] hips;
	
	// Animation Queue
	public List<AnimationQueueItem> animationQueue = new List<AnimationQueueItem>();
	
	// Delegate
	public delegate void OnCharacterManagerAnimationEnd(string animationName);
	/// <summary>
	/// Invoked from Update with the name of the clip that just stopped, after the queue has already
	/// advanced.
	/// </summary>
	public OnCharacterManagerAnimationEnd	onAnimEnd;
	#endregion

	/// <summary>
	/// Part name to the last item id applied, with "_b" appended when the alternative mesh was
	/// used; a part is reloaded only when this value changes, so repeated generation skips
	/// unchanged parts.
	/// </summary>
	private Dictionary<string, string> previousData = new Dictionary<string, string>();

	/// <summary>
	/// One renderer per part name, created once as a child object and reused; ChangePart swaps its
	/// mesh, bones and materials, and FacialStuff reads the FRONTHAIR and BACKHAIR entries
	/// directly.
	/// </summary>
	private Dictionary<string, SkinnedMeshRenderer> targetSmr = new Dictionary<string, SkinnedMeshRenderer>();

	void Start()
	{
	}	

	#region Random Character Stuff

	/// <summary>
	/// Returns every subcategory outside the skip list that no item in the list belongs to,
	/// matching subCategoryId against the enum's int value. Unlike the facial string builder,
	/// PANTIES and BRA are not skipped here, so a list without underwear reports them as missing.
	/// </summary>
	public static List<ItemSubcategory> CheckForMissingStandardSubcategory(List<Item> itemLists){
		List<ItemSubcategory> missingSubcategory = new List<ItemSubcategory>();
		foreach (ItemSubcategories.Id subcat in Enum.GetValues(typeof(ItemSubcategories.Id)))
		{
			if (subcat.Equals(ItemSubcategories.Id.ACCESSORIES) ||
				subcat.Equals(ItemSubcategories.Id.COAT) ||
				subcat.Equals(ItemSubcategories.Id.SOCKS) ||
				subcat.Equals(ItemSubcategories.Id.LEGGINGS) ||
				subcat.Equals(ItemSubcategories.Id.HANDBAGS) ||
				subcat.Equals(ItemSubcategories.Id.HAT) ||
				subcat.Equals(ItemSubcategories.Id.GLASSES) ||
				subcat.Equals(ItemSubcategories.Id.NECKLACE) ||				
				subcat.Equals(ItemSubcategories.Id.PHOTOSHOTBG) ||
				subcat.Equals(ItemSubcategories.Id.SHOES) ||
				subcat.Equals(ItemSubcategories.Id.DRESS)||
				subcat.Equals(ItemSubcategories.Id.SKIRT)||
				subcat.Equals(ItemSubcategories.Id.TROUSERS)||
				subcat.Equals(ItemSubcategories.Id.TOP)
				)
			{
				continue;
			}
			bool foundSubcategory	= false;
			
			for (int i=0;i<itemLists.Count;i++)
			{
				Item tempItem = itemLists[i];
				if (tempItem.subCategoryId == (int)subcat)
				{
					foundSubcategory = true;
					break;
				}
			}
			if (!foundSubcategory)
			{
				missingSubcategory.Add(ItemSubcategories.getSubcategory((int)subcat));
			}
		}	
		return missingSubcategory;
	}

	/// <summary>
	/// Picks one item uniformly from all items of the subcategory, not only purchased ones;
	/// Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1 can
	/// come out. A null subcategory gives null.
	/// </summary>
	public static Item GenerateRandomDefaultWearingItemForSubcategory(ItemSubcategory subcat){
		Item combineItem = null;
		if(subcat!=null){
			List<Item> targetList = Items.getItemsFromSubcategory(subcat.subcategoryid);
			int rand = UnityEngine.Random.Range(0, targetList.Count);
			return targetList[rand];
		}
		return combineItem;
	}

	/// <summary>
	/// Builds a comma-separated id list with one random purchased item of the main player for each
	/// subcategory not in the skip list; yields an empty string when no items are loaded.
	/// </summary>
	public static string GenerateRandomDefaultFacialItemString(){
		string combineItem = string.Empty;
		if(Items.allItems != null && Items.allItems.Count>0){
			foreach (ItemSubcategories.Id subcat in Enum.GetValues(typeof(ItemSubcategories.Id)))
			{
				if (subcat.Equals(ItemSubcategories.Id.ACCESSORIES) ||
					subcat.Equals(ItemSubcategories.Id.COAT) ||
					subcat.Equals(ItemSubcategories.Id.SOCKS) ||
					subcat.Equals(ItemSubcategories.Id.LEGGINGS) ||
					subcat.Equals(ItemSubcategories.Id.HANDBAGS) ||
					subcat.Equals(ItemSubcategories.Id.HAT) ||
					subcat.Equals(ItemSubcategories.Id.GLASSES) ||
					subcat.Equals(ItemSubcategories.Id.NECKLACE) ||
					subcat.Equals(ItemSubcategories.Id.PANTIES) ||
					subcat.Equals(ItemSubcategories.Id.BRA) ||

					subcat.Equals(ItemSubcategories.Id.PHOTOSHOTBG) ||
					subcat.Equals(ItemSubcategories.Id.SHOES) ||
					subcat.Equals(ItemSubcategories.Id.DRESS)||
					subcat.Equals(ItemSubcategories.Id.SKIRT)||
					subcat.Equals(ItemSubcategories.Id.TROUSERS)||
					subcat.Equals(ItemSubcategories.Id.TOP)
					)
				{
					continue;
				}else{
					List<Item> targetList =Items.getPurchasedItemsFromSubcategory((int)subcat,Globals.mainPlayer);
					int rand = UnityEngine.Random.Range(0, targetList.Count);
					combineItem+=targetList[rand].itemId+",";
				}
			}
			// Removes the comma left after the last id, e.g. "12,40," becomes "12,40".
			combineItem = combineItem.TrimEnd(',');
		}
		return combineItem; ;
	}

	/// <summary>
	/// Parses the random id string back into items with Items.stringToItemList.
	/// </summary>
	public static List<Item> GenerateRandomDefaultWearingItem(){
		string itemStr =GenerateRandomDefaultWearingItemString ();
		List<Item> items = Items.stringToItemList(itemStr);
		return items;
	}

	/// <summary>
	/// Appends a fixed list of ids to the random string; the joining comma is added only when that
	/// string is non-empty, so no empty entry appears at the front.
	/// </summary>
	public static string GenerateRandomDefaultWearingItemString(){
		string combineItem = GenerateRandomDefaultFacialItemString ();
		if(!combineItem.Equals(string.Empty))	combineItem+=",";
		// Random.Range(1, 3) returns 1 or 2, so each of the two closing three-id groups is chosen
		// with even chance; 2 picks the first group.
		combineItem+="201,215,186,188,339,374,381,414,665,"+(UnityEngine.Random.Range(1, 3) != 1 ? "192,190,105" : "180,278,319");
		return combineItem;
	}

	#endregion

	#region Generate Character Related

	/// <summary>
	/// Runs the full generation; parts whose item has not changed are still skipped by the
	/// previousData check.
	/// </summary>
	public void PartialGenerateCharacter(Player player, List<ItemSubcategory> pSubcat)
	{
		GenerateCharacter(player);
	}
	
	/// <summary>
	/// Starts generation without waiting; callers that must wait for parts to load should yield on
	/// EnumGenerateCharacter instead.
	/// </summary>
	public void GenerateCharacter(Player player)
	{
		StartCoroutine(EnumGenerateCharacter(player));
	}

	/// <summary>
	/// Generation with the delayed asset unload enabled.
	/// </summary>
	public IEnumerator EnumGenerateCharacter(Player player)
	{
		yield return StartCoroutine (EnumGenerateCharacter (player, true));
	}

	/// <summary>
	/// Parts are applied one after another, each ChangePart finishing, including any file load,
	/// before the next starts; the face is styled and the idle pose inserted only after all parts
	/// are done.
	/// </summary>
	public IEnumerator EnumGenerateCharacter(Player player, bool WithUnload)
	{
		profile	= player;
		
		// Create filter for each subcategory for using SkinnedMeshRenderer
		List<ItemSubcategory> partsList = Characters.FEMALE.getCharacterParts ();
		foreach(ItemSubcategory part in partsList)
		{
			string partName = part.subcategoryName;
			// Creates a renderer holder only on first use, so later runs reuse the same children
			// and the previousData cache stays meaningful.
			if (!targetSmr.ContainsKey(partName))
			{
				GameObject partObj = new GameObject ();
				partObj.name = partName;
				partObj.transform.parent = this.transform;
				targetSmr.Add (partName, partObj.AddComponent<SkinnedMeshRenderer> ());
			}
		}
		
		// Captured after the part holders are added, so it includes them; ChangePart relies on
		// this array being filled before it rebinds bones.
		hips	= this.GetComponentsInChildren<Transform>();
		foreach(ItemSubcategory subcat in partsList)
		{
			string partName = subcat.subcategoryName;
			Item i = profile.wearingItemOfSubcategory(subcat);		
			if (i!=null && !Items.isNoneItem(i))
			{
				Item it = profile.wearingItemOfSubcategory(subcat);		
				// When ItemConflicts.NeedToAlternative holds, the item's meta plus "_b" is loaded
				// and cached as itemId + "_b", so switching between the normal and alternative
				// form of the same item counts as a change.
				if (ItemConflicts.NeedToAlternative(it, profile))
				{
					if (!previousData.ContainsKey(partName) || !previousData[partName].Equals (i.itemId + "_b"))
					{
						yield return StartCoroutine(ChangePart(subcat.subcategoryName, it.meta+"_b", it.texMeta, it.colorMeta));
					}
					// The cache is written after ChangePart whether or not that call loaded
					// anything.
					if (!previousData.ContainsKey(partName))
					{
						previousData.Add (partName, i.itemId + "_b");
					}
					else
					{
						previousData [partName] = i.itemId + "_b";
					}
				}
				else
				{
					if (!previousData.ContainsKey(partName) || !previousData[partName].Equals (i.itemId.ToString()))
					{
						yield return StartCoroutine(ChangePart(subcat.subcategoryName, it.meta, it.texMeta, it.colorMeta));
					}
					if (!previousData.ContainsKey(partName))
					{
						previousData.Add (partName, i.itemId.ToString());
					}
					else
					{
						previousData [partName] = i.itemId.ToString();
					}
				}
			}else if(i!= null && Items.isNoneItem(i)){ // Clear 
				if (!previousData.ContainsKey(partName) || !previousData[partName].Equals (i.itemId.ToString()))
				{
					yield return StartCoroutine(ChangePart(subcat.subcategoryName, string.Empty, string.Empty, string.Empty));
				}
				
				if (!previousData.ContainsKey(partName))
				{
					if (i!=null) previousData.Add (partName, i.itemId.ToString());
				}
				else if (i!=null)
				{
					previousData [partName] = i.itemId.ToString();
				}
			}
		}

		// Runs after all parts so the hair colour it sets lands on the newly assigned hair
		// materials.
		FacialStuff();

		// Playback is driven by the queue, so auto-play is off and clips play once, letting Update
		// detect their end.
		this.GetComponent<Animation>().playAutomatically = false;
		this.GetComponent<Animation>().wrapMode = WrapMode.Once;
		InsertAnimation("pose01");
		// The unload runs in its own coroutine a second later, so this coroutine ends without
		// waiting, and assets dropped by replaced parts can then be freed.
		if (WithUnload) StartCoroutine (DelayedUnload ());
	}

	private IEnumerator DelayedUnload()
	{
		yield return new WaitForSeconds (1.0f);
		Resources.UnloadUnusedAssets ();
	}

	private void ChangeCharacter(Character character)
	{
	}

	/// <summary>
	/// The head of the queue is the clip currently playing or crossfading in; empty string when
	/// nothing is queued.
	/// </summary>
	public string CurrAnimationName(){
		return animationQueue.Count > 0 ? animationQueue[0].name : string.Empty;
	}
	#endregion
	
	#region Animation Related
	/// <summary>
	/// Plays at once on every child Animation without crossfade, loading any missing clip from
	/// Resources; transforms named "head" take clips from the AnimationHead subfolder. The clip is
	/// queued as looping, so Update replays it after each end.
	/// </summary>
	public void PlayAnimation(string a)
	{
		animationQueue.Clear();
		QueueAnimation(a);
		foreach(Transform hip in this.GetComponentsInChildren<Transform>())
		{
			if(hip.GetComponent<Animation>()!=null)
			{
				string clipFolder	= hip.gameObject.name.Equals("head") ? "AnimationHead/" : string.Empty;
				if(hip.GetComponent<Animation>().GetClip(a)==null)
				{		
					AnimationClip	clipRc	= Resources.Load("CharacterAssets/Animation/"+clipFolder+a) as AnimationClip;	
					hip.GetComponent<Animation>().AddClip(clipRc, a);
				}
				hip.GetComponent<Animation>().Play(a);
			}
		}
	}
	
	public void QueueAnimation(string a)
	{
		QueueAnimation(a, true);
	}

	public void QueueAnimation(string a, bool loop)
	{
		AnimationQueueItem tempQueueItem	= new AnimationQueueItem();
		tempQueueItem.name	= a;
		tempQueueItem.isLoop	= loop;
		animationQueue.Add(tempQueueItem);
	}

	public void InsertAnimation(string a)
	{
		InsertAnimation(a, true);
	}

	/// <summary>
	/// Replaces everything queued with one clip and crossfades to it at once instead of waiting for
	/// the current clip to finish.
	/// </summary>
	public void InsertAnimation(string a, bool loop)
	{
		animationQueue.Clear();
		QueueAnimation(a, loop);
		DequeueAnimation();
	}

	void Update()
	{
		if (animationQueue.Count > 0)
		{
			// Check for current animation playback finish or not
			bool isFinish	= true;
			// GetComponentInChildren returns this object's own Transform first, so only the root
			// Animation decides when a clip has ended; other animated children follow along.
			Animation a	= this.GetComponentInChildren<Transform>().GetComponent<Animation>();
			if(a.isPlaying)	isFinish	= false;
			
			if (isFinish)
			{
				string finishName	= animationQueue[0].name;
				// The finished entry is removed unless it is the last one and loops; e.g. a queue
				// of [pose01 looping] stays and replays, while [a, b] drops a and crossfades to b.
				if (animationQueue.Count > 1)
					animationQueue.RemoveAt(0);
				else if (!animationQueue[0].isLoop)
					animationQueue.RemoveAt(0);

				// Play next animation in next frame
				DequeueAnimation();
				
				if (onAnimEnd != null)
				{
					onAnimEnd(finishName);
				}
			}
		}
	}

	/// <summary>
	/// Crossfades every child Animation over 0.618 seconds to the head of the queue, adding the
	/// clip from Resources the first time it is needed; does nothing when the queue is empty.
	/// </summary>
	private void DequeueAnimation()
	{
		// Play first animation in queue if there are animation to play
		foreach(Transform hip in this.GetComponentsInChildren<Transform>())
		{
			if(hip.GetComponent<Animation>()!=null && animationQueue.Count>0)
			{
				string clipFolder	= hip.gameObject.name.Equals("head") ? "AnimationHead/" : string.Empty;
				string animName	= animationQueue[0].name;
				if(hip.GetComponent<Animation>().GetClip(animName)==null)
				{		
					AnimationClip	clipRc	= Resources.Load("CharacterAssets/Animation/"+clipFolder+animName) as AnimationClip;	
					hip.GetComponent<Animation>().AddClip(clipRc, animName);
				}
				hip.GetComponent<Animation>().CrossFade(animName, 0.618f);
			}
		}
	}

	#endregion
	
	#region Character Part Change Stuff

	/// <summary>
	/// item is a '|'-separated meta string whose first field names the prefab, and part must be a
	/// key of targetSmr. An empty item clears the renderer; face parts styled by FacialStuff return
	/// before any loading.
	/// </summary>
	public IEnumerator ChangePart(string part, string item, string pTex, string pColor)
	{
		if(item.Equals(string.Empty)){
			targetSmr[part].quality = SkinQuality.Bone4;
			targetSmr[part].sharedMesh = null;
			targetSmr[part].bones = null;
			targetSmr[part].sharedMaterials = new Material[0];
			yield break;
		}

		if (part.Equals("EYEBALL") || 
			part.Equals("ROUGE") || 
			part.Equals("LIPS") || 
			part.Equals("EYEBROWS") || 
			part.Equals("ROUGE") || 
			part.Equals("LIPS") || 
			part.Equals("EYEBROWS") || 
			part.Equals("EYESHAPE") || 
			part.Equals("SKINCOLOR"))
		{
			yield break;
		}

		// Only meta[0] is read; "Null" there skips loading, leaving the renderer as it was apart
		// from the hair colour step at the end.
		string[] meta = item.Split('|');

		GameObject go = null;
		if (!meta[0].Equals("Null"))
		{
			// Resources is tried first; failing that, a file named meta[0] + ".dlc" in
			// persistentDataPath is loaded as an asset bundle and its main asset instantiated.
			var loadedResource = Resources.Load("CharacterAssets/Parts/" + part + "/" + meta[0]);
			if (loadedResource == null)
			{
				var filePath = Application.persistentDataPath + "/" + meta[0] + ".dlc";
				var file = new FileInfo(filePath);
				if (file != null && file.Exists)
				{
					var www = new WWW("file://" + filePath);
					yield return www;
					if (www.error != null)
						Log.Debug("CM Fail to load the asset bundle for " + meta[0]);
					else if (www.assetBundle != null)
					{
						Log.Debug("CM Loaded " + meta[0] + " asset bundle successfully!");
						go = (GameObject)Instantiate(www.assetBundle.mainAsset);
						// Unload(false) frees the bundle itself while keeping the object already
						// instantiated from it.
						www.assetBundle.Unload(false);
					}
					else
						Log.Debug("CM The " + meta[0] + " asset bundle is null");
					www.Dispose();
				}
				else
				{
					Log.Warning("PATH FAIL:" + meta[0]);
				}
			}
			else
			{
				go = (GameObject)Instantiate(loadedResource);
			}
		}

		if (go != null)
		{
			SkinnedMeshRenderer smr = go.GetComponentInChildren<SkinnedMeshRenderer>();

			// Mesh and materials are read from the temporary instance; Unity defers Destroy to the
			// end of the frame, so smr stays readable in the loops below.
			Mesh tempMesh = smr.sharedMesh;
			Material[] tempMaterialArray = smr.materials;
			smr.castShadows = false;
			smr.receiveShadows = false;
			Destroy(go);
			List<Transform> bones = new List<Transform>();
			// Each bone of the loaded mesh is replaced by the first transform in hips with the
			// same name, so the new mesh deforms with this character's skeleton rather than the
			// discarded instance's.
			foreach (Transform _bone in smr.bones)
			{
				if (hips == null)
				{
					Log.Debug("CM hips is null");
				}
				else if (hips.Length == 0)
				{
					Log.Debug("CM hips count is 0");
				}
				foreach (Transform hip in hips)
				{
					if (hip == null)
					{
						Log.Debug("CM hip is null");
					}

					if (_bone == null)
					{
						Log.Debug("CM bone is null");
					}
					if (hip.name == _bone.name)
					{
						bones.Add(hip);
						break;
					}
				}
			}

			foreach (Material _material in smr.materials)
			{
				// The shader name with spaces, slashes and hyphens removed is looked up under
				// Resources/Shaders, e.g. "Custom/Mat-Cap" becomes "CustomMatCap"; without a match
				// the shader is fetched again by its full name through Shader.Find.
				string mshaderName = _material.shader.name.Replace(" ", string.Empty).Replace("/", string.Empty).Replace("-", string.Empty);

				Texture2D shade = (Texture2D)_material.GetTexture("_MatCap");
				Shader tempShader = Resources.Load("Shaders/" + mshaderName) as Shader;
				if (tempShader != null)
					_material.shader = tempShader;
				else
					_material.shader = Shader.Find(_material.shader.name);
			}

			// A texture override goes onto the first material's _MainTex, loaded from the part's
			// tex folder in Resources or else from a .png of that name, spaces removed, in
			// persistentDataPath.
			if (!pTex.Equals(string.Empty))
			{
				Material[] mList = tempMaterialArray;

				Texture2D tex = (Texture2D) Resources.Load("CharacterAssets/Parts/" + part + "/tex/" + pTex);
				if (tex == null)
				{
					WWW loader = new WWW("file://" +
										Application.persistentDataPath +
										Path.DirectorySeparatorChar +
										pTex.Replace(" ", string.Empty) +
										".png");
					yield return loader;
					if (loader.error != null)
						Log.Debug("CM Fail to load the asset bundle");
					else if (loader.texture != null)
					{
						tex = loader.texture;
						Debug.Log("CM The " + part + " asset bundle is not null");
					}
					else
						Log.Debug("CM The " + part + " asset bundle texture is null " + pTex);
					loader.Dispose();
				}
				
				mList[0].SetTexture("_MainTex", tex);

				targetSmr[part].bones = bones.ToArray();
				targetSmr[part].sharedMaterials = mList;

				targetSmr[part].sharedMesh = tempMesh;
			}
			else
			{
				targetSmr[part].bones = bones.ToArray();
				targetSmr[part].sharedMaterials = smr.materials;

				targetSmr[part].sharedMesh = tempMesh;
			}
		}


		// back hair and fringe needs to color by player selection
		if ((part.Equals("FRONTHAIR") || part.Equals("BACKHAIR")) && targetSmr[part].materials.Length > 0)
		{
			// Hair colour comes from the HAIRCOLOR item's meta, four '_'-separated 0-255 values;
			// e.g. "255_128_0_255" gives Color(1, 0.502, 0, 1).
			string colorStr = "1:1:1:1";
			colorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("HAIRCOLOR")).meta;
			string[] p = colorStr.Split('_');
			targetSmr[part].materials[0].color = new Color(float.Parse(p[0])/255f, float.Parse(p[1])/255f, float.Parse(p[2])/255f, float.Parse(p[3])/255f);
		}
		
	}

	/// <summary>
	/// Expects the Bip001 head bone path, a "head" child carrying MegaMorph, HeadMorphUpdater and
	/// SkinnedMeshRenderer, the two eyeball meshes and a "body" child; each setting is parsed from
	/// the matching worn item's meta split on '_'.
	/// </summary>
	private void FacialStuff(	)
	{
		string bipName = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Head";
		Transform headBone = base.transform.Find(bipName);

		Transform FaceTrans = headBone.Find("head");

		// set hair color
		string haircolorStr = "1_1_1_1";
		haircolorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("HAIRCOLOR")).meta;
		string[] p = haircolorStr.Split('_');

		Color haircolor = new Color(float.Parse(p[0])/255f, float.Parse(p[1])/255f, float.Parse(p[2])/255f, float.Parse(p[3])/255f);

		// A hair part that is none or has no mesh has no material to colour.
		if (targetSmr["FRONTHAIR"].materials.Length > 0) targetSmr["FRONTHAIR"].materials[0].color = haircolor;
		if (targetSmr["BACKHAIR"].materials.Length > 0) targetSmr["BACKHAIR"].materials[0].color = haircolor;

		// set eyeball texture
		Texture2D eyeballTex = (Texture2D) Resources.Load("CharacterAssets/Parts/EYEBALL/" + profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYEBALL")).meta);
		MeshRenderer eyeBall = headBone.Find("DM_Leyeball/eyeballL").GetComponent<MeshRenderer>();
		Material mat = eyeBall.materials[0];
		mat.SetTexture ("_MainTex", eyeballTex);
		eyeBall.materials = new Material [] {mat};
		eyeBall	= headBone.Find("DM_Reyeball/eyeballR").GetComponent<MeshRenderer>();
		mat	= eyeBall.materials[0];
		mat.SetTexture ("_MainTex", eyeballTex);
		eyeBall.materials	= new Material[] {mat};

		SkinnedMeshRenderer body = transform.Find("body").GetComponent<SkinnedMeshRenderer>();
		mat	= body.materials[0];

		// set skin color
		string colorStr = "1_1_1_1";
		colorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("SKINCOLOR")).meta;
		p = colorStr.Split('_');
		// Skin colour is the SKINCOLOR meta's four 0-255 values scaled to 0-1 on the body's first
		// material.
		mat.SetColor("_Color", new Color(float.Parse(p[0])/255f, float.Parse(p[1])/255f, float.Parse(p[2])/255f, float.Parse(p[3])/255f));
		
		// set face morph
		
		MegaMorph morph = FaceTrans.GetComponent<MegaMorph>();
		string morphStr = "0_0_0_0";

		// lip morph
		morphStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("LIPS")).meta;
		p = morphStr.Split('_');

		// The third lip value, when it equals 1, turns on setLip03Amend.
		FaceTrans.GetComponent<HeadMorphUpdater>().setLip03Amend(int.Parse(p[2]) == 1);

		for (int i=1; i<=4; i++)
		{
			// Lip values 1 to 4 drive channels head_lip_01 to head_lip_04, each times 100; e.g.
			// "0.5_0_1_0" sets head_lip_01 to 50 and head_lip_03 to 100.
			morph.GetChannel("head_lip_" + (i < 10 ? "0" : string.Empty) + i).SetTarget(float.Parse(p[i-1])*100, 10000);
		}
		
		// brow morph
		morphStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYEBROWS")).meta;
		p = morphStr.Split('_');
		
		// Seven brow values map to head_brow01 to head_brow07; with i below 10 the padding always
		// adds the leading zero.
		for (int i=1; i<=7; i++)
		{

			morph.GetChannel("head_brow" + (i < 10 ? "0" : string.Empty) + i).SetTarget(float.Parse(p[i-1])*100, 10000);
		}

		// eyeshape morph
		morphStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYESHAPE")).meta;
		p = morphStr.Split('_');

		// Maps each of the eight eyeshape value positions to a channel name; the list skips
		// head_eye04 and ends with two "_0" channels.
		string[] eyeShapeMorphs = new string[8]{"head_eye01", "head_eye02", "head_eye03", "head_eye05", "head_eye06", "head_eye07", "head_eye01_0", "head_eye02_0"};

		// All zeros cancels the target eye channel; otherwise each value equal to 1 sets its
		// channel as target, and every channel gets the value times 99.9, so a 1 gives 99.9.
		if (morphStr.Equals ("0_0_0_0_0_0_0_0"))
		{
			FaceTrans.GetComponent<HeadMorphUpdater>().cancelTargetEyeChannel();
		}
		for (int i=1; i<=8; i++)
		{
			if (int.Parse(p[i-1]) == 1)
			{
				FaceTrans.GetComponent<HeadMorphUpdater>().setTargetEyeChannel(eyeShapeMorphs[i-1]);
			}
			morph.GetChannel(eyeShapeMorphs[i-1]).SetTarget(float.Parse(p[i-1])*99.9f, 10000);
		}

		// blush morph / eyeshapematerial / eyeshape tex / skincolor // lipmaerial(headtool morph)
		
		SkinnedMeshRenderer mr = FaceTrans.GetComponent<SkinnedMeshRenderer>();
		// Head materials are copied into a new array and reassigned as a whole, with the change
		// for each chosen by name substring: blush, lips, eyeshadow, eyelash or skin texture.
		Material[] materials	= new Material[mr.materials.Length];	
		for(int i = 0; i < materials.Length; i++){
			if(mr.materials[i].name.Contains("face_red_mat")){
				//for blush color
				string rougeColorStr = "1_1_1_1";
				rougeColorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("ROUGE")).meta;
				string[] rp = rougeColorStr.Split('_');
				// Blush alpha is profile.RougeAlpha unless the ROUGE meta is "0_0_0_0", which
				// makes it fully transparent; e.g. RougeAlpha 128 gives alpha 0.502.
				mr.materials[i].SetColor("_Color", new Color(float.Parse(rp[0])/255f, float.Parse(rp[1])/255f, float.Parse(rp[2])/255f, (rougeColorStr.Equals("0_0_0_0") ? 0 : profile.RougeAlpha)/255f ));
			}else if (mr.materials[i].name.Contains("lips_mat")){
				string lipcolorStr = "1_1_1_1";
				lipcolorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("LIPSCOLOR")).meta;
				string[] lp = lipcolorStr.Split('_');
				mr.materials[i].SetColor("_Color", new Color(float.Parse(lp[0])/255f, float.Parse(lp[1])/255f, float.Parse(lp[2])/255f, float.Parse(lp[3])/255f));
			}else if (mr.materials[i].name.Contains("eyeshadow_mat")){
				// The eyeshadow texture is named by the EYESHAPE item's texMeta, and its alpha
				// comes from profile.EyeShadowAlpha rather than the colour meta's fourth value.
				string eyeshapeTex = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYESHAPE")).texMeta;
				mr.materials[i].mainTexture = Resources.Load("CharacterAssets/Parts/EYESHAPE/tex/" + eyeshapeTex) as Texture2D;;
				
				string eyeshapecolorStr = "1_1_1_1";
				eyeshapecolorStr = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYESHAPECOLOR")).meta;
				string[] ep = eyeshapecolorStr.Split('_');
				mr.materials[i].SetColor("_Color", new Color(float.Parse(ep[0])/255f, float.Parse(ep[1])/255f, float.Parse(ep[2])/255f, profile.EyeShadowAlpha/255f));
			}else if (mr.materials[i].name.Contains("eyelash_mat")){
				// The eyelash texture name is taken from the EYESHAPE item's colorMeta field.
				string eyeshapeTex = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("EYESHAPE")).colorMeta;
				mr.materials[i].mainTexture = Resources.Load("CharacterAssets/Parts/EYESHAPE/tex/" + eyeshapeTex) as Texture2D;;
			}else if (mr.materials[i].name.Contains("head_uv_col")){
				string skinColorTex = "head_uv_col";
				// The skin texture of the head is named by the SKINCOLOR item's texMeta.
				skinColorTex = profile.wearingItemOfSubcategory(ItemSubcategories.getSubcategory("SKINCOLOR")).texMeta;
				mr.materials[i].SetTexture("_MainTex", Resources.Load("CharacterAssets/Parts/SKINCOLOR/tex/" + skinColorTex) as Texture2D);
			}
			materials[i]	= mr.materials[i];
		}

		mr.materials	= materials;
	}
	
	/// <summary>
	/// Upper subcategories give "closet_upper" and lower ones "closet_lower"; any other id falls
	/// back to "pose01".
	/// </summary>
	public string GetClosetAnimationString(ItemSubcategory subcat)
	{
		int id	= subcat.subcategoryid;
		switch(id)
		{
		case (int)ItemSubcategories.Id.TOP:
		case (int)ItemSubcategories.Id.DRESS:
		case (int)ItemSubcategories.Id.COAT:
		case (int)ItemSubcategories.Id.BRA:
			return "closet_upper";
		case (int)ItemSubcategories.Id.SKIRT:
		case (int)ItemSubcategories.Id.SHOES:
		case (int)ItemSubcategories.Id.SOCKS:
		case (int)ItemSubcategories.Id.PANTIES:
		case (int)ItemSubcategories.Id.TROUSERS:
		case (int)ItemSubcategories.Id.LEGGINGS:
			return "closet_lower";
		default:
			return "pose01";
		}
	}

	public void ResetPRS()
	{
		// Puts the character at its parent's origin with no rotation and unit scale.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Copies local values only, so the result matches the reference in world space only when both
	/// share the same parent space.
	/// </summary>
	public void SetPRSbyReference(GameObject reference)
	{
		transform.localPosition = reference.transform.localPosition;
		transform.localRotation = reference.transform.localRotation;
		transform.localScale = reference.transform.localScale;
	}
	
	public void InsertShadow()
	{
		// Adds a shadow plane from Resources as a child at the character's origin; each call adds
		// another one.
		GameObject shadow	= Instantiate(Resources.Load("shadow_plane")) as GameObject;
		shadow.transform.parent	= this.transform;
		shadow.transform.localPosition	= Vector3.zero;
		shadow.transform.localRotation	= Quaternion.identity;
		shadow.transform.localScale	= Vector3.one;
	}

	#endregion
}
