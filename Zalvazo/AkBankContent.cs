/// <summary>
/// Chooses whether a Wwise SoundBank load takes only structure (0) or all content.
/// </summary>
public enum AkBankContent
{
	/// Load from the SoundBank only the structural information on Events, Actions, Dialogue Events, etc.
	AkBankContent_StructureOnly = 0,
	/// Loads all SoundBank contents.
	AkBankContent_All,
}
