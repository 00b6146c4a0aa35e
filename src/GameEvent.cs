namespace dfs
{
	/// <summary>
	/// An event the race passes to its objects by message (OnGameStart, OnGamePause, OnGameResume,
	/// OnGameEnd, with GAME_FINISHED or TIME_UP); the receivers take it as a DMEvent.
	/// </summary>
	public class DMEvent
	{
		public string type;

		public DMEvent( string type )
		{
			this.type = type;
		}
	}

	/// <summary>
	/// The race's events, named by these types.
	/// </summary>
	public class GameEvent : DMEvent
	{
		public const string START_GAME = "START_GAME";
		public const string PAUSE_GAME = "PAUSE_GAME";
		public const string RESUME_GAME = "RESUME_GAME";
		public const string GAME_FINISHED = "GAME_FINISHED";
		public const string TIME_UP = "TIME_UP";
		public const string PRACTICE_END = "PRACTICE_END";

		public GameEvent( string type ) : base( type )
		{
		}
	}
}
