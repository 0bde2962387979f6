// Stand-in for the iTween tweening library: each tween is a component added to its target that
// waits "delay", moves its value linearly over "time" (easing is not modelled), then sends
// "oncomplete" to "oncompletetarget" (the target itself by default).
using System;
using System.Collections;
using UnityEngine;

namespace MoPubLib
{
	public class iTween : MonoBehaviour
	{
		public enum EaseType { easeOutBack, easeInBack, easeInCubic, easeInQuint, easeOutSine, easeInSine, easeInOutSine }
		public enum LoopType { none, pingPong }

		private enum Kind { Move, Scale, Rotate, Tint }

		private Kind kind;
		private Hashtable args;
		private float delay, time, elapsed;
		private bool unscaled, isLocal, running;
		private LoopType loopType;
		private Vector3 from, to;
		private Color fromColor, toColor;

		public static Hashtable Hash(params object[] args)
		{
			Hashtable table = new Hashtable();
			// An odd trailing argument is dropped silently here; iTween's Hash logs an error and
			// returns null for an odd count instead.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				table[args[i]] = args[i + 1];
			}
			return table;
		}

		public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
		public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
		public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Tint); }
		public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Tint); }

		// Keys x, y, z in full turns.
		public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

		public static void FadeTo(GameObject target, float alpha, float time)
		{
			Launch(target, Hash("amount", alpha, "time", time), Kind.Tint);
		}

		// Jumps to the given scale, then goes back to the original one.
		public static void ScaleFrom(GameObject target, Vector3 scale, float time)
		{
			Vector3 original = target.transform.localScale;
			target.transform.localScale = scale;
			Launch(target, Hash("scale", original, "time", time), Kind.Scale);
		}

		// Removes the target's tweens without sending their oncomplete.
		public static void Stop(GameObject target)
		{
			foreach (iTween tween in TweensOn(target))
			{
				tween.Kill();
			}
		}

		private static void Launch(GameObject target, Hashtable args, Kind kind)
		{
			iTween tween = target.AddComponent<iTween>();
			tween.kind = kind;
			tween.args = args;
			tween.delay = Number(args, "delay", 0f);
			tween.time = Number(args, "time", 1f);
			tween.unscaled = Equals(args["ignoretimescale"], true);
			tween.isLocal = Equals(args["islocal"], true);
			tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		}

		private static float Number(Hashtable args, string key, float fallback)
		{
			return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
		}

		private static iTween[] TweensOn(GameObject target)
		{
			return Array.FindAll(target.GetComponentsInChildren<iTween>(true), t => t.gameObject == target);
		}

		private void Kill()
		{
			running = false;
			enabled = false;
			Destroy(this);
		}

		private void Update()
		{
			elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			if (!running)
			{
				if (elapsed < delay)
				{
					return;
				}
				Begin();
			}

			float progress = time > 0f ? (elapsed - delay) / time : 1f;
			if (loopType == LoopType.none && progress >= 1f)
			{
				Apply(1f);
				Finish();
				return;
			}
			if (loopType == LoopType.pingPong)
			{
				progress %= 2f;
				if (progress > 1f)
				{
					progress = 2f - progress;
				}
			}
			Apply(progress);
		}

		// Reads the start value once the delay is over; a running tween of the same kind gives way.
		private void Begin()
		{
			running = true;
			foreach (iTween other in TweensOn(gameObject))
			{
				if (other != this && other.running && other.kind == kind)
				{
					other.Kill();
				}
			}

			switch (kind)
			{
				case Kind.Move:
					from = isLocal ? transform.localPosition : transform.position;
					// Only the x, y and z keys are read; a "position" key, which iTween's MoveTo
					// also accepts, is ignored, leaving the target where it is.
					to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
					break;
				case Kind.Scale:
					from = transform.localScale;
					to = (Vector3)args["scale"];
					break;
				case Kind.Rotate:
					// Turns about the local axes, as the game's single-axis rotations do in self space.
					from = transform.localEulerAngles;
					to = from + new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f)) * 360f;
					break;
				case Kind.Tint:
					// Only the target's own renderer is tinted, and an object without one keeps
					// its colour; iTween's ColorTo and FadeTo also reach the children by default
					// and can tint lights and GUI elements.
					if (renderer != null)
					{
						fromColor = renderer.material.color;
						toColor = args.Contains("color") ? (Color)args["color"] : fromColor;
						if (args.Contains("amount"))
						{
							toColor.a = Number(args, "amount", 0f);
						}
					}
					break;
			}
		}

		private void Apply(float progress)
		{
			Vector3 value = from + (to - from) * progress;
			switch (kind)
			{
				case Kind.Move:
					if (isLocal)
					{
						transform.localPosition = value;
					}
					else
					{
						transform.position = value;
					}
					break;
				case Kind.Scale:
					transform.localScale = value;
					break;
				case Kind.Rotate:
					transform.localEulerAngles = value;
					break;
				case Kind.Tint:
					if (renderer != null)
					{
						renderer.material.color = Color.Lerp(fromColor, toColor, progress);
					}
					break;
			}
		}

		private void Finish()
		{
			Kill();
			string message = args["oncomplete"] as string;
			if (message != null)
			{
				GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
				receiver.SendMessage(message);
			}
		}
	}
}
