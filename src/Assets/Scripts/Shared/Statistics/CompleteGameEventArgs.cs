/*
 * Carries a finished game's duration to OnGameComplete handlers.
 */
using System;

namespace Assets.Scripts.Shared.Statistics
{
	public class CompleteGameEventArgs : EventArgs
	{
		public readonly int Duration;

		public CompleteGameEventArgs(int duration) { Duration = duration; }
	}
}
