using System.IO;

namespace Autodesk.Ace.AceMigrationUtil
{
    public static class Common
    {
        public const string ACEHELPFILENAME = "acade.chm";

        public static string GetDirectory(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Shortens a path longer than maxLength to its first left and last right characters with
        /// "..." between them.
        /// </summary>
        public static string SquishPath(string path, int maxLength, int left, int right)
        {
            if (path == null || path.Length <= maxLength)
            {
                return path;
            }
            return path.Substring(0, left) + "..." + path.Substring(path.Length - right);
        }

        /// <summary>The display name of a settings element: its name with '_' read as a space.</summary>
        public static string GetElementName(string name)
        {
            return name == null ? string.Empty : name.Replace('_', ' ');
        }
    }
}
