/*
 * Settings for a status effect: duration stacking, counter limit, reapplication and behaviors.
 */
using System.Collections.Generic;

public class StatusData
{
	public string status_name;
	public bool add_duration;
	public int max_counters;
	public bool reapply;
	public List<IBehaviorHack> behaviors = new List<IBehaviorHack>();
}
