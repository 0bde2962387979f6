/// <summary>
/// A garage car's status light.
/// </summary>
public enum CarReadyStatus
{
	Ready,
	NotReady,
	Error,
	Locked
}
