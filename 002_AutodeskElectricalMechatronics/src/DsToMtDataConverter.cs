/*
 * Provides the shared base for converters that turn component occurrences into component data
 * grouped in an ordered dictionary. Subclasses implement the two untyped abstract conversions. The
 * generic Convert and ConvertToPanel wrap them in three steps: they upcast a typed occurrence
 * list, run the abstract step into a private dictionary, and copy each entry into the caller's
 * dictionary with its values narrowed to the requested data type. A lazily built static list
 * supplies component property names shared by all converters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    internal abstract class DsToMtDataConverter
    {
        protected DsToMtDataConverter()
        {
        }

        /// <summary>
        /// Implementations fill the dictionary and report success; the generic wrapper keeps an
        /// entry's items only when its value is a Collection&lt;ComponentData&gt;, and copies
        /// nothing when this returns false.
        /// </summary>
        public abstract bool Convert(ComponentTag compTag, Collection<ComponentOcc> compOccs, ref OrderedDictionary compDataGrpByDwgName);

        public abstract bool ConvertToPanel(Collection<ComponentOcc> panelComps, ref OrderedDictionary compDataGrpByDwgName);

        /// <summary>
        /// Returns false without touching the caller's dictionary when compOccs is null or the
        /// abstract Convert fails. On success each entry is re-added under the same key with only
        /// its S items; for example, an entry of three ComponentData of which two are S arrives
        /// holding those two. Returns true even when no entries were produced, and then a null
        /// caller dictionary stays null.
        /// </summary>
        public bool Convert<T, S>(ComponentTag compTag, Collection<T> compOccs, ref OrderedDictionary compDataGrpByDwgName) where T : ComponentOcc where S : ComponentData
        {
            if (compOccs != null)
            {
                // A base-typed copy is needed because generic collections are invariant, so
                // Collection<T> cannot be passed where Collection<ComponentOcc> is expected.
                Collection<ComponentOcc> occCollection = new Collection<ComponentOcc>();
                foreach (T occ in compOccs)
                {
                    occCollection.Add((ComponentOcc)occ);
                }
               
                // A private dictionary keeps the untyped results apart from the caller's typed
                // ones.
                OrderedDictionary dwgOccDict = new OrderedDictionary();
                if (Convert(compTag, occCollection, ref dwgOccDict))
                {
                    IDictionaryEnumerator dwgOccEnumrator = dwgOccDict.GetEnumerator();
                    if (dwgOccEnumrator != null)
                    {
                        while (dwgOccEnumrator.MoveNext())
                        {
                            Collection<S> typedCompDataCol = null;
                            // If the value is not a Collection<ComponentData>, typedCompDataCol
                            // stays null and the key is still added with a null value.
                            Collection<ComponentData> compDataCol = dwgOccEnumrator.Value as Collection<ComponentData>;
                            if (compDataCol != null)
                            {
                                typedCompDataCol = new Collection<S>();
                                foreach (ComponentData compData in compDataCol)
                                {
                                    // Items of other data types are dropped, so an entry can end
                                    // up as an empty collection.
                                    S compDataInT = compData as S;
                                    if (compDataInT != null)
                                    {
                                        typedCompDataCol.Add(compDataInT);
                                    }
                                }
                            }

                            if (compDataGrpByDwgName == null)
                            {
                                compDataGrpByDwgName = new OrderedDictionary();
                            }
                            // OrderedDictionary.Add throws ArgumentException when the key already
                            // exists, so reusing one caller dictionary across calls requires
                            // distinct keys.
                            compDataGrpByDwgName.Add(dwgOccEnumrator.Key, typedCompDataCol);
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same flow and return rules as the generic Convert, routed through the abstract
        /// ConvertToPanel instead.
        /// </summary>
        public bool ConvertToPanel<T,S>(Collection<T> panelComps, ref OrderedDictionary compDataGrpByDwgName) where T : ComponentOcc where S : ComponentData
        {
            if(panelComps !=null)
            {
                Collection<ComponentOcc> occCollection = new Collection<ComponentOcc>();
                foreach (T occ in panelComps)
                {
                    occCollection.Add((ComponentOcc)occ);
                }
                OrderedDictionary dwgOccDict = new OrderedDictionary();
                if (ConvertToPanel(occCollection, ref dwgOccDict))
                {
                    IDictionaryEnumerator dwgOccEnumrator = dwgOccDict.GetEnumerator();
                    if (dwgOccEnumrator != null)
                    {
                        while (dwgOccEnumrator.MoveNext())
                        {
                            Collection<S> typedCompDataCol = null;
                            Collection<ComponentData> compDataCol = dwgOccEnumrator.Value as Collection<ComponentData>;
                            if (compDataCol != null)
                            {
                                typedCompDataCol = new Collection<S>();
                                foreach (ComponentData compData in compDataCol)
                                {
                                    S compDataInT = compData as S;
                                    if (compDataInT != null)
                                    {
                                        typedCompDataCol.Add(compDataInT);
                                    }
                                }
                            }

                            if (compDataGrpByDwgName == null)
                            {
                                compDataGrpByDwgName = new OrderedDictionary();
                            }
                            compDataGrpByDwgName.Add(dwgOccEnumrator.Key, typedCompDataCol);
                        }
                    }

                    return true;
                }
            }

            return false;
        }
        private static Collection<string> _compProps = null;

        /// <summary>
        /// Built once on first read, after which the same instance is returned, so any change a
        /// caller makes is seen by every later reader. It holds ten names in a fixed order, the
        /// last with a leading asterisk.
        /// </summary>
        public static Collection<string> ComponentProperties
        {
            get
            {
                if (_compProps == null)
                {
                    _compProps = new Collection<string>();
                    _compProps.Add("CAT");
                    _compProps.Add("ASSYCODE");

                    _compProps.Add("DESC1");
                    _compProps.Add("DESC2");
                    _compProps.Add("DESC3");

                    _compProps.Add("MFG");
                    _compProps.Add("ITEM");

                    _compProps.Add("RATING1");
                    _compProps.Add("RATING2");

                    _compProps.Add("*CATALOGCATEGORY");
                }


                return _compProps;
            }
        }

        private string _catalogPath = string.Empty;
    }
}
