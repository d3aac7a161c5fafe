/*
 * Converts terminal occurrences into terminal data, producing at most one record per call and
 * handling schematic and panel terminals separately. SortCompOccsByType splits the input into two
 * instance lists that the IsCreate and Create overrides then read, so sorting must run on each new
 * input before they see it. The schematic path builds from the lowest-level occurrence, taking
 * level numbers from occurrences where it can. The panel path builds from a chosen single-level
 * terminal or spacer using the database level attributes. Both paths end in CreateMtTerminalData
 * and add the result to the dictionary under an occurrence's drawing path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;
using Terminal = Autodesk.Electrical.Database.Terminal;

namespace Autodesk.Electrical.Mechatronics
{
    internal class DsToMtTermDataConverter : DsToMtCompDataConverter
    {
        //sch term occs in different drawings
        private Collection<ComponentOcc> _schTermOccs = null;
        //panel term occs in different drawings
        private Collection<ComponentOcc> _panelTermOccs = null;

        protected DsToMtTermDataConverter() : base(null)
        {

        }

        protected DsToMtTermDataConverter(MtDataCacheHelper cache) : base(cache)
        {

        }

        public static DsToMtDataConverter CreateInstance(MtDataCacheHelper cache)
        {
            return new DsToMtTermDataConverter(cache);
        }


        public override bool ConvertToPanel(Collection<ComponentOcc> panelComps, ref System.Collections.Specialized.OrderedDictionary compDataGrpByDwgName)
        {
            // Bypasses sorting and treats every element as a panel terminal; returns true only if
            // a record was added.
            return CreateMtPanelTerminalData(panelComps, ref compDataGrpByDwgName);
        }


        /// <summary>
        /// check if the specific component type is applicable for this converter
        /// </summary>
        /// <param name="occType"></param>
        /// <returns></returns>
        protected override bool IsApplicable(OccType occType)
        {
            return occType == OccType.PanelTerminal || occType == OccType.SchTerminal;
        }

        /// <summary>
        /// from input components, sort them by ocurrence type,
        /// for example, sort panel term comp from all schematic term comp
        /// if there are component need to be handled
        /// </summary>
        /// <param name="compOccs"></param>
        /// <returns></returns>
        protected override bool SortCompOccsByType(Collection<ComponentOcc> compOccs)
        {
            // Both lists are cleared first so that occurrences from an earlier call cannot carry
            // over; occurrences of any other type are ignored.
            _schTermOccs = null;
            _panelTermOccs = null;
            if (compOccs != null && compOccs.Count > 0)
            {
                foreach(var compOcc in compOccs)
                {
                    if(compOcc != null)
                    {
                        OccType occType = compOcc.OccurrenceType;
                        if(occType == OccType.SchTerminal)
                        {
                            if(_schTermOccs == null)
                            {
                                _schTermOccs = new Collection<ComponentOcc>();
                            }
                            _schTermOccs.Add(compOcc);
                        }
                        else if(occType == OccType.PanelTerminal)
                        {
                            if (_panelTermOccs == null)
                            {
                                _panelTermOccs = new Collection<ComponentOcc>();
                            }
                            _panelTermOccs.Add(compOcc);
                        }
                    }
                }

                // Returns true for any non-empty input, even when no element was a schematic or
                // panel terminal.
                return true;
            }

            return false;
        }

        /// <summary>
        /// flag indicating if there is schematic terminal
        /// </summary>
        /// <returns></returns>
        protected override bool IsCreateSchematicData()
        {
            if (_schTermOccs != null && _schTermOccs.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// flag indicating if only panel terminal
        /// </summary>
        /// <returns></returns>
        protected override bool IsCreatePanelOnlyData()
        {
            // Schematic terminals take priority: panel-only data is produced only when no
            // schematic terminal was sorted.
            if (!IsCreateSchematicData() && _panelTermOccs != null && _panelTermOccs.Count > 0)
            {
                return true;
            }

            return false;
        }

        protected override bool CreateSchematicData(ref System.Collections.Specialized.OrderedDictionary compDataGrpByDwgName)
        {
            // The inner result is discarded, so this returns true even when no record was added;
            // CreatePanelOnlyData behaves the same way.
            CreateMtSchTerminalData(_schTermOccs, ref compDataGrpByDwgName);
            return true;
        }

        protected override bool CreatePanelOnlyData(ref System.Collections.Specialized.OrderedDictionary compDataGrpByDwgName)
        {
            CreateMtPanelTerminalData(_panelTermOccs, ref compDataGrpByDwgName);
            return true;
        }

        /// <summary>
        /// Create schematic data
        /// </summary>
        /// <param name="schTerms"></param>
        /// <param name="compDataGrpByDwgName"></param>
        /// <returns></returns>
        private bool CreateMtSchTerminalData(Collection<ComponentOcc> schTerms, ref System.Collections.Specialized.OrderedDictionary compDataGrpByDwgName)
        {
            // Every non-null element must be a TerminalSchOcc because the foreach casts it.
            // Returns true only when a record was built and added under the chosen occurrence's
            // drawing path.
            if (schTerms != null && schTerms.Count > 0)
            {
                TerminalSchOcc topLvlTermOcc = null;
                // Starts at -1 so that the first occurrence with a positive level always becomes
                // the top one.
                int topLvlIndex = -1;

                //check if all level exists, if not, only load what is in the drawing
                Dictionary<int, string> levelNumberDictByDwg = new Dictionary<int, string>();

                // For each positive level index, records the number of the first occurrence seen,
                // and tracks the occurrence with the lowest level index as the top one.
                foreach (TerminalSchOcc termOcc in schTerms)
                {
                    if (termOcc != null && termOcc.LevelIndex > 0 && !levelNumberDictByDwg.ContainsKey(termOcc.LevelIndex))
                    {
                        levelNumberDictByDwg.Add(termOcc.LevelIndex, termOcc.Number);

                        if (topLvlIndex < 0 || termOcc.LevelIndex < topLvlIndex)
                        {
                            topLvlIndex = termOcc.LevelIndex;
                            topLvlTermOcc = termOcc;
                        }
                    }
                }

                Collection<TerminalLevelData> levelCol = null;
                // Database levels are read only when every occurrence has its own distinct
                // positive level. For example, occurrences at levels 1, 2 and 3 of a three-level
                // terminal give three level records whose numbers come from those occurrences. Two
                // occurrences both at level 1 give counts of 2 and 1, so the first-element
                // fallback is used.
                if (schTerms.Count == levelNumberDictByDwg.Count && topLvlTermOcc != null)
                {
                    Terminal term = topLvlTermOcc.Component as Terminal;
                    if (term != null)
                    {
                        int count = term.LevelCount;
                        if (count > 0)
                        {
                            Collection<TerminalLevelData> dataCol = new Collection<TerminalLevelData>();
                            bool isValid = true;

                            for (int ii = 1; ii <= count; ii++)
                            {
                                TermLevel level = term[ii];
                                if (level != null)
                                {
                                    TerminalLevelData data = new TerminalLevelData();

                                    //number from each drawing of the same component
                                    string number = null;
                                    // A level with no occurrence in this input falls back to the
                                    // TERM attribute stored for that level.
                                    if (levelNumberDictByDwg.ContainsKey(ii))
                                    {
                                        number = levelNumberDictByDwg[ii];
                                    }
                                    else
                                    {
                                        number = level.Attributes["TERM"] as string;
                                    }

                                    string label = level.Attributes["LABEL"] as string;
                                    string internalPin = level.Attributes["PINL"] as string;
                                    string externalPin = level.Attributes["PINR"] as string;

                                    data.SetAttributeValue(TerminalLevelData.NUMBER, number);
                                    data.SetAttributeValue(TerminalLevelData.LABEL, label);
                                    data.SetAttributeValue(TerminalLevelData.INTERNALPINNAME, internalPin);
                                    data.SetAttributeValue(TerminalLevelData.EXTERNALPINNAME, externalPin);

                                    dataCol.Add(data);
                                }
                                else
                                {
                                    // One missing level discards the whole set, which leads to the
                                    // single default level built further down.
                                    isValid = false;
                                    break;
                                }
                            }

                            if (isValid)
                            {
                                levelCol = dataCol;

                            }
                        }
                    }
                }
                else if(schTerms.Count > 0 && schTerms[0] != null)
                {
                    //use the first term occ to generate the terminal data
                    topLvlTermOcc = schTerms[0] as TerminalSchOcc;
                }

                // In the fallback case, a null first element leaves the lowest-level occurrence
                // found earlier as the top one; if that is also null, no record is created and the
                // method returns false.
                if(topLvlTermOcc != null)
                {
                    // Guarantees the record has at least one level, carrying the top occurrence's
                    // number.
                    if (levelCol == null)
                    {
                        //if no level is extracted from database, create the default level
                        levelCol = new Collection<TerminalLevelData>();

                        TerminalLevelData data = new TerminalLevelData();
                        data.SetAttributeValue(TerminalLevelData.NUMBER, topLvlTermOcc.Number);
                        levelCol.Add(data);
                    }

                  
                    TerminalData mtData = CreateMtTerminalData(topLvlTermOcc, levelCol);
                    if (mtData != null)
                    {
                        //cache data in each mtData, used to save to graphical object instead of cache back to each occurrence
                        //it is used to retrieve modified prop and call even it is not the only occ from same dwg name
                        if (AddMtCompDataToDict(ref compDataGrpByDwgName, topLvlTermOcc.ID.DrawingPath, mtData))
                        {
                            // The whole input list is cached against the record, not only the top
                            // occurrence.
                            CacheCompData(mtData, schTerms);
                            return true;
                        }

                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Create panel data
        /// </summary>
        /// <param name="panelTerms"></param>
        /// <param name="compDataGrpByDwgName"></param>
        /// <returns></returns>
        private bool CreateMtPanelTerminalData(Collection<ComponentOcc> panelTerms, ref System.Collections.Specialized.OrderedDictionary compDataGrpByDwgName)
        {
            // Every non-null element must be a TerminalPanelOcc. Later matches overwrite earlier
            // ones, so the last occurrence whose terminal has a qualifying category is used; if
            // none qualifies, the method returns false.
            if (panelTerms != null)
            {              
                TerminalPanelOcc occ = null;
                
                foreach (TerminalPanelOcc tPOcc in panelTerms)
                {
                    if (tPOcc != null)
                    {
                        Terminal term = tPOcc.Component as Terminal;
                        if (term != null)
                        {
                            string category = term.Attributes["CATEGORY"] as string;
                            // The comparison is ordinal and exact, so values such as "01" or " 1"
                            // do not match.
                            if (!string.IsNullOrEmpty(category))
                            {
                                // single level terminals or spacers (excludes acessories)
                                if (string.Compare(category, "1", StringComparison.Ordinal) == 0
                                    || string.Compare(category, "3", StringComparison.Ordinal) == 0)
                                {
                                    occ = tPOcc;
                                }              
                            }
                        }
                    }
                }

                if (occ != null)
                {
                    Terminal term = occ.Component as Terminal;
                    Collection<TerminalLevelData> levelCol = null;
                    if (term != null)
                    {
                        int count = term.LevelCount;
                        if (count > 0)
                        {
                            Collection<TerminalLevelData> dataCol = new Collection<TerminalLevelData>();
                            bool isValid = true;

                            for (int ii = 1; ii <= count; ii++)
                            {
                                TermLevel level = term[ii];
                                if (level != null)
                                {
                                    TerminalLevelData data = new TerminalLevelData();

                                    // Unlike the schematic path, numbers come only from the
                                    // level's TERM attribute, never from the occurrences.
                                    string number = level.Attributes["TERM"] as string;
                                    string label = level.Attributes["LABEL"] as string;
                                    string internalPin = level.Attributes["PINL"] as string;
                                    string externalPin = level.Attributes["PINR"] as string;

                                    data.SetAttributeValue(TerminalLevelData.NUMBER, number);
                                    data.SetAttributeValue(TerminalLevelData.LABEL, label);
                                    data.SetAttributeValue(TerminalLevelData.INTERNALPINNAME, internalPin);
                                    data.SetAttributeValue(TerminalLevelData.EXTERNALPINNAME, externalPin);

                                    dataCol.Add(data);
                                }
                                else
                                {
                                    isValid = false;
                                    break;
                                }
                            }

                            if (isValid)
                            {
                                levelCol = dataCol;

                            }
                        }

                        //if no level is found
                        if (levelCol == null && !term.IsAccessory)
                        {
                            //if no level is extracted from database, create the default level
                            levelCol = new Collection<TerminalLevelData>();

                            TerminalLevelData data = new TerminalLevelData();
                            data.SetAttributeValue(TerminalLevelData.NUMBER, occ.Number);
                            levelCol.Add(data);
                        }

                        
                        // For an accessory terminal without valid levels, levelCol is still null
                        // here and is attached as null.
                        TerminalData mtData = CreateMtTerminalData(occ, levelCol);
                        if (mtData != null)
                        {
                            // Unlike the schematic path, nothing is cached back to the occurrences
                            // after the record is added.
                            if (AddMtCompDataToDict(ref compDataGrpByDwgName, occ.ID.DrawingPath, mtData))
                            {
                                return true;
                            }
                        }

                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Create MT terminal data from a terminal occurrence data
        /// </summary>
        /// <param name="termOcc"></param>
        /// <param name="termLevelData"></param>
        /// <returns></returns>
        private TerminalData CreateMtTerminalData(TerminalOcc termOcc, Collection<TerminalLevelData> termLevelData)
        {
            // Returns null when the occurrence is null or its component is not a Terminal.
            if (termOcc != null)
            {
                Terminal term = termOcc.Component as Terminal;
                if (term != null)
                {
                    //terminal data is the sub class of PswitchData, so not use CreateMtComponentData method to create it
                    TerminalData mtData = new TerminalData();
                    // The record is filled first from the occurrence and then from the terminal's
                    // attribute dictionary, and the supplied level list is attached afterward.
                    PopulateMtComponentDataFromOcc(termOcc, mtData);
                    PopulateMtComponentDataFromAttDict(term.Attributes, mtData);
                    mtData.LevelData = termLevelData;

                    if (term.IsAccessory)
                    {
                        // For accessories, the occurrence's number is also stored as the accessory
                        // name.
                        mtData.SetAttributeValue(TerminalData.ACCESSORYNAME, termOcc.Number);
                    }

                    return mtData;
                }
            }

            return null;
        }

    }
}
