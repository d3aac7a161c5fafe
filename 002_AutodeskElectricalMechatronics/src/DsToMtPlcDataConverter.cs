/*
 * Converts PLC component pins into pin data by overriding the base pin conversion to compute a
 * numeric position for each pin. A first pass scans all pins and sets two flags: whether any
 * terminal code carries an L or R letter, and whether any term is non-integer or empty. A second
 * pass uses those flags to decide how each qualifying pin's position is derived, then adds the pin
 * through the base helper. Null pins are skipped in both passes.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    internal class DsToMtPlcDataConverter : DsToMtCompDataConverter
    {
        protected DsToMtPlcDataConverter() : base(null)
        {

        }

        protected DsToMtPlcDataConverter(MtDataCacheHelper cache) : base(cache)
        {

        }

        public static DsToMtDataConverter CreateInstance(MtDataCacheHelper cache)
        {
            return new DsToMtPlcDataConverter(cache);
        }


        protected override Collection<ComponentPinData> CreateMtComponentPinData(Collection<ComponentPinOcc> pinOccs)
        {
            Collection<ComponentPinData> pinDataCol = null;

            if (pinOccs != null)
            {
                // Both flags are only ever set, never cleared, and the scan stops as soon as both
                // are true.
                bool isHasLR = false;
                bool isHasNonInt = false;
                foreach (ComponentPinOcc pinOcc in pinOccs)
                {
                    if (pinOcc != null)
                    {
                        if (!isHasLR && !string.IsNullOrEmpty(pinOcc.TermCode))
                        {
                            if (Regex.Matches(pinOcc.TermCode, "[lLrR]").Count > 0)
                            {
                                //pin code with LR indicator, for BR (break contact) - mark -L break / -R 
                                isHasLR = true;
                            }
                        }

                        if (!isHasNonInt)
                        {
                            //has string term which means pin number is not all integer
                            if (!string.IsNullOrEmpty(pinOcc.Term))
                            {
                                int notUsed;
                                isHasNonInt = !int.TryParse(pinOcc.Term, out notUsed);
                            }
                            else
                            {
                                //has empty term
                                isHasNonInt = true;
                            }
                        }
                    }

                    if (isHasLR && isHasNonInt)
                    {
                        break;
                    }
                }
                
                // Pins without a terminal code, an ID or a positive drawing index are skipped, so
                // the result stays null when none qualify or pinOccs is null.
                foreach (ComponentPinOcc pinOcc in pinOccs)
                {
                    if (pinOcc != null && !string.IsNullOrEmpty(pinOcc.TermCode) && pinOcc.ID != null && pinOcc.ID.DrawingIndex > 0)
                    {
                        int termPos = -1;
                        // When L/R codes are present and every term is an integer, the term alone
                        // gives the position and the code is ignored; for example, code "3L" with
                        // term "5" gives 5.
                        if (isHasLR && !isHasNonInt)
                        {
                            if (!int.TryParse(pinOcc.Term, out termPos))
                            {
                                termPos = -1;
                            }
                        }
                        else
                        {
                            // Otherwise the code is mapped so that the L and R forms of one number
                            // get adjacent slots: "3L" strips to 3 and gives 6, "3R" strips to 3
                            // and gives 5, and "A1" never parses and gives -1. With no L/R codes
                            // anywhere, a numeric code is used unchanged.
                            string code = pinOcc.TermCode;
                            // convert 1R to a number 1
                            if (!int.TryParse(code, out termPos))
                            {
                                code = Regex.Replace(code, "[lL]", string.Empty);
                                if (!int.TryParse(code, out termPos))
                                {
                                    // The R strip runs on the already L-stripped code, so a code
                                    // holding both letters, such as "3LR", also ends at 3 and
                                    // gives 5.
                                    code = Regex.Replace(code, "[rR]", string.Empty);
                                    if (!int.TryParse(code, out termPos))
                                    {
                                        termPos = -1;
                                    }
                                    else
                                    {
                                        termPos = termPos * 2 - 1;
                                    }
                                }
                                else
                                {
                                    termPos = termPos * 2;
                                }

                            }
                            else if (isHasLR)
                            {
                                // A plain number among L/R-style codes is doubled, landing on the
                                // same slot as its L form; for example, "3" gives 6.
                                termPos = termPos * 2;
                            }
                        }

                        AddPinInfoToDataCollection(ref pinDataCol, termPos, pinOcc);
                    }
                }
            }

            return pinDataCol;
        }
    }
}
