/// <summary>
/// Wwise dynamic sequence modes: sample-accurate (0) or normal transition (1).
/// </summary>
public enum DynamicSequenceType
{
	DynamicSequenceType_SampleAccurate = 0,
    DynamicSequenceType_NormalTransition = 1
}
