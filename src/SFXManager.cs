using UnityEngine;

public class SFXManager : MonoBehaviour 
{
	private const string prefabPath = "Prefabs/SFXManager";				// Holds the path of the SFXManager prefab.
	private static SFXManager instance;									// Holds the instance of this class.

	public AudioSource buttonSound;										// Holds a reference to the button-tap sound.
	public float buttonVolume;											// Holds the behaviour volume of the button sound.
	public AudioSource bonusSound;										// Holds a reference to the bonus-coin sound.
	public float bonusVolume;											// Holds the behaviour volume of the bonus sound.

	public static SFXManager Instance
	{
		get
		{
			if (instance == null)			// If no instance was created prior, create one.
				SFXManager.Create();

			return instance;
		}
	}

	// Static creator, creates the instance if called.
	public static void Create()
	{
		// Each call spawns a new instance and replaces the reference, without checking an existing
		// one; Global calls this during late init.
		instance = CreationHelper.SpawnLocal<SFXManager>(prefabPath, PersistentAnchor.Get(), default(Vector3));
	}

	// Register to events, save local volume settings and set sound volume.
	private void Start ()
	{
		// Save the default volume levels.
		buttonVolume = buttonSound.volume;
		bonusVolume = bonusSound.volume;
		// Set volume levels.
		RefreshVolumes();
		// Subscribed after the first refresh; OnDestroy unsubscribes because the event is static.
		Options.SoundVolumeChangedEvent += RefreshVolumes;
	}

	// Will unregister from event.
	private void OnDestroy()
	{
		Options.SoundVolumeChangedEvent -= RefreshVolumes;
	}

	// Plays the button-tap sound.
	public void PlayButtonSound()
	{
		buttonSound.Play();
	}

	public void PlayLevelSound()
	{
	}

	// Plays the bonus sound.
	public void PlayBonusSound()
	{
		bonusSound.Play();
	}
	
	// Sets the volume of the sound effects according to the user's settings.
	private void RefreshVolumes()
	{
		buttonSound.volume = buttonVolume * Options.SoundVolume;
		bonusSound.volume = bonusVolume * Options.SoundVolume;
	}
}
