/*
 * Hands out the menu's sprites through one shared instance that is made on first use. Single
 * sprites are named fields, and the car, trophy and long-button sprites are arrays built from
 * their enums and looked up by casting the enum value to an index. Every sprite is a blank with
 * only its name set.
 */
using System;
using UnityEngine;

/// <summary>
/// The menu's sprites: blank placeholders that carry only their names.
/// </summary>
public class SpriteManager
{
	private static SpriteManager instance;

	/// <summary>
	/// The instance is made on the first access and kept for the whole run, so the field
	/// initializers below run only then.
	/// </summary>
	public static SpriteManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SpriteManager();
			}
			return instance;
		}
	}

	public Sprite menuButtonLongGray = Blank("menuButtonLongGray");
	public Sprite menuSquareButtonGray = Blank("menuSquareButtonGray");
	public Sprite menuSquareButtonGreen = Blank("menuSquareButtonGreen");
	public Sprite menuGoldLight = Blank("menuGoldLight");
	public Sprite menuGoldDark = Blank("menuGoldDark");
	public Sprite menuVipLight = Blank("menuVipLight");
	public Sprite menuVipDark = Blank("menuVipDark");
	public Sprite menuIconLockedLight = Blank("menuIconLockedLight");
	public Sprite menuIconLockedDark = Blank("menuIconLockedDark");
	public Sprite menuIconPlayLight = Blank("menuIconPlayLight");
	public Sprite menuLightGreen = Blank("menuLightGreen");
	public Sprite menuLightOrange = Blank("menuLightOrange");
	public Sprite menuLightRed = Blank("menuLightRed");
	public Sprite modePicClassic = Blank("modePicClassic");
	public Sprite modePicDuel = Blank("modePicDuel");
	public Sprite modePicCheckpoints = Blank("modePicCheckpoints");
	public Sprite modePicElimination = Blank("modePicElimination");

	private Sprite[] carSprites = Blanks(typeof(CarModel), "carPic");
	private Sprite[] trophyIcons = Blanks(typeof(GoalTrophy), "trophy");
	private Sprite[] longButtons = Blanks(typeof(MenuButtonColor), "menuButtonLong");

	public Sprite GetCarSprite(CarModel model)
	{
		// The cast works as an index because Blanks made one entry per enum name in value order,
		// so value 0 gives carSprites[0].
		return carSprites[(int)model];
	}

	public Sprite GetTrophyIcon(GoalTrophy trophy)
	{
		return trophyIcons[(int)trophy];
	}

	public Sprite GetLongButton(MenuButtonColor color)
	{
		return longButtons[(int)color];
	}

	private static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	// One sprite per value of a zero-based enum, named prefix + value name.
	private static Sprite[] Blanks(Type enumType, string prefix)
	{
		// Enum.GetNames orders the names by underlying value, so names[i] belongs to the value i
		// when the enum counts up from 0 without gaps.
		string[] names = Enum.GetNames(enumType);
		Sprite[] sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			sprites[i] = Blank(prefix + names[i]);
		}
		return sprites;
	}
}
