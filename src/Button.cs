using UnityEngine;

/// <summary>
/// Sends methodToCall to control when the finger lifts.
/// </summary>
public class Button : Touchable
{
	public MonoBehaviour control;
	public string methodToCall;

	public override void OnTouchUp()
	{
		control.SendMessage(methodToCall);
	}
}
