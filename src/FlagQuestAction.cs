using UnityEngine;

/// <summary>
/// A quest that finishes once the game sets its boolean flag. A repeatable quest clears the flag
/// when it starts, stops or is done, so it counts only what happens after its start; a one-off
/// quest keeps it.
/// </summary>
public abstract class FlagQuestAction : QuestAction {
	private int flagId;
	private Scenes goToScene;

	/// <summary>
	/// goToScene is the scene Go opens; NONE opens none, the list being closed by Go already.
	/// </summary>
	protected FlagQuestAction (int pFlagId, Scenes pGoToScene) {
		flagId = pFlagId;
		goToScene = pGoToScene;
	}

	/// <summary>
	/// Shown until it is completed, as GetAQuest also checks.
	/// </summary>
	public override bool AppearRequirement () {
		return !quest.isCompleted;
	}

	public override bool FinishRequirement () {
		return bool.Parse(QuestFlags.GetFlag(flagId).strValue);
	}

	public override void OnQuestGo () {
		if(goToScene != Scenes.NONE){
			SceneManager.SharedManager.LoadScene(goToScene, true);
		}
	}

	public override void OnQuestStart () {
		ClearIfRepeatable();
	}

	public override void OnQuestStop () {
		ClearIfRepeatable();
	}

	public override void OnFinishRequirementMeet () {
		ClearIfRepeatable();
	}

	private void ClearIfRepeatable () {
		if(quest.canRepeat){
			QuestFlags.SetFlag(flagId, false);
		}
	}
}
