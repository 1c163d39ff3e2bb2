/*
 * An empty class with only an explicit parameterless constructor; it holds no data.
 */
namespace MonoRummy
{
	public class LobbyListEntity
	{
		public LobbyListEntity ()
		{
		}
	}
}
