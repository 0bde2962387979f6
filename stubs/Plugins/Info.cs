// Stand-in for the privacy policy library: the policy counts as accepted earlier, so each handler
// hears onClosed(true) on the first frame after it subscribes.
using System;
using System.Collections.Generic;

namespace MIVEFEN.Other
{
	public static class Info
	{
		public static class PrivacyPolicy
		{
			private static readonly List<Action<bool>> waiting = new List<Action<bool>>();

			public static event Action<bool> onClosed
			{
				add
				{
					waiting.Add(value);
					PrivacyPolicyWindow.Open();
				}
				remove
				{
					waiting.Remove(value);
				}
			}

			internal static void Close()
			{
				Action<bool>[] handlers = waiting.ToArray();
				waiting.Clear();
				foreach (Action<bool> handler in handlers)
				{
					handler(true);
				}
			}
		}
	}
}
