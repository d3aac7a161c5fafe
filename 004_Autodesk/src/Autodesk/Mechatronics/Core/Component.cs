using System;

namespace Autodesk.Mechatronics.Core
{
	public partial class Component
	{
		/// <summary>The local id, and the peer id once a sync has linked this component.</summary>
		public override unsafe CompositeElementId Id
		{
			get
			{
				CompositeElementId value = new CompositeElementId();
				value.LocalId = (nuint)NativeMethods.DeviceGetId(mpDevice);
				value.PeerId = (nuint)NativeMethods.DeviceGetPeerId(mpDevice);
				GC.KeepAlive(this);
				return value;
			}
		}

		public override object NativeId
		{
			get { return (ulong)Id.LocalId; }
		}

		/// <summary>Gets the pins of this Component; null when it has none.</summary>
		public unsafe ComponentPin[] Pins
		{
			get
			{
				uint numOfPins = NativeMethods.DeviceGetNumOfPins(mpDevice);
				ComponentPin[] value = null;
				if (numOfPins > 0)
				{
					value = new ComponentPin[numOfPins];
					for (uint i = 0; i < numOfPins; ++i)
					{
						string name, address;
						uint position = NativeMethods.DeviceGetPin(mpDevice, i, out name, out address);
						value[i] = new ComponentPin { Position = position, Name = name, Address = address };
					}
				}
				GC.KeepAlive(this);
				return value;
			}
		}

		/// <summary>Gets the installation and location codes of this Component.</summary>
		public unsafe InstallationLocation Location
		{
			get
			{
				InstallationLocation value = new InstallationLocation();
				value.InstallationCode = NativeMethods.DeviceGetAttribute(mpDevice, ComponentData.INSTALLATION);
				value.LocationCode = NativeMethods.DeviceGetAttribute(mpDevice, ComponentData.LOCATION);
				GC.KeepAlive(this);
				return value;
			}
		}

		/// <summary>Gets the name of the strip that this Component belongs to.</summary>
		public unsafe string TagStrip
		{
			get
			{
				string value = NativeMethods.DeviceGetAttribute(mpDevice, ComponentData.TAGSTRIP);
				GC.KeepAlive(this);
				return value;
			}
		}

		internal unsafe void CheckNativeObjectPtr(ElecDezn.ElecDevice* pDevice)
		{
			if (pDevice == null)
			{
				throw new NullReferenceException();
			}
		}

		/// <summary>The peer device that a sync linked to this Component, or null.</summary>
		internal unsafe ElecDezn.ElecDevice* GetPeerNativeObjectPtr()
		{
			ElecDezn.ElecDevice* value = null;
			if (mpDevice != null)
			{
				value = NativeMethods.DeviceGetPeer(mpDevice);
			}
			GC.KeepAlive(this);
			return value;
		}
	}

	public partial class Terminal
	{
		internal unsafe ElecDezn.TerminalBlock* GetNativeTerminalBlockPtr()
		{
			ElecDezn.ElecDevice* pDevice = GetNativeObjectPtr();
			ElecDezn.TerminalBlock* value = null;
			if (pDevice != null)
			{
				value = NativeMethods.DeviceGetTerminalBlock(pDevice);
			}
			GC.KeepAlive(this);
			return value;
		}

		internal unsafe void CheckNativeTerminalBlockPtr(ElecDezn.TerminalBlock* pTermBlock)
		{
			if (pTermBlock == null)
			{
				throw new NullReferenceException();
			}
		}

		/// <summary>Gets the terminal level at a 0-based index.</summary>
		/// <exception cref="System.IndexOutOfRangeException">Thrown when there is no level at index.</exception>
		public unsafe TerminalLevel get_LevelAt(UInt32 index)
		{
			ElecDezn.TerminalBlock* pTermBlock = GetNativeTerminalBlockPtr();
			CheckNativeTerminalBlockPtr(pTermBlock);
			string number, label, internalPinName, externalPinName;
			if (!NativeMethods.TerminalGetLevel(pTermBlock, index, out number, out label, out internalPinName, out externalPinName))
			{
				throw new IndexOutOfRangeException();
			}
			GC.KeepAlive(this);
			// Both pins of a level sit at the level's own position, one on each side.
			TerminalLevel value = new TerminalLevel();
			value.Number = number;
			value.Label = label;
			value.InternalPin = new ComponentPin { Position = index, Name = internalPinName };
			value.ExternalPin = new ComponentPin { Position = index, Name = externalPinName };
			return value;
		}
	}

	public abstract partial class Connector
	{
		public override unsafe CompositeElementId Id
		{
			get
			{
				CompositeElementId value = new CompositeElementId();
				value.LocalId = (nuint)NativeMethods.ConnectorGetId(mpWire);
				GC.KeepAlive(this);
				return value;
			}
		}

		public override object NativeId
		{
			get { return (ulong)Id.LocalId; }
		}

		/// <summary>
		/// True when the peer runs the other way: its From end is this To end and its To end is
		/// this From end.
		/// </summary>
		private bool IsPeerFromToCompSwapping(Connector peerConnector)
		{
			return IsSameComp(FromCompId, peerConnector.ToCompId) && IsSameComp(ToCompId, peerConnector.FromCompId)
				&& !(IsSameComp(FromCompId, peerConnector.FromCompId) && IsSameComp(ToCompId, peerConnector.ToCompId));
		}

		/// <summary>Two ids name the same component when their local or their peer ids are set and equal.</summary>
		private static bool IsSameComp(CompositeElementId a, CompositeElementId b)
		{
			return (a.LocalId != UIntPtr.Zero && a.LocalId == b.LocalId) || (a.PeerId != UIntPtr.Zero && a.PeerId == b.PeerId);
		}
	}
}
