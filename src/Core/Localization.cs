/*
 * Hands out one localizer per culture name, created on first request and cached in a static
 * dictionary under a lock. Each localizer loads its own copy of the metadata file when it is
 * created. It reads labels and tooltips from that copy, and GetText falls back to the default
 * culture's text for a culture the field has no text for.
 */
using System.Collections.Generic;
using TrackIt.Core.BOM.Metadata;
using TrackIt.Core.Metadata;

namespace TrackIt.Core.Localization
{
    public static class Localization
    {
        /// <summary>
        /// Shared by all threads; every read and write happens inside the lock on this same
        /// instance.
        /// </summary>
        private static readonly Dictionary<string, ILocalizer> localizers = new Dictionary<string, ILocalizer>();

        /// <summary>
        /// Gets the localizer of the culture, made once and kept.
        /// </summary>
        public static ILocalizer GetLocalizer(string culture)
        {
            lock (localizers)
            {
                ILocalizer localizer;
                if (!localizers.TryGetValue(culture, out localizer))
                {
                    // Construction reads Metadata.xml through the field initializer, so the file
                    // is loaded while the lock is held.
                    localizer = new Localizer(culture);
                    localizers.Add(culture, localizer);
                }
                return localizer;
            }
        }

        /// <summary>
        /// Gets the localizer of the metadata's default culture.
        /// </summary>
        public static ILocalizer GetDefaultLocalizer()
        {
            // Unless a text carries an empty culture attribute, GetText matches none and falls
            // back to the metadata's default culture.
            return GetLocalizer(string.Empty);
        }
    }

    public interface ILocalizer
    {
        int Version { get; }

        void Reinitialize();

        LocalizedMetadata GetLocalizedMetadata(int metadataId);

        string GetLabelLocalized(int metadataId);
    }

    public class LocalizedMetadata
    {
        public string Label { get; set; }

        public string Tooltip { get; set; }

        public MetadataField Metadata { get; set; }
    }

    internal class Localizer : ILocalizer
    {
        private readonly string culture;
        private readonly Metadata.Metadata metadata = MetadataFactory.GetInstance(null);

        public Localizer(string culture)
        {
            this.culture = culture;
        }

        public int Version
        {
            get { return metadata.Version; }
        }

        public void Reinitialize()
        {
            // Rereads the file into this localizer's metadata only; other cached localizers keep
            // what they loaded.
            metadata.OnReinit(null);
        }

        public LocalizedMetadata GetLocalizedMetadata(int metadataId)
        {
            return new LocalizedMetadata
            {
                Label = GetLabelLocalized(metadataId),
                Tooltip = metadata.GetText(metadataId, culture, "tooltip"),
                Metadata = metadata.GetField(metadataId)
            };
        }

        public string GetLabelLocalized(int metadataId)
        {
            return metadata.GetText(metadataId, culture, "label");
        }
    }
}
