/// <summary>
/// Who asks for the reset-car button: the track or the watcher.
/// </summary>
public enum ResetSourceID
{
	Track,
	Watcher
}
