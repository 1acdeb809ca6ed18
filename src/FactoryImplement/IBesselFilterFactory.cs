using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    /// <summary>
    /// Interface to get BesselFilter Helper
    /// </summary>
    public interface IBesselFilterFactory
    {
        /// <summary>
        /// Callers depend on this interface, so the helper implementation can be replaced.
        /// </summary>
        IBesselFilterHelper GetBesselFilterHelper();
    }
}
