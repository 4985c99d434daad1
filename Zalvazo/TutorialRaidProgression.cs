/*
 * Wraps a single list of PVERaid entries in raid_progression.
 */
using System.Collections.Generic;

public class TutorialRaidProgression
{
	public List<PVERaid> raid_progression;
}
