/*
 * Runs the menu's 3D car showcase. Show and Hide slide the camera viewport in from the left or out
 * to the right while an overlay fades; DoCameraFade drives this each frame. ToggleShowcaseMode
 * switches between two views. In the normal view the car eases back to angle 0 and then spins
 * slowly while the camera orbits. In the close-up view, drags spin the car with decaying speed.
 * The camera moves between views while the overlay is black.
 */
using UnityEngine;
using MoPubLib;

public class MenuCarShowcase : MonoBehaviour
{
	private enum State
	{
		Idle,
		Showing,
		Hiding
	}

	private Color overlayColorFrom = Color.black;
	private Color overlayColorTo = new Color(0, 0, 0, 0);
	
	public MenuCar[] cars;
	private MenuCar currentCar;
	
	public Transform rotator;
	private float currentAngle;
	private Vector3 currentRotation;

	public GameObject overlay;
	public Material overlayMaterial;
	private float overlayProgress = 0;
	
	private State currentState = State.Idle;
	
	public Camera cam;
	private Rect camRect;

	private Animator camAnim;

	public GameObject cameraAnchor;

	public Transform normalModePoint;
	public Transform showcaseModePoint;

	private float normalFov = 38;
	private float showcaseFov = 25;
	private bool isShowcaseMode = false;
	private bool isNewCarMode = false;

	private float rotationSpeed = 0;
	private bool isRotating = false;
	private bool normalModeSpinEnabled = false;
	private float normalModeSpinSpeedFactor = 1;

	private bool initialized = false;

	public float idleRotationSpeed = 2;
	public float idleCameraRotationSpeed = 2;

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		// Guarded, so the calls from Awake and ToggleShowcaseMode scale the children only once.
		if (!initialized)
		{
			// The aspect relative to 16:9 is pulled 30 percent toward 1. A raw aspect of 4/3 gives
			// 0.75, and the factor becomes 0.825.
			float factor = Mathf.Lerp((Device.ScreenAspectRaw) / (16f/9), 1, 0.3f);
			foreach (Transform child in transform)
			{
				child.localScale *= factor;
			}
			
			currentRotation = rotator.localEulerAngles;

			cameraAnchor.transform.SetLocalEulerY(194);

			camRect = cam.rect;
			camAnim = cam.GetComponent<Animator>();

			initialized = true;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		currentState = State.Showing;
		overlayMaterial.color = overlayColorFrom;
		overlay.SetActive(true);
		overlayProgress = 0;
	}

	private void ShowFinished()
	{
		currentState = State.Idle;
		overlay.SetActive(false);
	}

	public void ShowCar(CarModel model)
	{
		// Each case indexes the array directly, so Car10 needs at least ten entries. Any model not
		// listed shows the first car.
		MenuCar newCar = cars[0];
		switch (model)
		{
			case CarModel.Car1 : newCar = cars[0]; break;
			case CarModel.Car2 : newCar = cars[1]; break;
			case CarModel.Car3 : newCar = cars[2]; break;
			case CarModel.Car4 : newCar = cars[3]; break;
			case CarModel.Car5 : newCar = cars[4]; break;
			case CarModel.Car6 : newCar = cars[5]; break;
			case CarModel.Car7 : newCar = cars[6]; break;
			case CarModel.Car8 : newCar = cars[7]; break;
			case CarModel.Car9 : newCar = cars[8]; break;
			case CarModel.Car10 : newCar = cars[9]; break;
		}
		
		if (currentCar)
		{
			currentCar.Hide();
		}
		
		currentCar = newCar;
		currentCar.Show();
	}

	public void SetColor(Color color)
	{
		// ShowCar must have run first, since currentCar starts unset.
		currentCar.SetColor(color);
	}

	public void Hide()
	{
		// overlayProgress isn't reset. DoCameraFade counts it down from its current value, which
		// is 1 after Show finishes.
		currentState = State.Hiding;
		overlayMaterial.color = overlayColorTo;
		overlay.SetActive(true);
	}

	private void HideFinished()
	{
		currentState = State.Idle;
		gameObject.SetActive(false);
		cameraAnchor.transform.SetLocalEulerY(194);
	}

	public void ToggleShowcaseMode(bool enable, float time, bool newCarSpin = false)
	{
		iTween.Stop(cam.gameObject);
		iTween.Stop(gameObject);
		iTween.Stop(overlay);

		Init();
		
		PlayerInfoBar.instance.IsShopAllowed = !enable;

		if (enable)
		{
			overlay.SetActive(true);
			if (!newCarSpin)
			{
				// With time 1.5 the overlay is black at 0.75 s, when the camera jumps to the
				// showcase point, and fades clear from 1.0 s to about 1.5 s.
				iTween.ColorTo(overlay, iTween.Hash("color", new Color(0f, 0, 0, 1), "time", time/2, "oncompletetarget", gameObject, "oncomplete", "OverlayFadeInComplete"));
				iTween.ColorTo(overlay, iTween.Hash("color", new Color(0f, 0, 0, 0), "time", time/3, "delay", time*0.666f, "oncompletetarget", gameObject, "oncomplete", "DisableOverlay"));
			}
			else
			{
				// A new car spin skips the fades. It starts from anchor angle 250, with the camera
				// animator reset and running.
				cameraAnchor.transform.SetLocalEulerY(250);
			}
			isNewCarMode = newCarSpin;
			isShowcaseMode = true;
			rotationSpeed = 0;
			if (newCarSpin)
			{
				camAnim.enabled = true;
				camAnim.SetTrigger("Reset");
				camAnim.speed = 1;
			}
			else
			{
				camAnim.speed = 0;
				camAnim.enabled = false;
			}
		}
		else
		{
			isShowcaseMode = false;
			camAnim.enabled = false;
			// Halves the camera orbit speed. DoRotation raises it back to full over half a second.
			normalModeSpinSpeedFactor = 0.5f;
			overlay.SetActive(true);
			iTween.ColorTo(overlay, iTween.Hash("color", new Color(0f, 0, 0, 1), "time", time/2, "oncompletetarget", gameObject, "oncomplete", "OverlayFadeOutComplete"));
			iTween.ColorTo(overlay, iTween.Hash("color", new Color(0f, 0, 0, 0), "time", time/3, "delay", time*0.666f, "oncompletetarget", gameObject, "oncomplete", "DisableOverlay"));
		}
	}

	private void DisableOverlay()
	{
		overlay.SetActive(false);
	}

	private void OverlayFadeInComplete()
	{
		cam.transform.localPosition = showcaseModePoint.localPosition;
		cam.transform.localEulerAngles = showcaseModePoint.localEulerAngles;
		cam.fieldOfView = showcaseFov;
		if (!isNewCarMode)
		{
			cameraAnchor.transform.SetLocalEulerY(300);
		}
		rotator.transform.SetLocalEulerY(96);
		currentRotation.y = 96;
	}

	private void OverlayFadeOutComplete()
	{
		cam.transform.localPosition = normalModePoint.localPosition;
		cam.transform.localEulerAngles = normalModePoint.localEulerAngles;
		cam.fieldOfView = normalFov;
		cameraAnchor.transform.SetLocalEulerY(194);
		normalModeSpinEnabled = false;
	}

	private void ChangeFov(float value)
	{
		cam.fieldOfView = value;
	}

	public void StartRotating()
	{
		isRotating = true;
	}

	public void Rotate(Vector2 delta)
	{
		// A drag of 1 percent of screen width changes the speed by 20 degrees per second, with the
		// opposite sign.
		rotationSpeed -= delta.x * 2000;
	}

	public void StopRotating()
	{
		isRotating = false;
	}
	
	public void StopNewCarMode()
	{
		isNewCarMode = false;
	}

	void Update()
	{
		DoRotation();
		DoCameraFade();
	}

	private void DoRotation()
	{
		if (isNewCarMode)
		{
			// Reset every frame, so the decay below never lasts in new car mode.
			rotationSpeed = 7;
		}
		if (isShowcaseMode)
		{
			if (Mathf.Abs(rotationSpeed) > 0.1f)
			{
				currentRotation.y += rotationSpeed * Time.deltaTime;
				rotator.localEulerAngles = currentRotation;
		
				// Decays per frame, and faster while touched: a speed of 20 becomes 14 when held
				// or 19 when free. Rotation stops below 0.1.
				rotationSpeed *= isRotating ? 0.7f : 0.95f;
			}
		}
		else
		{
			if (!normalModeSpinEnabled)
			{
				// Eases the car back to 0 first. Within 1 degree, the idle spin starts with the
				// camera orbit at half speed.
				if (Mathf.Abs(currentRotation.y) > 1)
				{
					currentRotation.y = Mathf.LerpAngle(currentRotation.y, 0, Time.deltaTime * 3f);
					rotator.localEulerAngles = currentRotation;
				}
				else
				{
					normalModeSpinEnabled = true;
					normalModeSpinSpeedFactor = 0.5f;
				}
			}
			else
			{
				if (idleRotationSpeed > 0.001f)
				{
					currentRotation.y += idleRotationSpeed * Time.deltaTime;
					rotator.localEulerAngles = currentRotation;
				}
			}
			normalModeSpinSpeedFactor += Time.deltaTime;
			if (normalModeSpinSpeedFactor > 1)
			{
				normalModeSpinSpeedFactor = 1;
			}
			cameraAnchor.transform.AddLocalEulerY(idleCameraRotationSpeed * normalModeSpinSpeedFactor * Time.deltaTime);
		}
	}

	private void DoCameraFade()
	{
		if (currentState != State.Idle)
		{
			if (currentState == State.Showing)
			{
				overlayProgress += Time.deltaTime * 2;
				if (overlayProgress > 1)
				{
					overlayProgress = 1;
					ShowFinished();
				}
				// Viewport x goes from -1 to 0. Progress 0.5 gives -1 + sin(pi/4), about -0.29.
				camRect.x = easeOutSine(-1, 0, overlayProgress);
			}
			else
			{
				overlayProgress -= Time.deltaTime * 2;
				if (overlayProgress < 0)
				{
					overlayProgress = 0;
					HideFinished();
				}
				// 1 - progress rises from 0 to 1, sliding x from 0 off to 1 on the right.
				camRect.x = easeInSine(0, 1, 1 - overlayProgress);
			}
			overlayMaterial.color = Color.Lerp(overlayColorFrom, overlayColorTo, overlayProgress);
			cam.rect = camRect;
		}
	}

	private float easeOutSine(float start, float end, float value)
	{
		end -= start;
		return end * Mathf.Sin(value / 1 * (Mathf.PI * 0.5f)) + start;
	}

	private float easeInSine(float start, float end, float value)
	{
		end -= start;
		return -end * Mathf.Cos(value/1 * (Mathf.PI * 0.5f)) + end + start;
	}
}
