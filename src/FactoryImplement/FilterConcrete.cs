/*
 * Two factories that each return a new helper instance on every call: one for the general filter
 * helper and one for the Bessel filter helper.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    public class FilterConcrete : IFilterFactory
    {
        public IFilterHelper GetFilterHelper()
        {
            return new FilterHelper();
        }
    }
    public class BesselFilterConcrete : IBesselFilterFactory
    {
        public IBesselFilterHelper GetBesselFilterHelper()
        {
            return new BesselFilterHelper();
        }
    }
}
