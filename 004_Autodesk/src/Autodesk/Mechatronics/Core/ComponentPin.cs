/*
 * Holds one pin of a component as a mutable value: its position number, name and address, each
 * read and written directly through its own property.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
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
				return _position;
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
				return _name;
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
				return _address;
			}
			set
			{
				_address = value;
			}
		}
	}
}
