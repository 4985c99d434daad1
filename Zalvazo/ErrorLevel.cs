/// Type of error message. See <tt>\ref soundengine_errormessages</tt>.
public enum ErrorLevel
{
	ErrorLevel_Message = 1,	/// Message.
	ErrorLevel_Error = 2,	/// Error.
	/// <summary>
	/// Value 3 is the bitwise OR of Message (1) and Error (2).
	/// </summary>
	ErrorLevel_All = 3		/// Message + Error.
} 
