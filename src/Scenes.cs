/// <summary>
/// Build indices of the game's scenes, as Application.LoadLevel and the ads settings number them;
/// INITDB is the first scene, NONE marks no scene.
/// </summary>
public enum Scenes
{
	NONE = -1,
	INITDB = 0,
	TITLE,
	LOADING,
	HOME,
	SHOP,
	CLOSET,
	JOB,
	BOYFRIEND,
	BOYFRIENDMAP,
	FRIENDSHOME,
	MINIGAME,
	MINIGAMECLOTHMATCH,
	MINIGAMECOINDROP,
	PHOTOSHOT
}
