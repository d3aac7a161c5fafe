using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Mechatronics.Core
{
	/// <summary>
	/// Base of the element data that is put into a design: the element's attributes by name.
	/// </summary>
	public class DesignElementData : IDisposable
	{
		private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

		/// <summary>Sets an attribute; a later value for the same name replaces the earlier one.</summary>
		public void SetAttributeValue(string name, string value)
		{
			_attributes[name] = value;
		}

		public IReadOnlyDictionary<string, string> Attributes
		{
			get
			{
				return _attributes;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>A component with its pins.</summary>
	public class ComponentData : DesignElementData
	{
		private Collection<ComponentPinData> _pinData;

		public Collection<ComponentPinData> PinData
		{
			get
			{
				return _pinData;
			}
			set
			{
				_pinData = value;
			}
		}

		/// <summary>The component's id in the project; the design keeps it as the local id.</summary>
		public static string ID = "ID";

		public static string TAG = "TAG";

		public static string TAGSTRIP = "TAGSTRIP";

		/// <summary>"jack", "pin" or empty.</summary>
		public static string POLARIZATION = "POLARIZATION";

		/// <summary>The component's own codes; they override the drawing's.</summary>
		public static string INSTALLATION = "INST";

		public static string LOCATION = "LOC";
	}

	/// <summary>A terminal with its levels.</summary>
	public class TerminalData : ComponentData
	{
		private Collection<TerminalLevelData> _levelData;

		public Collection<TerminalLevelData> LevelData
		{
			get
			{
				return _levelData;
			}
			set
			{
				_levelData = value;
			}
		}

		public static string ACCESSORYNAME = "ACCESSORYNAME";
	}

	public class TerminalLevelData : DesignElementData
	{
		public static string NUMBER = "NUMBER";

		public static string LABEL = "LABEL";

		public static string INTERNALPINNAME = "INTERNALPINNAME";

		public static string EXTERNALPINNAME = "EXTERNALPINNAME";
	}

	public class ComponentPinData : DesignElementData
	{
		public static string NAME = "NAME";

		/// <summary>The pin's position, a whole number.</summary>
		public static string POSITION = "POSITION";

		public static string ADDRESS = "ADDRESS";
	}

	/// <summary>One end of a connection: a component's id and its pin.</summary>
	public class ConnectionPtData : DesignElementData
	{
		public static string COMPID = "COMPID";

		public static string PINNAME = "PINNAME";
	}
}
