using System.Collections.Generic;

/// <summary>
/// A predefined character: its type, the subcategories it is dressed in and its default pose.
/// </summary>
public class Character {
	public CharacterType type;
	public List<ItemSubcategory> parts;
	public string pose;

	public Character(CharacterType pType, List<ItemSubcategory> pParts, string pPose) {
		type = pType;
		parts = pParts;
		pose = pPose;
	}

	public List<ItemSubcategory> getCharacterParts() {
		return parts;
	}
}
