/// <summary>
/// Control A accelerates by itself; control B needs the accelerator held.
/// </summary>
public enum AccelerationType
{
	AutoAcceleration = 0,
	ManualAcceleration
}
