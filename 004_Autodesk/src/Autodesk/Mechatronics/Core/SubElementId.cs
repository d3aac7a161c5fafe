/*
 * Names a sub-element by a type and an index; CompositeElementId uses it to refine its local and
 * peer ids.
 */
using System;

namespace Autodesk.Mechatronics.Core
{
	public struct SubElementId
	{
		private Type _type;
		private uint _index;

		public Type Type
		{
			get
			{
				return _type;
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
				return _index;
			}
			set
			{
				_index = value;
			}
		}
	}
}
