using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static job catalogue: initialJobsList holds the built-in jobs, jobsList whatever Load read from
/// the Jobs table joined with Activities.
/// </summary>
public class Jobs {

	public static List<Job> jobsList = new List<Job>();
	public static List<Job> initialJobsList;

	/// <summary>
	/// Eight jobs, one a tier, for each skill type that rewards 1 to 24 train: rewards 1-8 train
	/// skill 0, 9-16 skill 1 and 17-24 skill 4. A job's id, activity id and reward id are the same.
	/// </summary>
	static Jobs() {
		initialJobsList = new List<Job>();
		int[] skillTypes = { 0, 1, 4 };
		for (int s = 0; s < skillTypes.Length; s++) {
			for (int tier = 1; tier <= 8; tier++) {
				Job job = new Job(s * 8 + tier);
				job.activityId = job.jobId;
				job.sortOrder = job.jobId;
				job.title = "Job " + job.jobId;
				job.description = string.Empty;
				job.timeRequired = tier * 3600;
				job.timeLeft = job.timeRequired;
				job.gemsToFinish = tier;
				job.rewardId = job.jobId;
				job.levelRequired = 1;
				job.expireTime = 0;
				job.visibleForSkill = skillTypes[s].ToString();
				initialJobsList.Add(job);
			}
		}
	}

	/// <summary>
	/// Looks a job up by its activityId, the id quests and DLC use; null when none is loaded.
	/// </summary>
	public static Job getJob(int jobId) {
		foreach (Job job in jobsList) {
			if (job.activityId == jobId)
				return job;
		}
		return null;
	}

	/// <summary>
	/// Picks uniformly among loaded jobs; null when nothing is loaded.
	/// </summary>
	public static Job getRandomJob() {
		if (jobsList.Count > 0) {
			return jobsList[Random.Range(0, jobsList.Count)];
		}
		return null;
	}

	/// <summary>
	/// Writes every loaded job as a Jobs row and an Activities row keyed by its activityId; does
	/// nothing until the database manager reports it is initialized.
	/// </summary>
	public static void Save() {
		if (!DatabaseManager.SharedManager.IsInitialized) {
			return;
		}
		foreach (Job job in jobsList) {
			DatabaseManager.SharedManager.Save("INSERT OR REPLACE INTO Jobs (jobId, activityId, sortOrder, levelRequired, expireTime, visibleForSkill) VALUES (?, ?, ?, ?, ?, ?)",
				job.jobId, job.activityId, job.sortOrder, job.levelRequired, job.expireTime, job.visibleForSkill);
			DatabaseManager.SharedManager.Save("INSERT OR REPLACE INTO Activities (activityId, title, description, timeRequired, timeLeft, gemsToFinish, rewardId) VALUES (?, ?, ?, ?, ?, ?, ?)",
				job.activityId, job.title, job.description, job.timeRequired, job.timeLeft, job.gemsToFinish, job.rewardId);
		}
	}

	/// <summary>
	/// Rebuilds the list from Jobs joined with Activities, ordered by sortOrder ascending.
	/// </summary>
	public static void Load() {
		jobsList.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Jobs INNER JOIN Activities ON (Jobs.activityId = Activities.activityId) ORDER BY sortOrder ASC");
		while (query.Step()) {
			Job job = new Job(query.GetInteger("jobId"));
			job.activityId = query.GetInteger("activityId");
			job.sortOrder = query.GetInteger("sortOrder");
			job.title = query.GetString("title");
			job.description = query.GetString("description");
			job.timeRequired = query.GetInteger("timeRequired");
			job.timeLeft = query.GetInteger("timeLeft");
			job.gemsToFinish = query.GetInteger("gemsToFinish");
			job.rewardId = query.GetInteger("rewardId");
			job.levelRequired = query.GetInteger("levelRequired");
			job.expireTime = query.GetInteger("expireTime");
			job.visibleForSkill = query.GetString("visibleForSkill");
			jobsList.Add(job);
		}
		query.Release();
	}
}
