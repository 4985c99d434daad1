/// Fade curve interpolation equations
public enum AkCurveInterpolation
{
	AkCurveInterpolation_Log3 = 0,
	AkCurveInterpolation_Sine,
	AkCurveInterpolation_Log1,
	AkCurveInterpolation_InvSCurve,
	AkCurveInterpolation_Linear,
	AkCurveInterpolation_SCurve,
	AkCurveInterpolation_Exp1,
	AkCurveInterpolation_SineRecip,
	AkCurveInterpolation_Exp3,
	/// <summary>
	/// An alias equal to Exp3 (8) that marks the last real fade curve; Constant therefore takes 9,
	/// not 10.
	/// </summary>
	AkCurveInterpolation_LastFadeCurve = AkCurveInterpolation_Exp3,
	AkCurveInterpolation_Constant
}
