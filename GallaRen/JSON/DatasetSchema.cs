using System.Collections.Generic;

namespace GallaRen.JSON
{
    /// <summary>
    /// The DatasetSchema for dataset serialization supported by fastJSON
    /// </summary>
    public class DatasetSchema
    {
        /// <summary>
        /// Holds the schema information that goes with a serialized dataset.
        /// </summary>
        public List<string> Info { get; set; }
        public string Name { get; set; }
    }
}
