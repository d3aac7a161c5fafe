namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Converter for cables: a cable's conductors are its pins.
    /// </summary>
    internal class DsToMtCableDataConverter : DsToMtCompDataConverter
    {
        protected DsToMtCableDataConverter(MtDataCacheHelper cache) : base(cache)
        {
        }

        public static DsToMtDataConverter CreateInstance(MtDataCacheHelper cache)
        {
            return new DsToMtCableDataConverter(cache);
        }
    }
}
