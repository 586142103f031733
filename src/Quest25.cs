/*
 * Quest that asks for two completions of a randomly picked job and pays the job's full reward. It
 * uses the same flags as Quest24: flag 11 for the job's activityId and flag 12 for the completion
 * count. It appears only after quest 124 has been completed at least once, and only while neither
 * 124 nor 126 is current.
 */
using UnityEngine;

/// <summary>
/// Finish a random job 2 times, reward is the job's reward
/// </summary>
public class Quest25 : QuestAction {

	public override bool AppearRequirement () {

		//若存在任务8或者任务10，不显示本任务
		if(Quests.currentQuests.Contains(Quests.GetQuest(124))){
			return false;
		}else if(Quests.currentQuests.Contains(Quests.GetQuest(126))){
			return false;
		}
		//若任务8未完成过一次，不出现任务9
		if(!Quests.GetQuest(124).completedOnce){
			return false;
		}

		//初始化flag
		if(QuestFlags.GetFlag(11).intValue == 0){
			// Picks a job only if none is stored yet, so a job left in flag 11 is reused.
			Job j = Jobs.getRandomJob();
			if(j != null)
				QuestFlags.SetFlag(11, j.activityId);
		}
		return QuestFlags.GetFlag(11).intValue == 0 ? false : true; 
	}

	public override bool FinishRequirement () {

		return QuestFlags.GetFlag(12).intValue >= 2; 
	}

	public override void OnQuestGo () {
		//跳转到jobs页面
		SceneManager.SharedManager.LoadScene(Scenes.JOB, true);
	}
	
	public override void OnQuestStart () {
		QuestFlags.SetFlag(12,0);

		
	}
	
	public override void OnQuestStop () {

		// Clearing flag 11 lets the next AppearRequirement pick a new job.
		QuestFlags.SetFlag(11, 0);
		QuestFlags.SetFlag(12, 0);
		
		
	}
	
	public override void OnFinishRequirementMeet () {

		
		QuestFlags.SetFlag(11, 0);
		QuestFlags.SetFlag(12, 0);
		
	}
	
	public override string GetQuestDescription () {
		
		// The job is looked up from flag 11 for both the time and the name. The name key joins
		// job_job with visibleForSkill parsed as an integer.
		string desc = Language.Get(quest.description)
			.Replace("%1", getTimeStringBySeconds(Jobs.getJob(QuestFlags.GetFlag(11).intValue).timeRequired))//job time requirement
				.Replace("%2", Language.Get("job_job" + int.Parse(Jobs.getJob(QuestFlags.GetFlag(11).intValue).visibleForSkill)))//job name
				.Replace("%3", "2");//count of quest time 
		
		return desc;
	}
	
	public override string GetQuestProgress () {

		string progress = QuestFlags.GetFlag(12).intValue + "/" + 2; 

		return progress;
	}
	
	public override Reward GetQuestReward () {

		float k = 1f;
		Reward reward = new Reward(999, -1, 0,0,0,0,string.Empty, new Skill(new int[Skill.skillTypes]));
		Reward jobReward = Rewards.getReward (Jobs.getJob (QuestFlags.GetFlag (11).intValue).rewardId);

		reward.coins = (int)(jobReward.coins * k);
		reward.gems = (int)(jobReward.gems * k);
		reward.exp = (int)(jobReward.exp * k);
		reward.energy = (int)(jobReward.energy * k);


		return reward;
	}
	
	private string getTimeStringBySeconds(int sec){
		
		if(sec<3600){
			int time = sec / 60;
			return time + " " + Language.Get("quest_mins");
		}else{
			int time = sec / 3600;
			return time + " " + Language.Get("quest_hours");
		}
		
	}
}
