/// Built-in Sink types, used in AK::IAkPlatformContext::GetSink().
public enum AkSinkType
{
	/// <summary>
	/// Members number from 0 in order, Main 0 and Dummy 1, so the count entry lands on 2.
	/// </summary>
	AkSink_Main,		///< Main output sink for the game. Only one sink of this type can exist per game.
	AkSink_Dummy,		///< Dummy output sink. Use to discard audio output. There may exist more than one sink of this type.
	AkSink_NumSinkTypes	///< Do not use: number of built-in types.
}
