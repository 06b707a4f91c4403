/*
 * Helpers for the main ribbon: mapping the UI culture to a TatukGIS language name, and saving and
 * reading the most-recently-used project list as XML. SaveMruList writes one root element with a
 * projectfile child per path. ParseMruStream reads text back from under that same root, so both
 * must keep the same root element name.
 */
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Xml;
using TatukGIS.NDK;
using TileCacheBuilder;

namespace PeldeVex.FormServices
{
    internal static class MainFormRibbonService
    {
        #region  localization support

        /// <summary>
        /// Uses the lowercased two-letter ISO code of the current culture, e.g. "de-CH" gives "de",
        /// which gives "German". Any unlisted code, including the invariant culture's "iv", falls
        /// back to "English".
        /// </summary>
        internal static string GetTatukLanguageCode()
        {
            switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower())
            {
                case "zh":
                    return "Chinese";
                case "cs":
                    return "Czech";
                case "nl":
                    return "Dutch";
                case "en":
                    return "English";
                case "fr":
                    return "French";
                case "de":
                    return "German";
                case "el":
                    return "Greek";
                case "he":
                    return "Hebrew";
                case "hu":
                    return "Hungarian";
                case "it":
                    return "Italian";
                case "ja":
                    return "Japanese";
                case "pl":
                    return "Polish";
                case "pt":
                    return "Portuguese";
                case "ru":
                    return "Russian";
                case "sr":
                    return "Serbian";
                case "es":
                    return "Spanish";
                case "sv":
                    return "Swedish";
                case "th":
                    return "Thai";
                case "uk":
                    return "Ukrainian";
                default:
                    return "English";
            }
        }


        #endregion  localization support

        #region MRU

        /// <summary>
        /// The list is written to the shared documents folder, under TORLATIX\PeldeVex\mru.xml, and
        /// overwrites the whole file each time. Paths are stored in the order given, one
        /// projectfile element each.
        /// </summary>
        internal static void SaveMruList(IEnumerable<string> projectPaths)
        {
            string mruFolder;
            string mruFile;
            mruFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
               "TORLATIX", "PeldeVex");
            if (!Directory.Exists(mruFolder))
                Directory.CreateDirectory(mruFolder);
            mruFile = Path.Combine(mruFolder, "mru.xml");

            using (XmlWriter writer = XmlWriter.Create(mruFile))
            {
                // This root name is what ParseMruStream searches for; renaming it here without
                // changing it there makes every saved list read back empty.
                writer.WriteStartElement("ValvaRiaMapMRU");

                foreach (var path in projectPaths)
                {
                    writer.WriteElementString("projectfile", path);
                }

                writer.WriteEndElement();
                // WriteEndDocument closes any element still open, and Flush pushes the buffered
                // text out before the using block disposes the writer.
                writer.WriteEndDocument();
                writer.Flush();
            }
        }


        /// <summary>
        /// Reads the first matching root element anywhere in the stream and adds every text node
        /// inside it, in document order. A stream without that root gives an empty list. Any
        /// exception ends reading, and the paths gathered so far are returned.
        /// </summary>
        internal static List<string> ParseMruStream(Stream xmlstream)
        {
            List<string> mruPaths = new List<string>();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true
                };

                using (var reader = XmlReader.Create(xmlstream, settings))
                {
                    if (!(reader.ReadToFollowing("ValvaRiaMapMRU")))
                        return mruPaths;

                    // ReadSubtree keeps reading inside the root, so text after it is ignored. An
                    // empty projectfile element has no text node, so an empty path saved by
                    // SaveMruList does not come back.
                    var subreader = reader.ReadSubtree();
                    while (subreader.Read())
                    {
                        if (subreader.NodeType == XmlNodeType.Text)
                        {
                            mruPaths.Add(subreader.Value);
                        }
                    }
                }
            }
            catch
            {

            }
            return mruPaths;
        }

        #endregion MRU
    }
}
