/*
 * Turns the occurrences of one component tag into a single ComponentData and files it under a
 * drawing path in an OrderedDictionary that the caller passes by ref and reuses across tags.
 * Convert first sorts the occurrences into schematic and panel lists kept in fields, then builds
 * from the schematic list if it has entries and otherwise from the panel list. Both routes end in
 * CreateMtComponentData, which pools the pins of every occurrence in the list, takes the id and
 * attributes from the first occurrence, adds the result to the dictionary and only then hands it
 * to the cache. Because the lists live in fields between the sort and the build, one instance must
 * not run two conversions at the same time.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Converter for a plain component: one component data for the tag, made from its first
    /// schematic occurrence with the pins of all schematic occurrences, or, when it has no schematic
    /// occurrence, from its first panel occurrence.
    /// </summary>
    internal class DsToMtCompDataConverter : DsToMtDataConverter
    {
        /// <summary>
        /// May be null; CacheCompData then skips caching.
        /// </summary>
        private readonly MtDataCacheHelper _cache;
        /// <summary>
        /// Replaced on every SortCompOccsByType call and read afterwards by the IsCreate and Create
        /// methods; null until the first sort.
        /// </summary>
        private Collection<ComponentOcc> _schOccs = null;
        private Collection<ComponentOcc> _panelOccs = null;

        protected DsToMtCompDataConverter(MtDataCacheHelper cache)
        {
            _cache = cache;
        }

        public static DsToMtDataConverter CreateInstance(MtDataCacheHelper cache)
        {
            return new DsToMtCompDataConverter(cache);
        }

        /// <summary>
        /// True only when a ComponentData was added. It returns false when no occurrence is
        /// applicable, when the first occurrence of the chosen list is null, or when its drawing
        /// path is empty. compTag itself is not read.
        /// </summary>
        public override bool Convert(ComponentTag compTag, Collection<ComponentOcc> compOccs, ref OrderedDictionary compDataGrpByDwgName)
        {
            if (!SortCompOccsByType(compOccs))
            {
                return false;
            }

            // Schematic wins. For example, a tag with two schematic and three panel occurrences
            // gives one data built from the two schematic ones, and the panel pins are left out.
            if (IsCreateSchematicData())
            {
                return CreateSchematicData(ref compDataGrpByDwgName);
            }

            if (IsCreatePanelOnlyData())
            {
                return CreatePanelOnlyData(ref compDataGrpByDwgName);
            }

            // With these implementations a true sort always leaves one list non-empty, so this is
            // reached only when a subclass overrides the checks.
            return false;
        }

        /// <summary>
        /// Skips sorting and IsApplicable, so every given occurrence is used whatever its type, and
        /// the list fields are left untouched.
        /// </summary>
        public override bool ConvertToPanel(Collection<ComponentOcc> panelComps, ref OrderedDictionary compDataGrpByDwgName)
        {
            return CreateMtComponentData(panelComps, ref compDataGrpByDwgName);
        }

        /// <summary>
        /// Terminal occurrence types are dropped by the sort; a subclass widens the set by
        /// overriding this.
        /// </summary>
        protected virtual bool IsApplicable(OccType occType)
        {
            return occType == OccType.Schematic || occType == OccType.Panel;
        }

        /// <summary>
        /// Splits the applicable occurrences into schematic and panel ones; false when there is
        /// nothing to convert.
        /// </summary>
        protected virtual bool SortCompOccsByType(Collection<ComponentOcc> compOccs)
        {
            _schOccs = new Collection<ComponentOcc>();
            _panelOccs = new Collection<ComponentOcc>();
            if (compOccs != null)
            {
                foreach (ComponentOcc compOcc in compOccs)
                {
                    // Every applicable type other than Panel goes to the schematic list, so a
                    // subclass that also accepts SchTerminal gets those occurrences into _schOccs.
                    if (compOcc != null && IsApplicable(compOcc.OccurrenceType))
                    {
                        (compOcc.OccurrenceType == OccType.Panel ? _panelOccs : _schOccs).Add(compOcc);
                    }
                }
            }

            return _schOccs.Count > 0 || _panelOccs.Count > 0;
        }

        protected virtual bool IsCreateSchematicData()
        {
            return _schOccs != null && _schOccs.Count > 0;
        }

        protected virtual bool IsCreatePanelOnlyData()
        {
            // Repeats the schematic check so that panel-only data is never chosen while schematic
            // occurrences exist.
            return !IsCreateSchematicData() && _panelOccs != null && _panelOccs.Count > 0;
        }

        protected virtual bool CreateSchematicData(ref OrderedDictionary compDataGrpByDwgName)
        {
            return CreateMtComponentData(_schOccs, ref compDataGrpByDwgName);
        }

        protected virtual bool CreatePanelOnlyData(ref OrderedDictionary compDataGrpByDwgName)
        {
            return CreateMtComponentData(_panelOccs, ref compDataGrpByDwgName);
        }

        /// <summary>
        /// Pins in the order the occurrences give them; pins without a code or a drawing are
        /// skipped.
        /// </summary>
        protected virtual Collection<ComponentPinData> CreateMtComponentPinData(Collection<ComponentPinOcc> pinOccs)
        {
            Collection<ComponentPinData> pinDataCol = null;
            if (pinOccs != null)
            {
                foreach (ComponentPinOcc pinOcc in pinOccs)
                {
                    // The position passed is the count of pins already kept, so skipped pins leave
                    // no gaps: pins A, one without a code, then B get positions 0 and 1.
                    if (pinOcc != null && !string.IsNullOrEmpty(pinOcc.TermCode) && pinOcc.ID != null && pinOcc.ID.DrawingIndex > 0)
                    {
                        AddPinInfoToDataCollection(ref pinDataCol, pinDataCol == null ? 0 : pinDataCol.Count, pinOcc);
                    }
                }
            }

            // Null, not an empty collection, when no pin qualifies.
            return pinDataCol;
        }

        protected void AddPinInfoToDataCollection(ref Collection<ComponentPinData> pinDataCol, int termPos, ComponentPinOcc pinOcc)
        {
            if (pinDataCol == null)
            {
                pinDataCol = new Collection<ComponentPinData>();
            }

            ComponentPinData pinData = new ComponentPinData();
            pinData.SetAttributeValue(ComponentPinData.NAME, pinOcc.TermCode);
            pinData.SetAttributeValue(ComponentPinData.POSITION, termPos.ToString());
            pinDataCol.Add(pinData);
        }

        protected void PopulateMtComponentDataFromOcc(ComponentOcc compOcc, ComponentData compData)
        {
            // Writes the component id as a decimal string; compOcc.Component must not be null.
            compData.SetAttributeValue(ComponentData.ID, compOcc.Component.Id.ToString());
        }

        /// <summary>
        /// Copies the tag, the catalog properties and the codes that the core reads.
        /// </summary>
        protected void PopulateMtComponentDataFromAttDict(IDictionary attributes, ComponentData compData)
        {
            if (attributes == null)
            {
                return;
            }

            // Only names whose values are strings are copied (see SetAttribute). A name that is in
            // ComponentProperties and also in the five codes below is set twice, with the same
            // value both times.
            foreach (string name in ComponentProperties)
            {
                SetAttribute(attributes, name, compData);
            }
            foreach (string name in new[] { ComponentData.TAG, ComponentData.TAGSTRIP, ComponentData.INSTALLATION, ComponentData.LOCATION, ComponentData.POLARIZATION })
            {
                SetAttribute(attributes, name, compData);
            }
        }

        /// <summary>
        /// Adds the data to its drawing's collection, which is made on first use.
        /// </summary>
        protected bool AddMtCompDataToDict(ref OrderedDictionary compDataGrpByDwgName, string drawingPath, ComponentData compData)
        {
            if (string.IsNullOrEmpty(drawingPath) || compData == null)
            {
                return false;
            }

            if (compDataGrpByDwgName == null)
            {
                compDataGrpByDwgName = new OrderedDictionary();
            }
            // OrderedDictionary returns null for a missing key, and "as" gives null for a value of
            // another type, so either case starts a new collection. Keys compare by string
            // equality, so "A.dwg" and "a.dwg" become two drawings.
            Collection<ComponentData> compDataCol = compDataGrpByDwgName[drawingPath] as Collection<ComponentData>;
            if (compDataCol == null)
            {
                compDataCol = new Collection<ComponentData>();
                // Keys keep the order in which they were first added, and the mapper later emits
                // drawings in this order.
                compDataGrpByDwgName[drawingPath] = compDataCol;
            }
            compDataCol.Add(compData);
            return true;
        }

        protected void CacheCompData(ComponentData compData, Collection<ComponentOcc> compOccs)
        {
            if (_cache != null)
            {
                _cache.CacheCompData(compData, compOccs);
            }
        }

        private bool CreateMtComponentData(Collection<ComponentOcc> compOccs, ref OrderedDictionary compDataGrpByDwgName)
        {
            // Returns early without touching the dictionary; only the first entry is checked for
            // null.
            if (compOccs == null || compOccs.Count == 0 || compOccs[0] == null)
            {
                return false;
            }

            ComponentOcc firstOcc = compOccs[0];
            Collection<ComponentPinOcc> pinOccs = new Collection<ComponentPinOcc>();
            foreach (ComponentOcc compOcc in compOccs)
            {
                // Each occurrence's Pins is enumerated, so a null occurrence after the first
                // throws NullReferenceException here.
                foreach (ComponentPinOcc pinOcc in compOcc.Pins)
                {
                    pinOccs.Add(pinOcc);
                }
            }

            ComponentData compData = new ComponentData();
            PopulateMtComponentDataFromOcc(firstOcc, compData);
            PopulateMtComponentDataFromAttDict(firstOcc.Component.Attributes, compData);
            compData.PinData = CreateMtComponentPinData(pinOccs);
            // The drawing path always comes from the first occurrence, which must have a non-null
            // ID.
            if (AddMtCompDataToDict(ref compDataGrpByDwgName, firstOcc.ID.DrawingPath, compData))
            {
                // Caching happens only after the data is added, and the cache gets the whole list
                // of occurrences, not just the first.
                CacheCompData(compData, compOccs);
                return true;
            }

            return false;
        }

        private static void SetAttribute(IDictionary attributes, string name, ComponentData compData)
        {
            // Hashtable gives null for a missing key, and "as string" gives null for a non-string
            // value, so both leave the attribute unset.
            string value = attributes[name] as string;
            if (value != null)
            {
                compData.SetAttributeValue(name, value);
            }
        }
    }
}
