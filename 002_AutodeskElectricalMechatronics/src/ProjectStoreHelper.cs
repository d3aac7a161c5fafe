/*
 * Opens a ProjectStore on a project database, sets up its category evaluator from the catalog
 * paths, and disconnects the store on Dispose.
 */
using System;
using Autodesk.Electrical.Database;

namespace Autodesk.Electrical.Mechatronics
{
    internal class ProjectStoreHelper : IDisposable
    {
        private ProjectStore _projStore;

        /// <summary>
        /// When connect fails the store is not kept, so the ProjectStore property returns null.
        /// </summary>
        private ProjectStoreHelper(string dbPath,string catalogPath, string altCatalogPath)
        {
            ProjectStore projStore = new ProjectStore(dbPath);
            projStore.initCategoryEvaluator(catalogPath, altCatalogPath);

            if (projStore.connect())
            {
                _projStore = projStore;
            }
        }

        /// <summary>
        /// Returns null for an empty database path; otherwise it always returns an instance, though
        /// its store may still be null.
        /// </summary>
        public static ProjectStoreHelper CreateInstance(string dbPath, string catalogPath, string altCatalogPath)
        {
            if (string.IsNullOrEmpty(dbPath))
            {
                return null;
            }

            return new ProjectStoreHelper(dbPath,catalogPath, altCatalogPath);
        }

        public ProjectStore ProjectStore
        {
            get
            {
                return _projStore;
            }
        }
         
        /// <summary>
        /// Disconnects only once; later calls find the field null and do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_projStore != null)
            {
                _projStore.disconnect();
                _projStore = null;
            }
        }
    }
}
