using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Electrical.Database;
using Autodesk.Mechatronics.Core;

namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Keeps, for each converted component data, the occurrences it was made from.
    /// </summary>
    internal class MtDataCacheHelper
    {
        private readonly Dictionary<ComponentData, Collection<ComponentOcc>> _compOccs = new Dictionary<ComponentData, Collection<ComponentOcc>>();

        public void CacheCompData(ComponentData compData, Collection<ComponentOcc> compOccs)
        {
            _compOccs[compData] = compOccs;
        }
    }
}
