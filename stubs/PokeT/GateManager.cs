// Stand-in for the PokeT library's GateManager, which UIShop.cs names through "using PokeT;": only its
// PlayMode. The game saves "mainMode" 0 (normal), 2 (present) and 3 (tutorial); Offline is 1.
namespace PokeT
{
	public class GateManager
	{
		public enum PlayMode { Online, Offline }
	}
}
