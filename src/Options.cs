/*
 * Keeps the player's audio, steering, camera, speed-unit and gyro settings in static fields,
 * loading them from PlayerPrefs with defaults and writing them back in Save. Setters raise a
 * change event so that listeners can react. The steering, camera, speed-unit and gyro setters also
 * save at once. The two volume setters and Mute only fire events, so their values reach disk only
 * when a later Save runs.
 */
using System;
using UnityEngine;
using EventExtensions;

public static class Options 
{
	// Options PlayerPrefs keys.
	private const string musicVolumePrefsKey = "OptionsMusicVol";
	private const string soundVolumePrefsKey = "OptionsSoundVol";
	private const string steeringMethodPrefsKey = "SteeringMethod";
	private const string cameraModePrefsKey = "CameraMode";
	private const string speedUnitsPrefsKey = "SpeedDisplayUnits";
	private const string gyroSensitivityPrefsKey = "OptionsGyroSens";
	
	// Default values.
	private const float defaultMusicVolume = 0.75f;
	private const float defaultSoundVolume = 0.75f;
	private const SteeringMethod defaultSteeringMethod = SteeringMethod.Tilt;
	private const CameraFollowMode defaultCameraMode = CameraFollowMode.Normal;
	private const SpeedDisplayUnits defaultSpeedUnits = SpeedDisplayUnits.KPH;
	private const float defaultGyroSensitivity = 0.45f;
	
	private static float musicVolume = defaultMusicVolume;					// Holds how loud the music should play.
	private static float soundVolume = defaultSoundVolume;					// Holds how loud the sounds should play.
	private static bool mute;												// Holds whether the sounds and music should be silent.
	private static SteeringMethod steeringMethod;							// Holds how the car is steered (left & right).
	private static CameraFollowMode cameraMode;								// Holds the follow-mode of the camera.
	private static SpeedDisplayUnits speedUnits;							// Holds the measurement unit in which we show speed..
	private static float gyroSensitivity = defaultGyroSensitivity;			// Holds the sensitivity of the gyroscope.
	
	#region Events
	
	/// <summary>
	/// Unlike the other four events, this one starts with an empty delegate, so it always has a
	/// subscriber.
	/// </summary>
	public static event EventExtensions.EventDelegate GyroSensitivityChangedEvent = delegate {};
	public static event EventExtensions.EventDelegate SteeringMethodChangedEvent;
	public static event EventExtensions.EventDelegate MusicVolumeChangedEvent;
	public static event EventExtensions.EventDelegate SoundVolumeChangedEvent;
	public static event EventExtensions.EventDelegate CameraModeChangedEvent;
	
	#endregion

	#region Public properties

	public static bool Mute 
	{ 
		get { return mute; }
		set 
		{ 
			// Mute leaves the stored volumes untouched; the getters report 0 while it is set, and
			// both volume events fire so listeners re-read the values.
			mute = value;
			
			MusicVolumeChangedEvent.Fire();
			SoundVolumeChangedEvent.Fire();
		}
	}

	public static float MusicVolume 
	{ 
		// For example, with musicVolume 0.75 and mute on, this returns 0; turning mute off brings
		// back 0.75.
		get { return mute ? 0 : musicVolume; }
		set 
		{ 
			// Assigning the value already held fires no event.
			if (musicVolume != value)
			{
				musicVolume = value;
				
				MusicVolumeChangedEvent.Fire();
			}
		}
	}

	public static float SoundVolume 
	{ 
		get { return mute ? 0 : soundVolume; }
		set 
		{
			if (soundVolume != value)
			{
				soundVolume = value;
				
				SoundVolumeChangedEvent.Fire();
			}
		}
	}

	public static SteeringMethod SteeringMethod 
	{ 
		get { return steeringMethod; }
		set 
		{
			if (steeringMethod != value)
			{
				steeringMethod = value;
				
				SteeringMethodChangedEvent.Fire();
				// Saves all six stored settings, including any volume changes made since the last
				// Save.
				Save();
			}
		}
	}

	public static bool SteeringWithTilt
	{
		get { return steeringMethod == SteeringMethod.Tilt; }
	}

	public static CameraFollowMode CameraMode
	{
		get { return cameraMode; }
		set
		{
			if (cameraMode != value)
			{
				cameraMode = value;
				
				CameraModeChangedEvent.Fire();
				Save();
			}
		}
	}
	
	public static SpeedDisplayUnits SpeedUnits
	{
		get { return speedUnits; }
		set
		{
			if (speedUnits != value)
			{
				speedUnits = value;
				
				Save();
			}
		}
	}

	public static float GyroSensitivity
	{
		get { return gyroSensitivity; }
		set
		{
			if (gyroSensitivity != value)
			{
				gyroSensitivity = value;

				GyroSensitivityChangedEvent.Fire();
				Save();
			}
		}
	}
	#endregion
	
	// Saves the options to the disk.
	public static void Save()
	{
		// Volumes are written as stored, not as the muted getter values. Mute has no key of its
		// own, so it isn't kept across Save and Load.
		PlayerPrefs.SetFloat(musicVolumePrefsKey, musicVolume);
		PlayerPrefs.SetFloat(soundVolumePrefsKey, soundVolume);
		PlayerPrefs.SetInt(steeringMethodPrefsKey, (int)steeringMethod);
		PlayerPrefs.SetInt(cameraModePrefsKey, (int)cameraMode);
		PlayerPrefs.SetInt(speedUnitsPrefsKey, (int)speedUnits);
		PlayerPrefs.SetFloat(gyroSensitivityPrefsKey, gyroSensitivity);
		PlayerPrefs.Save();
	}
	
	// Resets the options to its' default values.
	public static void Reset()
	{
		// Writes the fields directly instead of through the properties, so no change events fire
		// and nothing is saved until Save runs.
		musicVolume = defaultMusicVolume;
		soundVolume = defaultSoundVolume;
		steeringMethod = defaultSteeringMethod;

		// Tilt is the default, but a device where Device.CanTilt() is false falls back to button
		// steering.
		if (steeringMethod == SteeringMethod.Tilt && !Device.CanTilt())
			steeringMethod = SteeringMethod.Buttons;

		cameraMode = defaultCameraMode;
		speedUnits = defaultSpeedUnits;
		gyroSensitivity = defaultGyroSensitivity;
	}
	
	// Loads the options from PlayerPrefs.
	public static void Load()
	{
		// If any read throws, Reset puts every option back to its default, including the options
		// already read.
		try
		{
			// Each read falls back to its default when the key is absent. Volumes are clamped to
			// 0..1, so a stored 1.4 loads as 1.
			musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(musicVolumePrefsKey, defaultMusicVolume));
			soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(soundVolumePrefsKey, defaultSoundVolume));

			// Enums are stored as their int values, so reordering enum members changes what saved
			// values load as.
			steeringMethod = (SteeringMethod)PlayerPrefs.GetInt(steeringMethodPrefsKey, (int)defaultSteeringMethod);

			// Uses the same tilt fallback as Reset, so a saved Tilt choice becomes Buttons on a
			// device that can't tilt.
			if (steeringMethod == SteeringMethod.Tilt && !Device.CanTilt())
				steeringMethod = SteeringMethod.Buttons;

			cameraMode = (CameraFollowMode)PlayerPrefs.GetInt(cameraModePrefsKey, (int)defaultCameraMode);
			speedUnits = (SpeedDisplayUnits)PlayerPrefs.GetInt(speedUnitsPrefsKey, (int)defaultSpeedUnits);

			// Unlike the volumes, gyro sensitivity is loaded without clamping.
			gyroSensitivity = PlayerPrefs.GetFloat(gyroSensitivityPrefsKey, defaultGyroSensitivity);
		}
		catch (Exception)
		{
			// Value not found, i.e. Options.Reset()
			Reset();
		}
	}
}
