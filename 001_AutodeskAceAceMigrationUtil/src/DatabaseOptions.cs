namespace Autodesk.Ace.AceMigrationUtil
{
	/// <summary>
	/// Option flags for catalog merges; each stays false unless its marker appears in the options
	/// string.
	/// </summary>
	public class DatabaseOptions
	{
        public bool maintainTextValue { get; set; }
        public bool maintainWebLink { get; set; }
        public bool maintainUserFields { get; set; }
	}
}
