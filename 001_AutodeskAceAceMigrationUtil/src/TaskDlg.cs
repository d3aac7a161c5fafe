/*
 * Shows plain messages and yes/no questions through MessageBox; questions are looked up by id in a
 * fixed table, and the answer is reduced to TaskDlgButtonID.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Ace.AceMigrationUtil
{
    public enum TaskDlgButtonID
    {
        Yes,
        No
    }

    /// <summary>The plug-in's message and question dialogs.</summary>
    public static class TaskDlg
    {
        private static readonly Dictionary<string, string> s_questions = new Dictionary<string, string>
        {
            { "AceMigrationUtil.CancelMigration", "Do you want to abort the migration?" },
        };

        public static void ShowDialog(IWin32Window owner, string message)
        {
            MessageBox.Show(owner, message);
        }

        /// <summary>Asks the question that taskId names.</summary>
        public static TaskDlgButtonID Show(IWin32Window owner, string taskId)
        {
            // An id that is not in s_questions makes the dictionary throw KeyNotFoundException
            // before any dialog opens; the caption is left empty.
            DialogResult result = MessageBox.Show(owner, s_questions[taskId], string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Every result other than Yes maps to No.
            return result == DialogResult.Yes ? TaskDlgButtonID.Yes : TaskDlgButtonID.No;
        }
    }
}
