using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Mechatronics.Core
{
	/// <summary>Whether an application is the one the user works in or the buffer behind it.</summary>
	public enum ApplicationBufferStatus
	{
		Foreground,
		Background
	}

	public enum EMXSyncStatus
	{
		EMXSYNC_SUCCESS,
		EMXSYNC_FAILED,
		EMXSYNC_VERSION_MISMATCH
	}

	/// <summary>
	/// An open project with its current design, over the native mechatronics application.
	/// </summary>
	public abstract class Application
	{
		private unsafe MechatronicsApplication* mpApp;

		protected unsafe Application(MechatronicsApplication* pApp)
		{
			mpApp = pApp;
		}

		/// <summary>Raised when a design is opened or its documents are loaded.</summary>
		public event EventHandler OnDesignLoaded;

		/// <summary>Raised while the snapshot is synced, so that a handler can cancel by throwing.</summary>
		public event EventHandler OnBufferAppCancelCheck;

		public unsafe void SetLocalStorePath(string path)
		{
			NativeMethods.ApplicationSetLocalStorePath(mpApp, path);
			GC.KeepAlive(this);
		}

		public unsafe void SetProjectLocalGUID(string guid)
		{
			NativeMethods.ApplicationSetProjectGuid(mpApp, guid);
			GC.KeepAlive(this);
		}

		/// <summary>0 is local mode: the project is not shared.</summary>
		public unsafe void SetProjectActivateMode(int mode)
		{
			NativeMethods.ApplicationSetProjectMode(mpApp, mode);
			GC.KeepAlive(this);
		}

		public unsafe int GetProjectMode()
		{
			int value = NativeMethods.ApplicationGetProjectMode(mpApp);
			GC.KeepAlive(this);
			return value;
		}

		public bool IsACELocalMode()
		{
			return GetProjectMode() == 0;
		}

		/// <summary>Opens the project with an empty design; false without a name or a path.</summary>
		public unsafe bool OpenProject(string name, string path)
		{
			bool value = NativeMethods.ApplicationOpenProject(mpApp, name, path);
			GC.KeepAlive(this);
			if (value)
			{
				OnDesignLoaded?.Invoke(this, EventArgs.Empty);
			}
			return value;
		}

		public unsafe void GetProjectName(ref string name)
		{
			name = NativeMethods.ApplicationGetProjectName(mpApp);
			GC.KeepAlive(this);
		}

		public unsafe void GetProjectPath(ref string path)
		{
			path = NativeMethods.ApplicationGetProjectPath(mpApp);
			GC.KeepAlive(this);
		}

		/// <summary>The design of the open project; null when none is open.</summary>
		public unsafe Design CurrentDesign
		{
			get
			{
				ElecDezn.ElectricalDesign* pDesign = NativeMethods.ApplicationGetDesign(mpApp);
				GC.KeepAlive(this);
				return pDesign == null ? null : new Design(pDesign);
			}
		}

		public unsafe void SetBufferStatus(ApplicationBufferStatus status)
		{
			NativeMethods.ApplicationSetBufferStatus(mpApp, (int)status);
			GC.KeepAlive(this);
		}

		/// <summary>Copies the project and its design into a stream that another application can load.</summary>
		public unsafe ApplicationStream CopyToStream()
		{
			ApplicationStream value = new ApplicationStream(NativeMethods.ApplicationCopyToStream(mpApp));
			GC.KeepAlive(this);
			return value;
		}

		public unsafe bool CopyFromStream(ApplicationStream stream)
		{
			bool value = NativeMethods.ApplicationCopyFromStream(mpApp, stream.GetNativeObjectPtr());
			GC.KeepAlive(stream);
			GC.KeepAlive(this);
			return value;
		}

		/// <summary>
		/// Replaces the current design's content with the components of the drawings that fileIds
		/// names (all drawings when fileIds is null) and with the connections.
		/// </summary>
		public unsafe void UpdateDocuments(Collection<DrawingData> drawings, Collection<ConnectionData> connections, ICollection<string> fileIds)
		{
			ElecDezn.ElectricalDesign* pDesign = NativeMethods.ApplicationGetDesign(mpApp);
			if (pDesign == null)
			{
				throw new InvalidOperationException("No project is open.");
			}

			NativeMethods.DesignClear(pDesign);
			foreach (DrawingData drawing in drawings ?? new Collection<DrawingData>())
			{
				if ((fileIds != null && !fileIds.Contains(GetAttribute(drawing, DrawingData.NAME))) || drawing.Comps == null)
				{
					continue;
				}
				foreach (ComponentData comp in drawing.Comps)
				{
					AddDevice(pDesign, drawing, comp);
				}
			}

			foreach (ConnectionData connection in connections ?? new Collection<ConnectionData>())
			{
				ulong fromId, toId;
				ulong.TryParse(GetAttribute(connection.ConnPt1, ConnectionPtData.COMPID), out fromId);
				ulong.TryParse(GetAttribute(connection.ConnPt2, ConnectionPtData.COMPID), out toId);
				NativeMethods.DesignAddConnection(pDesign, fromId, GetAttribute(connection.ConnPt1, ConnectionPtData.PINNAME), toId, GetAttribute(connection.ConnPt2, ConnectionPtData.PINNAME));
			}
			GC.KeepAlive(this);
			OnDesignLoaded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Links the current design to the shared snapshot in the local store, each component to its
		/// peer, and stores the design as the new snapshot. A snapshot of another version is left as
		/// it is and reported; getMismatchedVersion then gives that version.
		/// </summary>
		public unsafe EMXSyncStatus syncSnapshot()
		{
			OnBufferAppCancelCheck?.Invoke(this, EventArgs.Empty);
			EMXSyncStatus value = (EMXSyncStatus)NativeMethods.ApplicationSyncSnapshot(mpApp);
			GC.KeepAlive(this);
			return value;
		}

		/// <summary>The version of the snapshot that the last sync could not take; null if none.</summary>
		public unsafe EMXVersionMgd getMismatchedVersion()
		{
			EMXVersion* pVersion = NativeMethods.ApplicationGetMismatchedVersion(mpApp);
			GC.KeepAlive(this);
			return pVersion == null ? null : new EMXVersionMgd(&pVersion);
		}

		private static unsafe void AddDevice(ElecDezn.ElectricalDesign* pDesign, DrawingData drawing, ComponentData comp)
		{
			ulong id;
			ulong.TryParse(GetAttribute(comp, ComponentData.ID), out id);
			ElecDezn.ElecDevice* pDevice = NativeMethods.DesignAddDevice(pDesign, id, comp is TerminalData);
			// The drawing's codes are the defaults that the component's own override.
			NativeMethods.DeviceSetAttribute(pDevice, ComponentData.INSTALLATION, GetAttribute(drawing, DrawingData.INSTALLATION));
			NativeMethods.DeviceSetAttribute(pDevice, ComponentData.LOCATION, GetAttribute(drawing, DrawingData.LOCATION));
			foreach (KeyValuePair<string, string> attribute in comp.Attributes)
			{
				NativeMethods.DeviceSetAttribute(pDevice, attribute.Key, attribute.Value);
			}
			foreach (ComponentPinData pin in comp.PinData ?? new Collection<ComponentPinData>())
			{
				uint position;
				uint.TryParse(GetAttribute(pin, ComponentPinData.POSITION), out position);
				NativeMethods.DeviceAddPin(pDevice, GetAttribute(pin, ComponentPinData.NAME), position, GetAttribute(pin, ComponentPinData.ADDRESS));
			}
			TerminalData term = comp as TerminalData;
			if (term != null && term.LevelData != null)
			{
				ElecDezn.TerminalBlock* pTermBlock = NativeMethods.DeviceGetTerminalBlock(pDevice);
				foreach (TerminalLevelData level in term.LevelData)
				{
					NativeMethods.TerminalAddLevel(pTermBlock, GetAttribute(level, TerminalLevelData.NUMBER), GetAttribute(level, TerminalLevelData.LABEL),
						GetAttribute(level, TerminalLevelData.INTERNALPINNAME), GetAttribute(level, TerminalLevelData.EXTERNALPINNAME));
				}
			}
		}

		private static string GetAttribute(DesignElementData data, string name)
		{
			string value = null;
			data?.Attributes.TryGetValue(name, out value);
			return value;
		}
	}

	/// <summary>The application of an electrical project.</summary>
	public class ACEApplication : Application
	{
		public unsafe ACEApplication()
			: base(NativeMethods.CreateApplication())
		{
		}
	}

	public partial class ApplicationStream
	{
		internal unsafe ApplicationStream(std.tc* pAppStream)
		{
			m_ppAppStream = pAppStream;
		}

		internal unsafe std.tc* GetNativeObjectPtr()
		{
			return m_ppAppStream;
		}

		private unsafe void DisposeNative()
		{
			if (m_ppAppStream != null)
			{
				NativeMethods.DestroyStream(m_ppAppStream);
			}
			// Cleared so a second Dispose frees nothing twice.
			m_ppAppStream = null;
		}
	}
}
