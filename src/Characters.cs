/*
 * Builds the one predefined female character once, from a fixed list of item subcategories and the
 * pose name "pose01". The list is assembled and FEMALE is assigned inside a static constructor, so
 * the field is set before the class is first used.
 */
using System.Collections.Generic;

//holds the predefined characters
public class Characters {
	/// <summary>
	/// Set only by the static constructor and shared by everything that reads Characters.FEMALE.
	/// </summary>
	public static Character FEMALE;

	/// <summary>
	/// The runtime runs this once, before the first access to Characters, so every
	/// ItemSubcategories lookup it makes must already work at that point.
	/// </summary>
	static Characters() {
		CharacterType type = CharacterType.FEMALE;
		// The order of the list is kept as written, with BRA and PANTIES placed between BACKHAIR and
		// SKINCOLOR. Any use that depends on order will see it this way.
		List<ItemSubcategory> subs = new List<ItemSubcategory> {
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.FRONTHAIR),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.BACKHAIR),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.BRA),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.PANTIES),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.SKINCOLOR),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.EYEBROWS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.EYESHAPE),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.EYEBALLS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.ROUGE),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.LIPS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.TOP),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.DRESS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.SKIRT),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.SHOES),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.SOCKS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.HANDBAGS),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.HAT),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.GLASSES),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.NECKLACE),
			ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.LEGGINGS)
		};
		// The character gets this list itself together with the starting pose name.
		FEMALE = new Character(type, subs, "pose01");
	}
}
