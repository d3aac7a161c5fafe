/*
 * Describes one terminal level by its number and label and by its internal and external pins.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public struct TerminalLevel
	{
		private string _number;
		private string _label;
		private ComponentPin _internalPin;
		private ComponentPin _externalPin;

		[DefaultValue("")]
		public string Number
		{
			get
			{
				return _number;
			}
			set
			{
				_number = value;
			}
		}

		[DefaultValue("")]
		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
			}
		}

		/// <summary>
		/// ComponentPin is a struct, so this getter returns a copy; changing that copy's Position
		/// leaves the level unchanged until the pin is assigned back.
		/// </summary>
		public ComponentPin InternalPin
		{
			get
			{
				return _internalPin;
			}
			set
			{
				_internalPin = value;
			}
		}

		public ComponentPin ExternalPin
		{
			get
			{
				return _externalPin;
			}
			set
			{
				_externalPin = value;
			}
		}
	}
}
