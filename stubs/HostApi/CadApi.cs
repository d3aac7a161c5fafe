// Stand-in for the host CAD program's API (not to be had here): the plug-in attribute and
// interface, help, the save-file dialog, the product's folders and the current language, Lisp
// invoke (it records each call), the editor (it writes to the console) and the product's registry
// key. Host state (language, user folder) is set by the program that plays the host.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Runtime
{
    public enum LispDataType
    {
        Text,
    }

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

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        /// <summary>Every Lisp call made, in order; nothing evaluates them here.</summary>
        public static readonly List<Autodesk.AutoCAD.DatabaseServices.ResultBuffer> InvokedLisp = new List<Autodesk.AutoCAD.DatabaseServices.ResultBuffer>();

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static Autodesk.AutoCAD.DatabaseServices.ResultBuffer Invoke(Autodesk.AutoCAD.DatabaseServices.ResultBuffer args)
        {
            lock (InvokedLisp)
            {
                InvokedLisp.Add(args);
            }
            return null;
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; } = new Document();
    }

    public class Document
    {
        public Autodesk.AutoCAD.EditorInput.Editor Editor { get; } = new Autodesk.AutoCAD.EditorInput.Editor();
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        /// <summary>The host's command line is the console here.</summary>
        public void WriteMessage(string message)
        {
            Console.Write(message);
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }

        public short TypeCode { get; }

        public object Value { get; }
    }

    public class ResultBuffer
    {
        private readonly List<TypedValue> m_values = new List<TypedValue>();

        public void Add(TypedValue value) => m_values.Add(value);

        public TypedValue[] AsArray() => m_values.ToArray();
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>The product's key under HKEY_CURRENT_USER.</summary>
        public string UserRegistryProductRootKey { get; set; } = @"Software\Autodesk\ACADE\Product";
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
