/*
 * Stores named sections of string parameters in one XML file, Configuration.xml in the App_Data
 * folder that also holds Metadata.xml. Configuration loads the file once when it is constructed,
 * or starts from an empty configuration element if the file is absent. Sections are found by their
 * path attribute concatenated with their name attribute. SetSection replaces any match and saves
 * the whole document straight away. The locators build a key from an application key and a user
 * id, but the store takes a locator without reading it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TrackIt.Core.Configuration
{
    public abstract class ConfigurationLocator
    {
        public abstract string Key { get; }
    }

    public class UserPreferencesLocator : ConfigurationLocator
    {
        public UserPreferencesLocator(string appConfigKey, string userId)
        {
            AppConfigKey = appConfigKey;
            UserId = userId;
        }

        public string AppConfigKey { get; private set; }

        public string UserId { get; private set; }

        public override string Key
        {
            // For example, application key "web" and user "42" give "web.42".
            get { return AppConfigKey + "." + UserId; }
        }
    }

    public static class ConfigurationLocatorFactory
    {
        public static ConfigurationLocator GetWebUserPreferencesConfigurationLocator(string userId)
        {
            return new UserPreferencesLocator("web", userId);
        }
    }

    /// <summary>
    /// A named set of string parameters, stored under its path followed by its name.
    /// </summary>
    public class ConfigurationSection
    {
        public ConfigurationSection(string name, string path, IDictionary<string, string> parameters)
        {
            Name = name;
            Path = path;
            // Copying keeps later changes to the caller's dictionary out of the section; null
            // gives an empty set.
            Parameters = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>());
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public IDictionary<string, string> Parameters { get; private set; }

        public void SetParameterValue(string name, string value)
        {
            Parameters[name] = value;
        }

        public string GetStringParameterValue(string name)
        {
            // Throws KeyNotFoundException when the parameter is absent.
            return Parameters[name];
        }
    }

    public static class ConfigurationFactory
    {
        public static Configuration GetInstance()
        {
            return new Configuration();
        }
    }

    /// <summary>
    /// The configuration store, kept in App_Data\Configuration.xml beside the metadata data file.
    /// </summary>
    public class Configuration : IDisposable
    {
        private readonly string file = System.IO.Path.Combine(Metadata.Metadata.DataDirectory, "Configuration.xml");
        private readonly XElement root;

        public Configuration()
        {
            // With no file yet, nothing is written to disk until the first SetSection.
            root = File.Exists(file) ? XDocument.Load(file).Root : new XElement("configuration");
        }

        /// <summary>
        /// Gets the section stored under sectionName (path followed by name), or null.
        /// </summary>
        public ConfigurationSection GetSection(ConfigurationLocator locator, string sectionName)
        {
            // The locator is ignored. The name must equal path + name with no separator, e.g. path
            // "user/" and name "grid" are found as "user/grid".
            XElement element = Find(sectionName);
            // Two parameter elements with the same name make ToDictionary throw ArgumentException.
            return element == null ? null : new ConfigurationSection((string)element.Attribute("name"),
                (string)element.Attribute("path"),
                element.Elements("parameter").ToDictionary(e => (string)e.Attribute("name"), e => e.Value));
        }

        public void SetSection(ConfigurationLocator locator, ConfigurationSection section)
        {
            // Removing the old element first keeps one section per path + name; the new one is
            // appended at the end.
            XElement old = Find(section.Path + section.Name);
            if (old != null)
            {
                old.Remove();
            }
            root.Add(new XElement("section", new XAttribute("path", section.Path), new XAttribute("name", section.Name),
                section.Parameters.Select(p => new XElement("parameter", new XAttribute("name", p.Key), p.Value))));
            // Each call rewrites the whole file.
            root.Save(file);
        }

        public void Dispose()
        {
        }

        private XElement Find(string sectionName)
        {
            return root.Elements("section").FirstOrDefault(
                e => (string)e.Attribute("path") + (string)e.Attribute("name") == sectionName);
        }
    }
}
