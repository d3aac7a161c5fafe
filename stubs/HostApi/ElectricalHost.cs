// Stand-in for the electrical host client (not to be had here): the client application's state,
// its global data (active project, mechatronics application manager, navigation manager), the
// project, the catalog files and the database error message. Plain host state: the program that
// plays the host (an example or a test) sets it.
using System;
using System.Collections.Generic;

namespace AceMgdUtils
{
    public static class ClientApp
    {
        public static string MtLocalStorePath = string.Empty;
        public static Guid AceLocalProjectGuid = Guid.Empty;
        public static bool FromToRequired = true;
        public static bool LocationPaletteShown = true;
        public static bool Offline;
        public static bool ValidLinkFile = true;
        public static DateTime RefreshTimestamp;

        public static string getMtLocalStorePath() => MtLocalStorePath;

        public static Guid GetAceLocalProjectGuid() => AceLocalProjectGuid;

        public static bool IsFromToRequired() => FromToRequired;

        public static bool IsShownLocationPalette() => LocationPaletteShown;

        public static bool IsOffline() => Offline;

        public static bool IsValidLinkFile() => ValidLinkFile;

        public static void SetRefreshTimestamp() => RefreshTimestamp = DateTime.Now;

        /// <summary>The host's refresh and sync progress UI; there is none here.</summary>
        public static void EndRefreshUI()
        {
        }

        public static void EndSyncUI()
        {
        }
    }

    public class MtApplicationManager
    {
        public Autodesk.Mechatronics.Core.Application ActiveApplication { get; set; }

        public void SwitchBufferApplication(Autodesk.Mechatronics.Core.Application application) => ActiveApplication = application;
    }

    public class ClientGlobalData
    {
        private static readonly ClientGlobalData s_instance = new ClientGlobalData();

        public static ClientGlobalData GetInstance() => s_instance;

        public MtApplicationManager MtApplicationMgr { get; } = new MtApplicationManager();

        public Autodesk.Electrical.Project.Project ActiveProject { get; set; }

        public Autodesk.Electrical.Project.NavManager ClientNavMgr { get; set; } = new Autodesk.Electrical.Project.NavManager();

        public Autodesk.Electrical.Project.Project GetClientActiveProject() => ActiveProject;
    }

    public static class ProjectUtil
    {
        public static string AltCatalogFile = string.Empty;

        public static string GetAltCatalogFile() => AltCatalogFile;
    }

    public class MDBAccessWrap
    {
        /// <summary>The host shows a message box; here the message goes to the console.</summary>
        public void showEMXVersionError(string ourLabel, string ourVersion, string theirLabel, string theirVersion)
        {
            Console.WriteLine("Mechatronics version mismatch: " + ourLabel + " " + ourVersion + ", " + theirLabel + " " + theirVersion);
        }
    }
}

namespace Autodesk.ACE.LispUtil
{
    public static class LispUtil
    {
        public static string CatalogFile = string.Empty;

        public static string getCatalogFile() => CatalogFile;
    }
}

namespace Autodesk.Electrical.Project
{
    /// <summary>An electrical project: its database (a project data file, see ProjectStore) and its id.</summary>
    public class Project
    {
        private readonly string m_dbFullPath;
        private readonly string m_projectId;

        public Project(string dbFullPath, string projectId)
        {
            m_dbFullPath = dbFullPath;
            m_projectId = projectId;
        }

        public string GetDbFullPath() => m_dbFullPath;

        public string GetProjectID() => m_projectId;

        /// <summary>The drawings of the project, as the database lists them.</summary>
        public ICollection<string> GetFileIds() => Autodesk.Electrical.Database.ProjectStore.ReadDrawings(m_dbFullPath).Values;
    }

    public class NavManager
    {
        public enum LocationViewStatus
        {
            Normal,
            Refreshable,
        }

        public LocationViewStatus Status { get; private set; }

        public void SetLocationViewStatus(LocationViewStatus status) => Status = status;
    }
}
