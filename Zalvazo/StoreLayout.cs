/*
 * Serializable store entry settings: a coming-soon flag, a display order defaulting to 100, and
 * tutorial sequences.
 */
using System.Collections.Generic;
using dkprotocol;

[System.Serializable]
public class StoreLayout
{
	public bool coming_soon;
	public int display_order = 100;
	public List<TutorialSequenceID> tutorial_sequences;
	
	public StoreLayout()
	{
	}
}
