/// <summary>
/// Wwise output panning rule: speakers (0) or headphones (1).
/// </summary>
public enum AkPanningRule
{
	AkPanningRule_Speakers = 0,
	AkPanningRule_Headphones = 1
}
