/*
 * Pairs an installation code with a location code.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public struct InstallationLocation
	{
		private string _installationCode;
		private string _locationCode;

		[DefaultValue("")]
		public string InstallationCode
		{
			get
			{
				return _installationCode;
			}
			set
			{
				_installationCode = value;
			}
		}

		[DefaultValue("")]
		public string LocationCode
		{
			get
			{
				return _locationCode;
			}
			set
			{
				_locationCode = value;
			}
		}

		/// <summary>
		/// Asks CoreModule for the separator on every access and converts the returned value to a
		/// string.
		/// </summary>
		public static string InstLocSeparator => CoreModule.GetInstLocSeparator().ToString();
	}
}
