/*
 * Holds the four category values passed to the -P database merge and keeps one shared default
 * instance. Initialize fills the default's three strings from native settings only while all three
 * are empty. UnInitialize clears them again unless the default's overwrite flag is set, so a later
 * Initialize fetches them anew.
 */
using System.Linq;
namespace Autodesk.Ace.AceMigrationUtil
{
	public class CategorySettings
	{
        public string inputStr;  
        public string outputStr;     
        public string comboStr;    
        public bool overwrite;

        public CategorySettings() { }

        public CategorySettings(string inputStr, string outputStr, string comboStr, 
            bool overwrite)
        {
            this.inputStr = inputStr;
            this.outputStr = outputStr;
            this.comboStr = comboStr;
            this.overwrite = overwrite;
        }

        /// <summary>
        /// One instance for the whole process; DefaultCategory hands out this same reference, so
        /// callers that change its fields change the shared default.
        /// </summary>
        private static CategorySettings m_default = new CategorySettings();
        public static CategorySettings DefaultCategory { get { return m_default; } }

        public static void Initialize()
        {
            // Only fill the defaults from ACAD when they are not set yet so it will not polute
            // the preset defined in wizard.
            if (string.IsNullOrEmpty(m_default.inputStr) && string.IsNullOrEmpty(m_default.outputStr)
                && string.IsNullOrEmpty(m_default.comboStr))
            {
                // Get default values from unmanaged ACAD
                m_default.inputStr = NativeMethods.GetPlcDefaultSettingString(PlcSettingStrType.IntputStr);
                m_default.outputStr = NativeMethods.GetPlcDefaultSettingString(PlcSettingStrType.OutputStr);
                m_default.comboStr = NativeMethods.GetPlcDefaultSettingString(PlcSettingStrType.ComboStr);
            }
        }

        public static void UnInitialize()
        {
            // When overwrite is true the strings survive, and the next Initialize sees them set
            // and skips the native lookup; if even one string is set, none of the three are
            // fetched.
            if (m_default != null && !m_default.overwrite)
            {
                m_default.inputStr = string.Empty;
                m_default.outputStr = string.Empty;
                m_default.comboStr = string.Empty;
                m_default.overwrite = false;
            }
        }
    }
}
