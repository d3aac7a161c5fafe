using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	/// <summary>
	/// A component pin: a numeric position plus name and address text. A default struct holds null
	/// strings, not the empty strings the attributes declare.
	/// </summary>
	public struct ComponentPin
	{
		private uint _position;
		private string _name;
		private string _address;

		[DefaultValue(0)]
		public uint Position
		{
			get
			{
				uint reserved = _position;
				return reserved;
			}
			set
			{
				_position = value;
			}
		}

		[DefaultValue("")]
		public string Name
		{
			get
			{
				string reserved = _name;
				return reserved;
			}
			set
			{
				_name = value;
			}
		}

		[DefaultValue("")]
		public string Address
		{
			get
			{
				string reserved = _address;
				return reserved;
			}
			set
			{
				_address = value;
			}
		}
	}
}
