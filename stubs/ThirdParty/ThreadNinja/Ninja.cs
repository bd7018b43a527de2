// Stand-in for CielaSpike Thread Ninja (Unity Asset Store plug-in, not served by the package registries):
// the two markers a coroutine run by StartCoroutineAsync yields to move between the "background" and the main loop.
namespace CielaSpike
{
	public static class Ninja
	{
		// これ以降をメインスレッド（Unity のフレームループ）で実行する
		public static readonly object JumpToUnity = new object();

		// これ以降をバックグラウンドで実行する
		public static readonly object JumpBack = new object();
	}
}
