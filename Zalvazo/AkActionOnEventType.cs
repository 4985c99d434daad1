/// <summary>
/// Wwise actions that can be applied to an event: stop, pause, resume or break.
/// </summary>
public enum AkActionOnEventType
{
	AkActionOnEventType_Stop,
	AkActionOnEventType_Pause,
	AkActionOnEventType_Resume,
	AkActionOnEventType_Break
}
