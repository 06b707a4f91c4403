/*
 * Builds an ArcGIS-style XML metadata string for one exported table. PrepareTableDocumentation
 * appends, in order, the opening metadata element, an Esri block with timestamps, the extent and
 * coordinate system text, an eainfo block with one attr entry per field, and a closing date
 * element, so the call order is the element order of the result. Table and field names pass
 * through SecurityElement.Escape, and the other values are inserted as given. Each helper reads
 * DateTime.Now on its own, so the Esri block and the closing element can carry slightly different
 * times.
 */
using Esri.FileGDB;
using System;
using System.Globalization;
using System.Security;
using System.Text;
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
    public class GeoDatabaseDocumentation
    {
        public static string PrepareTableDocumentation(FieldDef[] fields, string tableName, TGIS_Extent extent, string wkt)
        {
            var documentation = new StringBuilder();

            TableDefinitionStartTag(documentation);
            TableDefinitionEsriTag(documentation, tableName, extent, wkt);
            TableDefinitionEainfoTag(documentation, fields, tableName);
            TableDefinitionEndTag(documentation);

            return documentation.ToString();
        }

        private static void TableDefinitionEsriTag(StringBuilder documentation, string tableName, TGIS_Extent extent, string wkt)
        {
            // Read once, so every date and time element in the Esri block carries the same value.
            // In "HHmmss00" the trailing zeros are not DateTime specifiers and are copied as is,
            // so 14:05:09 becomes "14050900".
            var dateTime = DateTime.Now;
            documentation.Append("<Esri>");
            documentation.AppendFormat("<CreaDate>{0}</CreaDate>", dateTime.ToString("yyyyMMdd"));
            documentation.AppendFormat("<CreaTime>{0}</CreaTime>", dateTime.ToString("HHmmss00"));
            documentation.Append("<ArcGISFormat>1.0</ArcGISFormat>");
            documentation.Append("<ArcGISstyle>ISO 19139 Metadata Implementation Specification</ArcGISstyle>");
            documentation.Append("<SyncOnce>false</SyncOnce>");
            documentation.Append("<DataProperties>");
            documentation.Append("<itemProps>");
            documentation.Append("<itemLocation>");
            documentation.Append("<linkage Sync=\"FALSE\">file:\\\\fileserver.example\\Projects\\Export\\export.gdb</linkage>");
            documentation.Append("<protocol Sync=\"FALSE\">Local Area Network</protocol>");
            documentation.Append("</itemLocation>");
            // WKT is inserted without XML escaping.
            documentation.AppendFormat("<itemName Sync=\"FALSE\">{0}</itemName>", SecurityElement.Escape(tableName));
            documentation.Append("<imsContentType Sync=\"FALSE\">002</imsContentType>");
            documentation.Append("<nativeExtBox>");
            // Extent values are formatted with the invariant culture, so a point is always used as
            // the decimal separator.
            documentation.AppendFormat(CultureInfo.InvariantCulture, "<westBL Sync=\"FALSE\">{0}</westBL>", extent.XMin);
            documentation.AppendFormat(CultureInfo.InvariantCulture, "<eastBL Sync=\"FALSE\">{0}</eastBL>", extent.XMax);
            documentation.AppendFormat(CultureInfo.InvariantCulture, "<southBL Sync=\"FALSE\">{0}</southBL>", extent.YMin);
            documentation.AppendFormat(CultureInfo.InvariantCulture, "<northBL Sync=\"FALSE\">{0}</northBL>", extent.YMax);
            documentation.Append("<exTypeCode Sync=\"FALSE\">1</exTypeCode>");
            documentation.Append("</nativeExtBox>");
            documentation.Append("</itemProps>");
            documentation.Append("<type Sync=\"FALSE\">Projected</type>");
            documentation.Append("<coordRef>");
            documentation.Append("<geogcsn Sync=\"FALSE\">GCS_North_American_1983</geogcsn>");
            documentation.Append("<csUnits Sync=\"FALSE\">Linear Unit: Foot_US (0.304801)</csUnits>");
            documentation.Append("<projcsn Sync=\"FALSE\">NAD_1983_UTM_Zone_10N</projcsn>");
            documentation.AppendFormat("<peXml Sync=\"FALSE\">{0}</peXml>", wkt);
            documentation.Append("</coordRef>");
            documentation.Append("</DataProperties>");
            documentation.AppendFormat("<SyncDate>{0}</SyncDate>", dateTime.ToString("yyyyMMdd"));
            documentation.AppendFormat("<SyncTime>{0}</SyncTime>", dateTime.ToString("HHmmss00"));
            documentation.AppendFormat("<ModDate>{0}</ModDate>", dateTime.ToString("yyyyMMdd"));
            documentation.AppendFormat("<ModTime>{0}</ModTime>", dateTime.ToString("HHmmss00"));
            documentation.Append("</Esri>");
        }

        private static void TableDefinitionStartTag(StringBuilder documentation)
        {
            // The text has no format items, so it is appended as is.
            documentation.AppendFormat("<metadata xml:lang=\"en\">");
        }
        private static void TableDefinitionEndTag(StringBuilder documentation)
        {
            var dateTime = DateTime.Now;
            documentation.AppendFormat("<mdDateSt Sync = \"FALSE\">{0}</mdDateSt>", dateTime.ToString("yyyyMMdd"));
            documentation.AppendFormat("</metadata>");
        }

        private static void TableDefinitionEainfoTag(StringBuilder documentation, FieldDef[] fields, string tableName)
        {
            documentation.Append("<eainfo>");
            // SecurityElement.Escape also replaces double quotes, so a table name containing one
            // does not end the Name attribute early.
            documentation.AppendFormat("<detailed Name=\"{0}\">", SecurityElement.Escape(tableName));
            documentation.Append("<enttyp>");
            documentation.AppendFormat("<enttypl Sync=\"FALSE\">{0}</enttypl>", SecurityElement.Escape(tableName));
            documentation.Append("<enttypt Sync=\"FALSE\">Feature Class</enttypt>");
            documentation.Append("<enttypc Sync=\"FALSE\">0</enttypc>");
            documentation.Append("</enttyp>");

            // One attr entry per FieldDef, including the Shape geometry field that
            // GeoDatabaseExporter.PrepareFieldDefs puts first.
            foreach (var field in fields)
            {
                documentation.Append("<attr>");
                documentation.AppendFormat("<attrlabl Sync=\"FALSE\">{0}</attrlabl>", SecurityElement.Escape(field.Name));
                // When a field has no alias, its name is written as the alias.
                documentation.AppendFormat("<attalias Sync=\"FALSE\">{0}</attalias>", SecurityElement.Escape(field.Alias ?? field.Name));
                // Type and Length are written in their default string form.
                documentation.AppendFormat("<attrtype Sync=\"FALSE\">{0}</attrtype>", field.Type);
                documentation.AppendFormat("<attwidth Sync=\"FALSE\">{0}</attwidth>", field.Length);
                // Precision and scale are written as 0 for every field.
                documentation.AppendFormat("<atprecis Sync=\"FALSE\">{0}</atprecis>", 0);
                documentation.AppendFormat("<attscale Sync=\"FALSE\">{0}</attscale>", 0);
                documentation.AppendFormat("<attrdefs Sync=\"FALSE\">Esri</attrdefs>");
                documentation.Append("</attr>");
            }

            documentation.Append("</eainfo>");
        }
    }
}
