/*
 * Describes a connection as two connection-point records on top of the shared design element data,
 * and exposes upper-case names for wire and cable properties as static strings.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public class ConnectionData : DesignElementData
	{
		private ConnectionPtData _connPt1;
		private ConnectionPtData _connPt2;
		private void Initialize()
		{
		}

		[DefaultValue(0)]
		public ConnectionPtData ConnPt1
		{
			get
			{
				return _connPt1;
			}
			set
			{
				_connPt1 = value;
			}
		}

		[DefaultValue(0)]
		public ConnectionPtData ConnPt2
		{
			get
			{
				return _connPt2;
			}
			set
			{
				_connPt2 = value;
			}
		}

		/// <summary>
		/// Both branches pass the disposing flag on to the base; the finally block makes the base
		/// cleanup run even if the managed cleanup in the try block throws.
		/// </summary>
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

		public static string WIRENO = "WIRENO";

		public static string CATALOGNUM = "CATALOGNUM";

		public static string COLOR = "COLOR";

		public static string GAUGE = "GAUGE";

		public static string CABLE = "CABLE";

		public static string CABLECOLOR = "CABLECOLOR";

		public static string CABLEINST = "CABLEINST";

		public static string CABLELOC = "CABLELOC";
	}
}
