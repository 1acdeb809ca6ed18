/*
 * Defines the JSON shape of a filter list for Newtonsoft.Json. FilterModel wraps the "Filters"
 * array, and each Filter carries its name, id, description, order, type, creation date and one
 * FilterCoefficient, which holds two lists of doubles.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models
{
  public  class FilterModel
    {
        [JsonProperty(PropertyName = "Filters")]
        public List<Filter> Filters { get; set; }
    }

    public class Filter
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }

        /// <summary>
        /// The JsonProperty string, not the C# name, is the key matched during serialization; when
        /// the "coefficients" key is absent, this stays null.
        /// </summary>
        [JsonProperty(PropertyName = "coefficients")]
        public FilterCoefficient Coefficients { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "createdDate")]
        public DateTime CreatedDate { get; set; }
    }

    public class FilterCoefficient
    {
        [JsonProperty(PropertyName = "iVals")]
        public List<double> Ivals { get; set; }

        [JsonProperty(PropertyName = "oVals")]
        public List<double> OVals { get; set; }
    }
}
