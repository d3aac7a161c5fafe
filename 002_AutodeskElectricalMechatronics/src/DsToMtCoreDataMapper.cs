/*
 * Runs the whole conversion for one project database. UpdateMtDataStore opens the store through
 * ProjectStoreHelper, and for each tag a factory-chosen converter appends ComponentData to one
 * shared OrderedDictionary keyed by drawing path. Each entry then becomes a DrawingData and each
 * wire a ConnectionData. The catalog paths have to be set before the call, because they are handed
 * on when the store is opened and to the factory. The two result sets are replaced only after
 * every tag has been converted.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Reads a project database and turns it into the drawings and connections of the
    /// mechatronics data store.
    /// </summary>
    internal class DsToMtCoreDataMapper
    {
        private readonly string _dbPath;

        public DsToMtCoreDataMapper(string dbPath)
        {
            _dbPath = dbPath;
        }

        public string CatalogDbPath { get; set; } = string.Empty;

        public string AltCatalogDbPath { get; set; } = string.Empty;

        /// <summary>Raised before each tag is converted, so that a handler can stop the update by throwing.</summary>
        public event EventHandler OnCheckCancel;

        public Collection<DrawingData> DrawingDataSet { get; private set; }

        public Collection<ConnectionData> ConnectionDataSet { get; private set; }

        /// <summary>
        /// Converts each tag's occurrences through the converter for its kind; throws when the
        /// database cannot be opened.
        /// </summary>
        public void UpdateMtDataStore()
        {
            // The using disposes the helper even when a cancel handler or a converter throws.
            using (ProjectStoreHelper storeHelper = ProjectStoreHelper.CreateInstance(_dbPath, CatalogDbPath, AltCatalogDbPath))
            {
                ProjectStore store = storeHelper == null ? null : storeHelper.ProjectStore;
                if (store == null)
                {
                    throw new InvalidOperationException("Cannot open the project database " + _dbPath);
                }

                MtDataCacheHelper cacheHelper = new MtDataCacheHelper();
                OrderedDictionary compDataGrpByDwgName = new OrderedDictionary();
                foreach (ComponentTag compTag in store.ComponentTags)
                {
                    // Raised once per tag, before its converter is picked. An exception from a
                    // handler leaves through the using, and DrawingDataSet and ConnectionDataSet
                    // then keep their previous values.
                    OnCheckCancel?.Invoke(this, EventArgs.Empty);
                    DsToMtDataConverter cvt = DsToMtDataConverterFactory.CreateCvt(compTag.Occurrences, cacheHelper, CatalogDbPath);
                    // Tags for which the factory gives no converter are skipped, and Convert's
                    // result is ignored, so a tag that fails simply adds nothing.
                    if (cvt != null)
                    {
                        cvt.Convert(compTag, compTag.Occurrences, ref compDataGrpByDwgName);
                    }
                }

                DrawingDataSet = new Collection<DrawingData>();
                foreach (DictionaryEntry entry in compDataGrpByDwgName)
                {
                    // The cast throws InvalidCastException if a converter stored anything but a
                    // Collection<ComponentData> under a drawing path.
                    DrawingData drawing = new DrawingData { Comps = (Collection<ComponentData>)entry.Value };
                    drawing.SetAttributeValue(DrawingData.NAME, (string)entry.Key);
                    DrawingDataSet.Add(drawing);
                }

                ConnectionDataSet = new Collection<ConnectionData>();
                foreach (WireConnection wire in store.Connections)
                {
                    // Ids become decimal strings; a null wire number is set as it is.
                    ConnectionData connection = new ConnectionData { ConnPt1 = CreateConnectionPt(wire.FromId, wire.FromPin), ConnPt2 = CreateConnectionPt(wire.ToId, wire.ToPin) };
                    connection.SetAttributeValue(ConnectionData.WIRENO, wire.WireNo);
                    ConnectionDataSet.Add(connection);
                }
            }
        }

        private static ConnectionPtData CreateConnectionPt(ulong compId, string pinName)
        {
            ConnectionPtData connectionPt = new ConnectionPtData();
            connectionPt.SetAttributeValue(ConnectionPtData.COMPID, compId.ToString());
            connectionPt.SetAttributeValue(ConnectionPtData.PINNAME, pinName);
            return connectionPt;
        }
    }
}
