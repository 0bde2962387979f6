namespace EventExtensions
{
	public delegate void EventDelegate();

	public static class EventDelegateExtensions
	{
		// Raises the event; an event with no listeners is null and does nothing.
		public static void Fire(this EventDelegate eventDelegate)
		{
			if (eventDelegate != null)
			{
				eventDelegate();
			}
		}
	}
}
