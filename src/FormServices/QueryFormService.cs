/*
 * Converts between QueryItem rows and the SQL-like filter text TatukGIS layers accept, and
 * supplies the field list a query form offers. BuildQuerySegment writes one row as text.
 * ParseQueryItems splits a query at " and " and " or ", and ParseLine turns each piece back into a
 * row, matching field codes against the list from GetLayerFields. For layers with linked tabular
 * data, GetLayerFields writes the linked columns into the layer as temporary fields and values,
 * and DeleteTempFieldsFromLayer reverts them while keeping the selection, so the two are used as a
 * pair. It also finds key fields, builds an IN filter over keys and counts shapes.
 */
using CDLAB.WinCan.SDK.GIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TatukGIS.NDK;
using PeldeVex.Features.LinkData;
using PeldeVex.Forms.Filter;
using PeldeVex.Integration.VX;

namespace PeldeVex.FormServices
{
    internal class QueryFormService
    {
        #region Public

        /// <summary>
        /// Returns null when field name, operator or value is blank. The text is the logical
        /// operator (empty for the first segment), a space, the quoted field name and the operator.
        /// Example: a later row with "and", field NAME, operator "like" and string value "o'br"
        /// gives: and "NAME" like '%o''br%'.
        /// </summary>
        public static string BuildQuerySegment(QueryItem item, bool isFirstSegment, char asteriskWildcard)
        {
            if (string.IsNullOrWhiteSpace(item.FieldName))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(item.Operator))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(item.FieldValue))
            {
                return null;
            }

            var logicalOperator = isFirstSegment ? string.Empty : item.LogicalOperator;
            var querySegment = $"{logicalOperator} \"{item.FieldName}\" {item.Operator} ";

            // The match on "in" is case-sensitive, and the value is placed inside parentheses as
            // typed, without quoting or escaping. String lists must therefore already carry their
            // own quotes, e.g. 'a','b'.
            if (item.Operator == "in")
            {
                querySegment += $"({item.FieldValue})";
            }
            // TGIS_FieldType.String
            else if (item.FieldType == TGIS_FieldType.String)
            {
                //escape apostrophes in the input text by doubling them
                var processedValue = item.FieldValue.Replace("'", "''");

                //add '%' characters at the beginning or/and end of the input based on the wildcards
                if (item.Operator == "like")
                {
                    // With '*' as the wildcard, "ab*" becomes "ab%" and nothing is wrapped.
                    // Without a wildcard, "ab" becomes "%ab%" and "%ab" becomes "%ab%", so a plain
                    // like becomes a contains search.
                    if (processedValue.Contains(asteriskWildcard))
                    {
                        processedValue = processedValue.Replace(asteriskWildcard, '%');
                    }
                    else
                    {
                        if (!processedValue.StartsWith("%"))
                        {
                            processedValue = $"%{processedValue}";
                        }
                        if (!processedValue.EndsWith("%"))
                        {
                            processedValue = $"{processedValue}%";
                        }
                    }
                }
                querySegment += $"'{processedValue}'";
            }
            // TGIS_FieldType.Date
            else if (item.FieldType == TGIS_FieldType.Date)
            {
                // Dates are quoted and have their apostrophes doubled like strings, but get no
                // wildcard handling, even for like.
                var processedValue = item.FieldValue.Replace("'", "''");
                querySegment += $"'{processedValue}'";
            }
            else
            {
                // Numbers and all other field types are inserted bare, with no quoting.
                querySegment += $"{item.FieldValue}";
            }

            return querySegment;
        }

        /// <summary>
        /// Example: field OBJ_Key with keys a and o'b gives OBJ_Key IN('a','o''b'). The field name
        /// is not quoted, a null key becomes an empty '' entry, and an empty key list gives OBJ_Key
        /// IN('').
        /// </summary>
        public static string BuildKeyInQuery(string keyFieldName, IEnumerable<string> keys)
        {
            var expressionBuilder = new StringBuilder(keyFieldName);
            expressionBuilder.Append(" IN('");
            expressionBuilder.Append(string.Join("','", keys.Select(key => key?.Replace("'", "''"))));
            expressionBuilder.Append("')");
            return expressionBuilder.ToString();
        }

        /// <summary>
        /// Accepts a field code as "quoted", [bracketed] or bare up to the first space. Next comes
        /// one operator word that must equal a value in queryOperators exactly, then the value.
        /// Example: "NAME" like '%ab%' gives field NAME, operator like and value %ab%. Returns null
        /// for an unknown field or operator, or when a required space is missing.
        /// </summary>
        public static QueryItem ParseLine(string line, List<FieldItem> queryFields, Dictionary<string,string> queryOperators)
        {
            line = line.Trim();

            if (line.Length < 1)
            {
                return null;
            }

            string fieldCode = string.Empty;
            int index = 0;
            if (line[0] == '"')
            {
                index = line.IndexOf('"', 1);
                if (index <= 0)
                {
                    return null;
                }
                fieldCode = line.Substring(1, index - 1);
                // Moves past the closing quote or bracket, so the operator search starts after the
                // field code.
                index++;
            }
            else if (line[0] == '[')
            {
                index = line.IndexOf(']');
                if (index <= 0)
                {
                    return null;
                }
                fieldCode = line.Substring(1, index - 1);
                index++;
            }
            else
            {
                // A bare field code needs a following space, so a line holding only a field name
                // returns null.
                index = line.IndexOf(' ', 0);
                if (index <= 0)
                {
                    return null;
                }
                fieldCode = line.Substring(0, index);
            }

            var queryField = queryFields.FirstOrDefault(x=> x.Code == fieldCode);
            if (queryField == null)
            {
                return null;
            }

            line = line.Substring(index).TrimStart();

            int operatorTextEnd = line.IndexOf(' ');
            // An operator with no space after it, such as a line ending in "NAME =", has no value
            // and returns null.
            if (operatorTextEnd <= 0)
            {
                return null;
            }

            string operatorText = line.Substring(0, operatorTextEnd);
            if (!queryOperators.Any(x=> x.Value == operatorText))
            {
                return null;
            }

            var value = line.Substring(operatorTextEnd).TrimStart();
            if (value.Length > 2 && value[0] == '\'' && value[0] == '\'')
            {
                value = value.Substring(1, value.Length - 2);
            }

            // For in, every leading "(" and trailing ")" is trimmed, undoing the parentheses
            // BuildQuerySegment adds.
            if (operatorText.ToLower() == "in")
            {
                value = value.TrimStart('(');
                value = value.TrimEnd(')');
            }

            // Field type and lookup come from the matched field, not from the text.
            // LogicalOperator is left for ParseQueryItems to fill in.
            return new QueryItem()
            {
                FieldName = queryField.Code,
                FieldType = queryField.DataType,
                Operator = operatorText,
                FieldValue = value,
                Lookup = queryField.Lookup
            };
        }

        /// <summary>
        /// Example: "A" = 1 and "B" = 2 or "C" = 3 gives three rows, with logical operators "",
        /// "and" and "or" and ShowLogicalOperator false, true, true. A null query gives an empty
        /// list. A piece that fails to parse is dropped, and the next kept row takes the connector
        /// that came before the dropped piece.
        /// </summary>
        public static List<QueryItem> ParseQueryItems(string query, List<FieldItem> queryFields, Dictionary<string, string> queryOperators)
        {
            var list = new List<QueryItem>();
            if (query == null)
            {
                return list;
            }

            var middleLogicalOperator = string.Empty;
            int i = 0;
            while (i < query.Length)
            {
                var andIndex = query.IndexOf(" and ", i, StringComparison.InvariantCultureIgnoreCase);
                var orIndex = query.IndexOf(" or ", i, StringComparison.InvariantCultureIgnoreCase);

                var nextLogicalOperator = string.Empty;
                string line;
                // Whichever connector comes first wins. A missing one (-1) never wins.
                if (andIndex > 0 && (andIndex < orIndex || orIndex < 0))
                {
                    line = query.Substring(i, andIndex - i);
                    nextLogicalOperator = "and";
                    // Skips the five characters of " and ", just as the next branch skips the four
                    // of " or ".
                    i = andIndex + 5;
                }
                else if (orIndex > 0)
                {
                    line = query.Substring(i, orIndex - i);
                    nextLogicalOperator = "or";
                    i = orIndex + 4;
                }
                else
                {
                    line = query.Substring(i);
                    i = query.Length;
                }
                var queryItem = ParseLine(line, queryFields, queryOperators);

                if (queryItem != null)
                {
                    queryItem.LogicalOperator = middleLogicalOperator;
                    queryItem.ShowLogicalOperator = list.Count > 0;
                    list.Add(queryItem);
                    middleLogicalOperator = nextLogicalOperator;
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the key field name, or an empty string when there is none. ValvaRia layers must
        /// have a real OBJ_Key field. Other layers map OBJ_Key through their attached ValvaRia
        /// mapping.
        /// </summary>
        public static string GetKeyFieldName(TGIS_LayerVector layer, GisDataLinker gisDataLinker)
        {
            // The key field is looked up by its exact, case-sensitive name.
            if (VxLayersHandler.IsWinCanLayer(layer))
            {
                foreach (TGIS_FieldInfo fi in layer.Fields)
                {
                    if (fi.Name == "OBJ_Key")
                    {
                        return fi.Name;
                    }
                }
                return string.Empty;
            }

            if (!(layer.UserObject is MapVxLayerData layerData))
            {
                return string.Empty;
            }

            var valvariaMapping = layerData.WinCanMapping;
            if (valvariaMapping == null)
            {
                return string.Empty;
            }
            // The mapping's value is the layer's own field name that stands for OBJ_Key.
            if (valvariaMapping.TryGetValue("OBJ_Key", out string propertyName))
            {
                return propertyName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks every shape inside the layer extent with the always-true filter "1=1", so the time
        /// taken grows with the number of shapes.
        /// </summary>
        public static long CountAllShapes(TGIS_LayerVector layer)
        {
            var loop = layer.Loop(layer.Extent, $"1=1").GetEnumerator();

            long count = 0;
            while (loop.MoveNext())
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Fields are sorted by display name, then the custom TatukGIS fields are added after them.
        /// For non-ValvaRia layers, linked table columns are first added to the layer as temporary
        /// fields, so they show up here.
        /// </summary>
        public static List<FieldItem> GetLayerFields(TGIS_LayerVector layer, VxConnector vxConnector, GisDataLinker gisDataLinker)
        {
            var fieldItems = new List<FieldItem>();
            if (VxLayersHandler.IsWinCanLayer(layer))
            {
                var layerFieldsProvider = vxConnector.LayerFieldsPovider;
                var shapeFields = layerFieldsProvider.GetLayerFields(layer.Name);
                // Entries that are child lists are left out. Each caption is shown as "Caption
                // (Key)", with two spaces.
                var valvariaFields = shapeFields.Where(x => !x.IsChildrenList).Select(shapeField => new FieldItem
                {
                    Code = shapeField.Key,
                    Translation = $"{shapeField.Caption}  ({shapeField.Key})",
                    DataType = shapeField.GetTGisFieldType(),
                    Lookup = shapeField.Lookup
                });
                fieldItems.AddRange(valvariaFields);
            }
            else
            {
                //the tables are linked but nothing is added to the shapes
                AddFieldsFromLinkedDataToLayer(layer, gisDataLinker);

                for (int i = 0; i < layer.Fields.Count; i++)
                {
                    TGIS_FieldInfo fi = layer.FieldInfo(i);
                    // The shown name is NewName when it is set, otherwise the field's own Name.
                    fieldItems.Add(new FieldItem { Code = fi.Name, Translation = fi.NewName == null ? fi.Name : fi.NewName, DataType = fi.FieldType });
                }
            }

            return fieldItems.OrderBy(x => x.Translation).Concat(TatukCustomFields.GetFields()).ToList();
        }

        /// <summary>
        /// Does nothing when no table is linked to the layer. RevertAll drops every uncommitted
        /// change, which clears the selection as well, so the selected shape uids are saved first
        /// and re-selected afterwards.
        /// </summary>
        public static void DeleteTempFieldsFromLayer(TGIS_LayerVector layer, GisDataLinker gisDataLinker)
        {
            //return if there no tables linked to the layer
            if (gisDataLinker.GetLink(layer.Caption) == null)
            {
                return;
            }
            var selectedShapes = new List<long>();
            foreach (long s in layer.SelectedList)
            {
                selectedShapes.Add(s);
            }

            //revert all temporary changes (it also removes the temporary fields)
            layer.RevertAll();

            // Each shape is locked, made editable only to set IsSelected, then unlocked, so every
            // Lock is paired with an Unlock.
            foreach (long sh in selectedShapes)
            {
                var shape = layer.GetShape(sh);
                shape.Lock(TGIS_Lock.Extent);
                var editShape = shape.MakeEditable();
                editShape.IsSelected = true;
                editShape.Unlock();
            }
        }

        #endregion Public

        #region "Private"

        /// <summary>
        /// First adds a temporary field for each linked column the layer lacks. Then, for each row,
        /// it finds the first shape whose PrimaryField equals the row's LinkedField value and
        /// copies every column onto it. Rows with no matching shape are skipped, and each row runs
        /// one search over the whole world extent.
        /// </summary>
        private static void AddFieldsFromLinkedDataToLayer(TGIS_LayerVector layer, GisDataLinker gisDataLinker)
        {
            var dataMapping = gisDataLinker.GetLink(layer.Caption);
            var linkedData = gisDataLinker.GetLinkedData(layer.Caption);
            if (dataMapping == null)
            {
                return;
            }

            foreach (System.Data.DataColumn column in linkedData.Columns)
            {
                // Columns that already exist are not added again, but the row loop still writes
                // them, so their values are overwritten by the linked data.
                if (layer.FindField(column.ColumnName) > -1)
                {
                    continue;
                }
                AddTemporaryField(layer, column);
            }

            for (int i = 0; i < linkedData.Rows.Count; i++)
            {
                // The key is compared as text with its apostrophes doubled, so a value like o'b
                // stays inside the quoted literal.
                var primaryValue = Convert.ToString(linkedData.Rows[i][dataMapping.LinkedField]).Replace("'", "''");
                var shape = layer.FindFirst(
                    TGIS_Utils.GisWholeWorld(),
                    $"\"{dataMapping.PrimaryField}\" = '{primaryValue}'");

                if (shape == null)
                {
                    continue;
                }

                shape.Lock(TGIS_Lock.Extent);
                // MakeEditable returns the shape that accepts SetField, so its result replaces the
                // found shape before fields are written.
                shape = shape.MakeEditable();
                foreach (System.Data.DataColumn column in linkedData.Columns)
                {
                    shape.SetField(column.ColumnName, linkedData.Rows[i][column.ColumnName]);
                }

                shape.Unlock();
            }
        }

        /// <summary>
        /// Field sizes: String has width 32, Int32 has width 16, and Double has width 20 with 6
        /// decimals. Any other column type, such as Int64 or Decimal, throws ArgumentException,
        /// which stops AddFieldsFromLinkedDataToLayer and GetLayerFields partway.
        /// </summary>
        private static void AddTemporaryField(TGIS_LayerVector layer, System.Data.DataColumn column)
        {
            switch (Type.GetTypeCode(column.DataType))
            {
                case TypeCode.String:
                    layer.AddField(column.ColumnName, TGIS_FieldType.String, 32, 0);
                    break;
                case TypeCode.Int32:
                    layer.AddField(column.ColumnName, TGIS_FieldType.Number, 16, 0);
                    break;
                case TypeCode.Double:
                    layer.AddField(column.ColumnName, TGIS_FieldType.Float, 20, 6);
                    break;
                case TypeCode.DateTime:
                    layer.AddField(column.ColumnName, TGIS_FieldType.Date, 0, 0);
                    break;
                case TypeCode.Boolean:
                    layer.AddField(column.ColumnName, TGIS_FieldType.Boolean, 0, 0);
                    break;
                default:
                    throw new ArgumentException("Unsupported data type");
            }
        }
        #endregion "Private"
    }
}
