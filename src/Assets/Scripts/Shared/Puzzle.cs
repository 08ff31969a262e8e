namespace Assets.Scripts.Shared
{
	/// <summary>The game scene's puzzle.</summary>
	public class Puzzle : MonoSingleton<Puzzle>
	{
		public void Dispose() { Destroy(gameObject); }
	}
}
