using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    /// <summary>
    /// Interface to get Filter helper
    /// </summary>
    public interface IFilterFactory
    {
        /// <summary>
        /// Callers obtain the filter helper through this rather than constructing it.
        /// </summary>
        IFilterHelper GetFilterHelper();
    }
}
