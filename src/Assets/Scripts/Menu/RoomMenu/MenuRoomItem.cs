/*
 * Shows one decoration for a room item, chosen by level. Each preset gives a prefab name loaded
 * from Resources under "Menu/RoomItems/<itemType>/", a local position and an optional sprite
 * depth. SetLevel clears the children and instantiates the preset at that index. Context-menu
 * commands spawn every preset, rebuild presets from existing children, or shift the array.
 */
using UnityEngine;
using System;


public class MenuRoomItem : MonoBehaviour {

	[Serializable]
	public class ItemLevelPreset {
		public string name;
		public Vector3 position;
        /// <summary>
        /// -1 keeps the prefab's own sprite depth.
        /// </summary>
        public int depth = -1;
	}


	public EMenuRoomItem itemType;
    public GameObject currentItem;

	public ItemLevelPreset[] presets = new ItemLevelPreset[0];
	public int level = 1;

	void Awake () {
	
	}

	
	void Start () {

	}

	[ContextMenu("SetLevel")]
	void SetCurrentToLevel(){
		SetLevel(level);
	}

	[ContextMenu("SpawnAll")]
	void SpawnAll(){
		for(int i=0; i<presets.Length; i++){
			ItemLevelPreset preset = presets[i];
			GameObject go = GetPrefabFromResources(itemType, preset);
			if(go!=null){
				GameObject ggo = NGUITools.AddChild(gameObject,go );
				ggo.transform.localPosition = preset.position;
				if(preset.depth!=-1)
					ggo.GetComponent<UI2DSprite>().depth = preset.depth;
				ggo.name = preset.name;
			}
			
		}

	}
	public void SetLevel(int newLvl){
		clear();
		// -1 means no item. A level past the last preset returns after clearing: with 3 presets,
		// newLvl 3 leaves nothing shown.
		if(level==newLvl && currentItem!=null && newLvl!=-1)return;
		level = newLvl;
		
		if(newLvl>presets.Length-1 && newLvl!=-1){
			return;
		}
		if(currentItem){
			DestroyImmediate(currentItem);
		}

		if(level<0)return;
		ItemLevelPreset preset = presets[newLvl];
		GameObject go = GetPrefabFromResources(itemType, preset);
		if(go!=null){
			currentItem = NGUITools.AddChild(gameObject,go );
			currentItem.transform.localPosition = preset.position;
            if (preset.depth != -1)
                currentItem.GetComponent<UI2DSprite>().depth = preset.depth;

		}

	}
	[ContextMenu("UpdatePresetsFromChildren")]
	void UpdatePresetsFromChildren(){
		for(int count = transform.childCount, i=0; i<count; i++){
			UI2DSprite uisp = transform.GetChild(i).GetComponent<UI2DSprite>();
			uisp.name=uisp.name.Replace("(Clone)", string.Empty);
			
			// The level is the last character of the child's name, one digit only; a name ending
			// in "2" fills presets[2], growing the array if needed.
			int lvl = int.Parse(uisp.name.ToCharArray()[uisp.name.Length-1].ToString());
			if(presets.Length<lvl+1){
				Array.Resize<ItemLevelPreset>(ref presets, lvl+1);
				presets[lvl] = new ItemLevelPreset();
			}
			ItemLevelPreset preset = presets[lvl];
			preset.name=uisp.name;
			preset.depth=uisp.depth;
			preset.position=uisp.transform.localPosition;

		}
	}
	[ContextMenu("MoveElementsInArray")]
	void MoveElementsInArray(){
		// Moves every preset up one index and leaves slot 0 empty.
		ItemLevelPreset[] newArray = new ItemLevelPreset[presets.Length+1];
		Array.Copy(presets, 0,newArray, 1,presets.Length);
		presets = newArray;
		
	}
	public static GameObject GetPrefabFromResources(EMenuRoomItem itemType, ItemLevelPreset preset){
		// An empty name or "none" means this level has no prefab.
		if(string.IsNullOrEmpty(preset.name) || preset.name.Equals("none")){
			return null;
		}
		return Resources.Load<GameObject>("Menu/RoomItems/"+itemType.ToString()+"/"+preset.name);
	}
	void clear(){
		int count = transform.childCount;
		// Child 0 is destroyed each pass, since DestroyImmediate removes it at once and the rest
		// shift down.
		for(int i=0; i<count; i++){
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}
}
