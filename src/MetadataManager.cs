using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TrackIt.Core.Metadata;
using TrackIt.Core.BOM.Metadata;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using TrackIt.Core.Localization;
using TrackIt.Framework.ErrorHandling;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Text;
using System.Globalization;

namespace TrackIt.Application.Web.Framework.Common
{
    /// <summary>
    /// Provides a set of static methods for translating metadata information to JavaScript.
    /// </summary>
    public static class MetadataManager
    {
        private const string Tab = "";
        private const string LineBreak = "";

        /// <summary>
        /// Generates the JavaScript file containing all non NULL metadata information from the
        /// database provided the version of the database is different than 
        /// the version of the specified JavaScript file.
        /// </summary>
        /// <param name="culture">The culture name.</param>
        /// <param name="path">The path of the JavaScript file.</param>
        /// <param name="scriptFileBaseName">The base part of the file name.</param>
        /// <param name="idListFileName">UIMetadataIds file name.</param>
        /// <returns>The version of the information in the file either before or after.</returns>
        /// <remarks>
        /// The format of the path argument should not contain a trailing backslash as the
        /// file name is appended using Path.Combine.
        /// </remarks>
        public static int GenerateJavaScript(string culture, string path, string scriptFileBaseName, string idListFileName)
        {
            int version = -1;
            ILocalizer localizer = Localization.GetLocalizer(culture);
            localizer.Reinitialize();
            using (Metadata tmpMetadata = MetadataFactory.GetInstance(null))
            {
                tmpMetadata.OnReinit(null);
            }
            string scriptFile = Path.Combine(path, string.Format("{0}.{1}.js", scriptFileBaseName, culture));
            try
            {
                using (StreamReader reader = new StreamReader(scriptFile))
                {
                    string line = reader.ReadLine();
                    Match match = Regex.Match(line, @"^// Version: ([1-9][0-9]*)$");
                    if (match.Success && match.Groups.Count == 2)
                    {
                        version = Int32.Parse(match.Groups[1].Value);
                    }
                }
            }
            catch
            { }
            if (version != localizer.Version)
            {
                string idFilePath = Path.Combine(path, idListFileName);
                string[] ids = File.ReadAllLines(idFilePath);
                int[] idList = ids.Select(s => Int32.Parse(s)).ToArray();

                string script = GenerateMetadataScript(localizer, idList);
                string tmpScriptFile = scriptFile + ".tmp";
                File.WriteAllText(tmpScriptFile, script);
                File.Delete(scriptFile);
                File.Move(tmpScriptFile, scriptFile);
            }
            return localizer.Version;
        }

        /// <summary>
        /// Gets the error code not found message.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Error message</returns>
        public static string GetErrorCodeNotFoundMessage(ErrorCode errorCode, object[] args)
        {
            try
            {
                FieldInfo fieldInfo = (FieldInfo)errorCode.GetType().FindMembers(
                    MemberTypes.Field,
                    BindingFlags.Static | BindingFlags.Public,
                    (memberInfo, param) => ((FieldInfo)memberInfo).GetValue(null).Equals(param),
                    errorCode).Single();
                DefaultErrorMessageAttribute defaultMessageAttribute =
                    (DefaultErrorMessageAttribute)fieldInfo.GetCustomAttributes(typeof(DefaultErrorMessageAttribute), false).Single();
                string output = defaultMessageAttribute.DefaultErrorMessage;
                if (args != null && args.Length > 0)
                {
                    output = string.Format(output, args);
                }
                return output;
            }
            catch
            {
                // This method should only use core libraries that we can count on running so that
                // we don't create an endless loop of exceptions out of this when the message is
                // just not there.
                return ErrorManager.GetErrorCodeNotFoundDefaultMessage(errorCode, args);
            }
        }

        /// <summary>
        /// Extracts text literals that need to be declared as resources elsewhere.
        /// This function does nothing, it is an empty function that will be invoked by the
        /// XGetText tool. Do not Edit or Delete without consultation.
        /// </summary>
        /// <param name="s">The resource to extract</param>
        /// <returns>The resource</returns>
        public static string T2(string s)
        {
            return s;
        }

        private static string GenerateMetadataScript(ILocalizer localizer, int[] uiFieldIds)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Ext.ns('TI');");
            sb.Append("TI.UIMetadata = {");
            if (uiFieldIds.Count() > 0)
            {
                foreach (int metadataId in uiFieldIds)
                {
                    LocalizedMetadata locMetadata = localizer.GetLocalizedMetadata(metadataId);
                    string id = string.Format("${0}", metadataId).Replace('-', '_');
                    sb.AppendFormat("{3}{2}{0}: {{{3}{2}{2}txt: '{1}'", id, Escape(locMetadata.Label), Tab, LineBreak);
                    if (!string.IsNullOrEmpty(locMetadata.Tooltip))
                    {
                        sb.AppendFormat(",{1}{0}{0}tt: '{2}'", Tab, LineBreak, Escape(locMetadata.Tooltip));
                    }
                    if (!string.IsNullOrEmpty(locMetadata.Metadata.DefaultValue))
                    {
                        sb.AppendFormat(",{1}{0}{0}val: '{2}'", Tab, LineBreak, Escape(locMetadata.Metadata.DefaultValue));
                    }
                    if (locMetadata.Metadata.MaxFieldLength.HasValue)
                    {
                        sb.AppendFormat(",{1}{0}{0}len: {2}", Tab, LineBreak, locMetadata.Metadata.MaxFieldLength);
                    }
                    foreach (Validation validation in locMetadata.Metadata.Validations)
                    {
                        if (validation is RequiredValidation)
                        {
                            RequiredValidation rv = (RequiredValidation)validation;
                            if (rv.IsServerRequired == true || rv.IsScreenRequired == true)
                            {
                                sb.AppendFormat(",{1}{0}{0}req: true", Tab, LineBreak);
                            }
                        }
                        else if (validation is RangeValidation)
                        {
                            RangeValidation rv = (RangeValidation)validation;
                            double minValue;
                            double maxValue;
                            if (Double.TryParse(rv.MinValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minValue)
                                && Double.TryParse(rv.MaxValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxValue))
                            {
                                sb.AppendFormat(CultureInfo.InvariantCulture, ",{1}{0}{0}min: {2}", Tab, LineBreak, minValue);
                                sb.AppendFormat(CultureInfo.InvariantCulture, ",{1}{0}{0}max: {2}", Tab, LineBreak, maxValue);
                            }
                        }
                    }
                    sb.AppendFormat("{1}{0}}},", Tab, LineBreak);
                }
                sb.Remove(sb.Length - 1, 1);
            }
            sb.AppendLine();
            sb.Append("}");
            sb.Replace(Environment.NewLine, String.Empty);
            string version = string.Format("// Version: {0}{1}", localizer.Version, Environment.NewLine);
            sb.Insert(0, version);
            return sb.ToString();
        }

        private static string Escape(string s)
        {
            string result = s.Replace("\\", @"\\");
            result = result.Replace("\'", @"\'");
            result = Regex.Replace(result, "\r\n|\r|\n", "<br/>");
            return result;
        }
    }
}
