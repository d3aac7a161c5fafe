using System;

namespace Autodesk.Mechatronics.Core
{
	/// <summary>
	/// Names a part of an element by type and unsigned index. A default instance has a null Type.
	/// </summary>
	public struct SubElementId
	{
		private Type _type;
		private uint _index;

		public Type Type
		{
			get
			{
				Type reserved = _type;
				return reserved;
			}
			set
			{
				_type = value;
			}
		}

		public uint Index
		{
			get
			{
				uint reserved = _index;
				return reserved;
			}
			set
			{
				_index = value;
			}
		}
	}
}
