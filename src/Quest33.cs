/*
 * Quest to download the DLC upgrade: it is offered while Globals.currentDLCVersion is 0 and counts
 * as finished once that version is above 0.
 */
using UnityEngine;

/// <summary>
/// Download the DLC upgrade
/// </summary>
public class Quest33 : QuestAction {

	public override bool AppearRequirement () {

		if(Globals.currentDLCVersion == 0)
			return true;
		else
			return false;
	}

	public override bool FinishRequirement () {
		if(Globals.currentDLCVersion > 0)
			return true;
		else
			return false;
	}
	
	public override void OnQuestGo () {
		PopupManager.HideAllPopup();
		// Shows the upgrade prompt when no download is running, otherwise the progress of the
		// current download.
		if(!DownloadManager.SharedManager.isDownloading){
			DownloadManager.SharedManager.AskForDLCUpgrade(false,-1,1,2,true);
		}else{
			DownloadManager.SharedManager.AskForDLCProgress(false,-1,1);
		}
	}
	
	public override void OnQuestStart () {
		//无需操作
	}
	
	public override void OnQuestStop () {
		//无需操作
	}
	
	public override void OnFinishRequirementMeet () {
		//无需操作
	}
}
