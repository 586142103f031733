using System.Collections.Generic;

//holds the predefined characters
public class Characters {
	public static Character FEMALE;

	/// <summary>
	/// Runs once, on first use of Characters. ItemSubcategories must be able to resolve these ids
	/// by then.
	/// </summary>
	static Characters() {
		CharacterType type = CharacterType.FEMALE;
		// The order of the list is kept as written, with 15 and 22 placed between 2 and 3. Any use
		// that depends on order will see it this way.
		List<ItemSubcategory> subs = new List<ItemSubcategory> {
			ItemSubcategories.getSubcategory(1),
			ItemSubcategories.getSubcategory(2),
			ItemSubcategories.getSubcategory(15),
			ItemSubcategories.getSubcategory(22),
			ItemSubcategories.getSubcategory(3),
			ItemSubcategories.getSubcategory(4),
			ItemSubcategories.getSubcategory(5),
			ItemSubcategories.getSubcategory(6),
			ItemSubcategories.getSubcategory(7),
			ItemSubcategories.getSubcategory(8),
			ItemSubcategories.getSubcategory(9),
			ItemSubcategories.getSubcategory(10),
			ItemSubcategories.getSubcategory(13),
			ItemSubcategories.getSubcategory(14),
			ItemSubcategories.getSubcategory(16),
			ItemSubcategories.getSubcategory(17),
			ItemSubcategories.getSubcategory(23),
			ItemSubcategories.getSubcategory(24),
			ItemSubcategories.getSubcategory(25),
			ItemSubcategories.getSubcategory(27)
		};
		FEMALE = new Character(type, subs, "pose01");
	}
}
