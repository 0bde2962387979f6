/// <summary>
/// Colours of the long menu buttons (SpriteManager.GetLongButton).
/// </summary>
public enum MenuButtonColor
{
	Green,
	Orange
}
