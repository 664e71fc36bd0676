/*
 * Plain data types for a stored UI field: its default value, an optional maximum length and its
 * validations. A validation is a required rule with optional server and screen flags, or a range
 * rule whose bounds are kept as strings.
 */
using System.Collections.Generic;

namespace TrackIt.Core.BOM.Metadata
{
    /// <summary>
    /// The stored metadata of one UI field.
    /// </summary>
    public class MetadataField
    {
        public string DefaultValue { get; set; }

        public int? MaxFieldLength { get; set; }

        public IList<Validation> Validations { get; set; }
    }

    public abstract class Validation
    {
    }

    public class RequiredValidation : Validation
    {
        public bool? IsServerRequired { get; set; }

        public bool? IsScreenRequired { get; set; }
    }

    public class RangeValidation : Validation
    {
        public string MinValue { get; set; }

        public string MaxValue { get; set; }
    }
}
