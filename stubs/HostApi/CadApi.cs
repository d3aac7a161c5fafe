// Stand-in for the host CAD program's API (not to be had here): the plug-in attribute and
// interface, help, the save-file dialog, the product's folders and the current language. Host state
// (language, user folder) is set by the program that plays the host.
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Names the class that the host starts when it loads the plug-in.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }

        public Type Type { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        /// <summary>Opens no help here: it reports the help file and topic on the console.</summary>
        public static void InvokeHelp(string helpFile, string topic)
        {
            Console.WriteLine("Help: " + helpFile + " " + topic);
        }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>The host's save-file dialog over Windows Forms' own.</summary>
    public class SaveFileDialog
    {
        [Flags]
        public enum SaveFileDialogFlags
        {
            AllowAnyExtension = 1,
        }

        private readonly System.Windows.Forms.SaveFileDialog m_dialog = new System.Windows.Forms.SaveFileDialog();

        public SaveFileDialog(string title, string defaultName, string extension, string dialogName, SaveFileDialogFlags flags)
        {
            m_dialog.Title = title;
            m_dialog.InitialDirectory = defaultName;
            m_dialog.DefaultExt = extension;
            m_dialog.AddExtension = true;
            m_dialog.Filter = (flags & SaveFileDialogFlags.AllowAnyExtension) != 0 ? "*." + extension + "|*." + extension + "|*.*|*.*" : "*." + extension + "|*." + extension;
        }

        public string Filename => m_dialog.FileName;

        public DialogResult ShowDialog() => m_dialog.ShowDialog();
    }
}

/// <summary>The installed product's folders.</summary>
public class ProductInfo
{
    public static ProductInfo CurrentProductInfo { get; } = new ProductInfo();

    public string userDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
}

namespace AceMgdUtils
{
    public static class General
    {
        /// <summary>The host's language, set by the program that plays the host.</summary>
        public static string CurrentLanguage = "en-US";

        public static string GetCurrentLanguage() => CurrentLanguage;
    }
}
