/*
 * Forces a full garbage collection of the managed heap on demand.
 */
namespace Assets.Scripts.Shared
{
	public static class GCCollector
	{
		public static void GCCollect() { System.GC.Collect(); }
	}
}
