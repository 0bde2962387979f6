// Stand-in for the local notifications library's base behaviour: it schedules nothing.
using UnityEngine;

namespace MIVEFEN.Notifications.Internal
{
	public abstract class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
	{
	}
}
