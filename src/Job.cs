using UnityEngine;

/// <summary>
/// A job: its Activities row plus the level it needs, when it expires and the skill type (as text)
/// it trains and is shown for.
/// </summary>
public class Job : Activity {
	public int jobId;
	public int levelRequired;
	public int expireTime;
	public string visibleForSkill;

	public Job(int pJobId) {
		jobId = pJobId;
	}
}
