/*
 * Maps each kind of component occurrence to a creator of the matching data converter and picks one
 * for a given occurrence list. A static constructor registers the creators once, each keyed by an
 * occurrence runtime type paired with a generic type. CreateCvt then picks a representative
 * occurrence and builds a key the same way. It looks the key up, calls the creator with the
 * optional cache helper, and hands a non-empty catalog path to connector converters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    internal class DsToMtDataConverterFactory
    {
        /// <summary>
        /// Keyed by ComponentTypes pairs; RegisterCvtCreator uses the indexer, so a later
        /// registration under an equal key replaces the earlier creator instead of throwing.
        /// </summary>
        private static Dictionary<ComponentTypes, Func<MtDataCacheHelper, DsToMtDataConverter>> _cvtCreators;

        static DsToMtDataConverterFactory()
        {
            _cvtCreators = new Dictionary<ComponentTypes, Func<MtDataCacheHelper, DsToMtDataConverter>>();
            //register converter creator
            //normal comp and comp in GenericType
            ComponentTypes compSchType = new ComponentTypes(typeof(ComponentOcc), OccGenericType.Normal);

            ComponentTypes compPlcType = new ComponentTypes(typeof(ComponentOcc), OccGenericType.PLC);
            ComponentTypes compConnectorType = new ComponentTypes(typeof(ComponentOcc), OccGenericType.Connector);
            ComponentTypes compJunctionBoxType = new ComponentTypes(typeof(ComponentOcc), OccGenericType.JunctionBox);
            ComponentTypes compCableType = new ComponentTypes(typeof(ComponentOcc), OccGenericType.Cable);
            ComponentTypes compSchTermType = new ComponentTypes(typeof(TerminalSchOcc), OccGenericType.Normal);
            ComponentTypes compPanelTermType = new ComponentTypes(typeof(TerminalPanelOcc), OccGenericType.Normal);

            // Seven keys are registered: connectors and junction boxes share the connector
            // converter, and schematic and panel terminals share the terminal converter.
            RegisterCvtCreator(compSchType, DsToMtCompDataConverter.CreateInstance);

            RegisterCvtCreator(compPlcType, DsToMtPlcDataConverter.CreateInstance);
            RegisterCvtCreator(compConnectorType, DsToMtConnectorDataConverter.CreateInstance);
            RegisterCvtCreator(compJunctionBoxType, DsToMtConnectorDataConverter.CreateInstance);
            RegisterCvtCreator(compCableType,DsToMtCableDataConverter.CreateInstance);
            RegisterCvtCreator(compSchTermType, DsToMtTermDataConverter.CreateInstance);
            RegisterCvtCreator(compPanelTermType, DsToMtTermDataConverter.CreateInstance);

        }

        /// <summary>
        /// Returns null for a null or empty list, or when no non-null creator is registered for the
        /// chosen key. For example, a list whose first element is a plain ComponentOcc with generic
        /// type Connector, and which has no qualifying terminal, yields a
        /// DsToMtConnectorDataConverter that also receives catalogDbPath when it is non-empty. The
        /// cache helper may be null and is passed to the creator unchanged.
        /// </summary>
        public static DsToMtDataConverter CreateCvt<T>(Collection<T> compOccs, MtDataCacheHelper cacheHelper = null, string catalogDbPath="") where T : ComponentOcc
        {
            //at least comp occ should not be nullptr
            ComponentOcc compOcc = null;

            if (compOccs != null && compOccs.Count > 0)
            {
                //the accesssory terminal has no occurrence generic type because it is not in connection, so retrieve other terminal occ
                compOcc = (ComponentOcc)compOccs[0];
                // The first terminal or terminal spacer whose generic type is not Normal replaces
                // the first element as the representative; if there is none, the first element is
                // used.
                foreach (T occ in compOccs)
                {
                    if (OccType.Terminal == occ.OccurrenceType || OccType.TerminalSpacer == occ.OccurrenceType)
                    {
                        if (occ.OccurrenceGenericType != OccGenericType.Normal)
                        {
                            compOcc = occ;
                            break;
                        }
                    }
                }
            }

            if (compOcc == null)
            {
                return null;
            }

            Func<MtDataCacheHelper, DsToMtDataConverter> cvtCreator = null;
            ComponentTypes type = new ComponentTypes(compOcc.GetType(), compOcc.OccurrenceGenericType);

            // A key with no registration and a key registered with a null creator both end in
            // null.
            if (!_cvtCreators.TryGetValue(type, out cvtCreator) || cvtCreator == null)
            {
                return null;
            }

            // The path is passed only on an exact type match, so a subclass of the connector
            // converter would not receive it.
            DsToMtDataConverter cvt = cvtCreator(cacheHelper);

            // pass the catalog db path to concrete converter if it is connector converter
            if(cvt.GetType() == typeof(DsToMtConnectorDataConverter) && !string.IsNullOrEmpty(catalogDbPath))
            {
                ((DsToMtConnectorDataConverter)cvt).CatalogDBPath = catalogDbPath;
            }

            return cvt;
        }

        private static void RegisterCvtCreator(ComponentTypes type, Func<MtDataCacheHelper, DsToMtDataConverter> creator)
        {
            _cvtCreators[type] = creator;
        }

    }
}
