using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TrackIt.Core.BOM.Metadata;

namespace TrackIt.Core.Metadata
{
    /// <summary>
    /// The metadata of the application: its version, default culture and fields, read from
    /// App_Data\Metadata.xml under the application's base directory.
    /// </summary>
    public class Metadata : IDisposable
    {
        private XElement root;

        public Metadata()
        {
            OnReinit(null);
        }

        public static string DataDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"); }
        }

        public int Version
        {
            get { return (int)root.Attribute("version"); }
        }

        public string DefaultCulture
        {
            get { return (string)root.Attribute("defaultCulture"); }
        }

        /// <summary>
        /// Reads the data file again.
        /// </summary>
        public void OnReinit(object args)
        {
            root = XDocument.Load(Path.Combine(DataDirectory, "Metadata.xml")).Root;
        }

        public MetadataField GetField(int metadataId)
        {
            XElement field = GetFieldElement(metadataId);
            return new MetadataField
            {
                DefaultValue = (string)field.Attribute("defaultValue"),
                MaxFieldLength = (int?)field.Attribute("length"),
                Validations = field.Elements("required").Select(e => (Validation)new RequiredValidation
                {
                    IsServerRequired = (bool?)e.Attribute("server"),
                    IsScreenRequired = (bool?)e.Attribute("screen")
                }).Concat(field.Elements("range").Select(e => new RangeValidation
                {
                    MinValue = (string)e.Attribute("min"),
                    MaxValue = (string)e.Attribute("max")
                })).ToList()
            };
        }

        /// <summary>
        /// Gets a text of the field ("label" or "tooltip") in the culture, or in the default
        /// culture when the culture has no text for the field.
        /// </summary>
        public string GetText(int metadataId, string culture, string name)
        {
            var texts = GetFieldElement(metadataId).Elements("text");
            XElement text = texts.FirstOrDefault(e => (string)e.Attribute("culture") == culture)
                ?? texts.First(e => (string)e.Attribute("culture") == DefaultCulture);
            return (string)text.Attribute(name);
        }

        public void Dispose()
        {
            root = null;
        }

        private XElement GetFieldElement(int metadataId)
        {
            return root.Elements("field").Single(e => (int)e.Attribute("id") == metadataId);
        }
    }

    public static class MetadataFactory
    {
        /// <summary>
        /// Gets metadata freshly read from the data file; context is not used.
        /// </summary>
        public static Metadata GetInstance(object context)
        {
            return new Metadata();
        }
    }
}
