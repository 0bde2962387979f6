// Stand-in for the privacy policy window: a hidden behaviour that closes it as accepted on its
// next frame.
using UnityEngine;

namespace MIVEFEN.Other
{
	internal class PrivacyPolicyWindow : MonoBehaviour
	{
		private static PrivacyPolicyWindow instance;

		internal static void Open()
		{
			if (instance == null)
			{
				instance = CreationHelper.SpawnScriptInstance<PrivacyPolicyWindow>(PersistentAnchor.Get());
			}
		}

		private void Update()
		{
			Info.PrivacyPolicy.Close();
		}
	}
}
