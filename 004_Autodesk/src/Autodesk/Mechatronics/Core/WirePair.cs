namespace Autodesk.Mechatronics.Core
{
	/// <summary>
	/// A pairing of a local wire with a peer wire (DirectedWirePair, UndirectedWirePair).
	/// </summary>
	public interface WirePair
	{
	}
}
