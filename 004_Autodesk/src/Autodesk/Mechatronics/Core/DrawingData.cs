/*
 * Describes a drawing as a collection of component data on top of shared design element data, with
 * static strings naming its index, name, installation and location properties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public class DrawingData : DesignElementData
	{
		private Collection<ComponentData> _comps;
		private void Initialize()
		{
		}

		[DefaultValue(0)]
		public Collection<ComponentData> Comps
		{
			get
			{
				return _comps;
			}
			set
			{
				_comps = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		public static string INDEX = "INDEX";

		public static string NAME = "NAME";

		/// <summary>
		/// Unlike INDEX and NAME, these two values are abbreviated rather than equal to their field
		/// names.
		/// </summary>
		public static string INSTALLATION = "INST";

		public static string LOCATION = "LOC";
	}
}
