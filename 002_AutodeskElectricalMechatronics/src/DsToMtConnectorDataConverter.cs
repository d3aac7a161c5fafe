namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Converter for connectors and junction boxes; the catalog database is where their pin lists
    /// are defined.
    /// </summary>
    internal class DsToMtConnectorDataConverter : DsToMtCompDataConverter
    {
        protected DsToMtConnectorDataConverter(MtDataCacheHelper cache) : base(cache)
        {
        }

        public static DsToMtDataConverter CreateInstance(MtDataCacheHelper cache)
        {
            return new DsToMtConnectorDataConverter(cache);
        }

        public string CatalogDBPath { get; set; } = string.Empty;
    }
}
