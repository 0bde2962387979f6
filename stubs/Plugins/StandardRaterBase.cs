// Stand-in for the rater library's base: shows the rate-the-game window through the game's own
// delegate, once a run, when the player has played enough.
using System;

namespace MIVEFEN.Rater.Standard
{
	public abstract class StandardRaterBase<T> where T : StandardRaterBase<T>, new()
	{
		private const int MinSessions = 2;
		private const int MinGames = 3;
		private const int MinBalance = 1;

		private static T instance;

		private Func<int> session, games, balance, wonInARow;
		private Func<bool> canShow;
		private Action show;
		private bool shown;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}

		public abstract void Init();

		protected void Init(Func<int> session, Func<int> games, Func<int> balance, Func<int> wonInARow, Func<bool> canShow, Action show)
		{
			this.session = session;
			this.games = games;
			this.balance = balance;
			this.wonInARow = wonInARow;
			this.canShow = canShow;
			this.show = show;
		}

		public void Show(string eventName)
		{
			if (shown || show == null)
			{
				return;
			}
			if (session() >= MinSessions && games() >= MinGames && balance() >= MinBalance && canShow())
			{
				shown = true;
				show();
			}
		}
	}
}
