/// <summary>
/// How the race camera follows the car.
/// </summary>
public enum CameraFollowMode
{
	Normal,
	Immersive
}
