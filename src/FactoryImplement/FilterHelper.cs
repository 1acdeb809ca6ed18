using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using System;
using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    public class FilterHelper : IFilterHelper
    {
        public List<FilterSummaryModel> GetAllFilters()
        {
            throw new NotImplementedException();
        }

        public FilterSummaryModel GetFilterDetails(string name)
        {
            throw new NotImplementedException();
        }

        public FilterModel GetRawFilters()
        {
            throw new NotImplementedException();
        }

        public bool AddFilter(FilterSummaryModel summary)
        {
            throw new NotImplementedException();
        }

        public bool CheckFilterExists(string name)
        {
            throw new NotImplementedException();
        }

        public void UpdateFilter()
        {
            throw new NotImplementedException();
        }

        public void DeleteFilter(string name)
        {
            throw new NotImplementedException();
        }

        public bool CreateStandardFilter(List<Classes.StandardFilter> standFilter)
        {
            throw new NotImplementedException();
        }
    }
}
