/*
 * Holds the plug-in's user-facing texts as fixed English literals returned by expression-bodied
 * properties, so every read gives the same string whatever the current culture.
 */
namespace Autodesk.Ace.AceMigrationUtil.Properties
{
    /// <summary>The plug-in's strings.</summary>
    internal static class Resources
    {
        internal static string IDS_CATLOG_MERGE_STATUS_TITLE => "Merging catalog database";
        internal static string IDS_FOOTPRINT_MERGE_STATUS_TITLE => "Merging footprint lookup database";
        internal static string IDS_PLC_MERGE_STATUS_TITLE => "Merging PLC database";
        internal static string IDS_INVALID_PROCESS => "The process cannot run: its source or destination is missing or invalid.";
        internal static string IDS_LABEL_DONE => "Done";
        internal static string IDS_MIGRATION_ITEM => "Migration item: {0}";
        internal static string IDS_OPTION_COPY => "Copy";
        internal static string IDS_OPTION_MERGE => "Merge";
        internal static string IDS_OPTION_OVERWRITE => "Overwrite";
        /// <summary>
        /// {0} is a composite-format placeholder that string.Format fills with its first argument,
        /// so formatting this with IDS_OPTION_MERGE gives "Action: Merge"; the same holds for
        /// IDS_MIGRATION_ITEM, IDS_PROCESS_SOURCE and IDS_PROCESS_DESTINATION.
        /// </summary>
        internal static string IDS_PROCESS_STATUS => "Action: {0}";
        internal static string IDS_PROCESS_SOURCE => "From: {0}";
        internal static string IDS_PROCESS_DESTINATION => "To: {0}";
        internal static string IDS_SAVE_SETTINGS_FILE => "Save migration settings";
        internal static string IDS_USER_ABORT_EXECUTING => "Aborted by the user.";
    }
}
