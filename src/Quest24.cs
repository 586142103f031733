/*
 * Quest that asks for one completion of a randomly picked job and pays half that job's reward.
 * Quest flag 11 holds the picked job's activityId and flag 12 counts completions; Quest25 and
 * Quest26 use the same flag numbers. The quest is hidden while quest 125 or 126 is current. Both
 * flags are cleared when it stops or is finished.
 */
using UnityEngine;

/// <summary>
/// Finish a random job 1 time, reward is half of the job's reward
/// </summary>
public class Quest24 : QuestAction {

	public override bool AppearRequirement () {
		//若存在任务9或者任务10，不显示本任务

		if(Quests.currentQuests.Contains(Quests.GetQuest(125))){
			return false;
		}else if(Quests.currentQuests.Contains(Quests.GetQuest(126))){
			return false;
		}
		//初始化flag
		if(QuestFlags.GetFlag(11).intValue == 0){
			// A job is picked only while flag 11 is 0, so repeated checks keep the same job. If no
			// job is returned, the flag stays 0 and the quest does not appear.
			Job j = Jobs.getRandomJob();
			if(j != null)
				QuestFlags.SetFlag(11, j.activityId);
		}
		return QuestFlags.GetFlag(11).intValue == 0 ? false : true; 
	}

	public override bool FinishRequirement () {
		return QuestFlags.GetFlag(12).intValue >= 1; 
	}

	public override void OnQuestGo () {
		//跳转到jobs页面
		SceneManager.SharedManager.LoadScene(Scenes.JOB, true);

	}
	
	public override void OnQuestStart () {

		// Only the count is reset; the job chosen in AppearRequirement is kept.
		QuestFlags.SetFlag(12,0);
	

	}
	
	public override void OnQuestStop () {
		QuestFlags.SetFlag(11, 0);
		QuestFlags.SetFlag(12, 0);


	}
	
	public override void OnFinishRequirementMeet () {


		QuestFlags.SetFlag(11, 0);
		QuestFlags.SetFlag(12, 0);

	}
	
	public override string GetQuestDescription () {
		
		string desc = Language.Get(quest.description)
			.Replace("%1", getTimeStringBySeconds(Jobs.getJob(QuestFlags.GetFlag(11).intValue).timeRequired))//job time requirement
			.Replace("%2", Language.Get("job_job" + int.Parse(Jobs.getJob(QuestFlags.GetFlag(11).intValue).visibleForSkill)))//job name
			.Replace("%3", "1");//count of quest time 
		
		return desc;
	}
	
	public override string GetQuestProgress () {
		string progress = QuestFlags.GetFlag(12).intValue + "/" + 1; 
		return progress;
	}
	
	public override Reward GetQuestReward () {
		float k = 0.5f;
		Reward reward = new Reward(999, -1, 0,0,0,0,string.Empty, new Skill(new int[Skill.skillTypes]));
		Reward jobReward = Rewards.getReward (Jobs.getJob (QuestFlags.GetFlag (11).intValue).rewardId);
		// Each field is truncated after scaling: 25 coins * 0.5 = 12.5 gives 12.
		reward.coins = (int)(jobReward.coins * k);
		reward.gems = (int)(jobReward.gems * k);
		reward.exp = (int)(jobReward.exp * k);
		reward.energy = (int)(jobReward.energy * k);

		return reward;
	}

	private string getTimeStringBySeconds(int sec){
		
		
		// Below one hour the time shows whole minutes, otherwise whole hours: 90 gives 1 min, 5400
		// gives 1 hour.
		if(sec<3600){
			int time = sec / 60;
			return time + " " + Language.Get("quest_mins");
		}else{
			int time = sec / 3600;
			return time + " " + Language.Get("quest_hours");
		}
		
	}


}
