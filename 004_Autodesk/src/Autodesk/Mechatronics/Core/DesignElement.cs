/*
 * Base for design elements: stores the owning design once at construction and leaves identity to
 * subclasses through Id and NativeId.
 */
namespace Autodesk.Mechatronics.Core
{
	public abstract class DesignElement
	{
		private Design _owningDesign;
		public abstract CompositeElementId Id { get; }
		public abstract object NativeId { get; }
		public Design OwningDesign
		{
			get
			{
				return _owningDesign;
			}
		}

		public DesignElement(Design owningDesign)
		{
			_owningDesign = owningDesign;
		}
	}
}
