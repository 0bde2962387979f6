/// <summary>
/// A car's state on the car details pane, which picks its buttons.
/// </summary>
public enum CarState
{
	Locked,
	Unlocked,
	Ready,
	Repairable,
	BeingRepaired
}
