using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;

[assembly: ExtensionApplication(typeof(Autodesk.Ace.AceMigrationUtil.ExtApp))]
namespace Autodesk.Ace.AceMigrationUtil
{
    /// <summary>
    /// AceMigrationUtil PlugIn Entry Point 
    /// </summary>
    public class ExtApp : IExtensionApplication
    {
        /// <summary>
        /// initialization
        /// </summary>
        public void Initialize()
        {
        }
        /// <summary>
        /// terminate execution of AceMigrationUtil
        /// </summary>
        public void Terminate()
        {
        }
    }
}
