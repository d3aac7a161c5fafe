namespace Autodesk.Mechatronics.Core
{
	/// <summary>
	/// The direction of a DirectedWire: Out runs from this component to the other, In the reverse.
	/// </summary>
	public enum WireDirection
	{
		Out,
		In
	}
}
