/// <summary>
/// Character kinds; FEMALE is the only value defined.
/// </summary>
public enum CharacterType
{
	FEMALE
}
