/*
 * Writes TatukGIS vector layers into a newly created Esri file geodatabase, one table per layer.
 * ExportToGeodatabase creates the database, and for each layer in list order ExportLayer builds
 * field definitions with a geometry field first and then one per layer field. It takes the table
 * name from the caption or the file name, creates the table, and inserts one row per shape with
 * its attributes and geometry. A layer with an unmapped field type makes GetFieldType throw, which
 * stops the export of that layer and every later one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Esri.FileGDB;
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
    public class GeoDatabaseExporter
    {
        public static void ExportToGeodatabase(string dbPath, List<TGIS_LayerVector> layersToExport, ExportParameters exportParams)
        {
            // The database is disposed when the loop finishes or when an exception leaves it.
            using (var db = Geodatabase.Create(dbPath))
            {
                foreach (TGIS_LayerVector layer in layersToExport)
                {
                    ExportLayer(db, layer, exportParams);
                }
            }
        }

        private static void ExportLayer(Geodatabase db, TGIS_LayerVector layer, ExportParameters exportParams)
        {
            FieldDef[] fields = PrepareFieldDefs(layer);
            string tableName = GetCaption(layer);

            // Every table receives the same extent chosen in the dialog.
            TGIS_Extent tableExtent = exportParams.Extent;

            GeoDatabaseDocumentation.PrepareTableDocumentation(fields, tableName, tableExtent, layer.CS.FullWKT);

            // Columns follow the order of the fields array, with Shape first.
            using (Table table = db.CreateTable(tableName, fields, "TEXT_UTF16"))
            {
                int numShapes = 0;

                // Load-only mode is switched on around the insert loop and off again before the
                // table is disposed.
                table.LoadOnlyMode(true);

                foreach (TGIS_Shape shape in layer.Loop())
                {
                    // Attributes are copied first and geometry is set afterwards, both on the same
                    // row before it is inserted.
                    Row row = table.CreateRowObject();
                    CopyFields(row, shape, fields);
                    GeoDatabaseShape.UpdateGeometry(row, shape);
                    table.Insert(row);
                    numShapes++;
                }

                table.LoadOnlyMode(false);
            }
        }

        private static string GetCaption(TGIS_LayerVector layer)
        {
            // A non-empty caption is used as the table name; otherwise the layer's file name
            // without its extension is used.
            if (!string.IsNullOrEmpty(layer.Caption))
            {
                return layer.Caption;
            }

            var fileInfo = new FileInfo(layer.Path);
            // For a path ending in roads.shp, Name has length 9 and Extension ".shp" has length 4,
            // so Substring(0, 5) gives "roads".
            string name = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
            return name;
        }

        private static void CopyFields(Row row, TGIS_Shape shape, FieldDef[] fields)
        {
            foreach (var field in fields)
            {
                // The Shape geometry field matches no case and is skipped here; its value is set
                // by GeoDatabaseShape.UpdateGeometry.
                switch ((FieldType)field.Type)
                {
                    case FieldType.String:
                        object stringField = shape.GetField(field.Name);
                        // A bool becomes "True" or "False". Any other value that is not a string
                        // becomes null through the as cast and is written as a null.
                        string stringValue = stringField is bool ? stringField.ToString() : stringField as string;
                        if (stringValue != null)
                        {
                            row.SetString(field.Name, stringValue);
                        }
                        else
                        {
                            row.SetNull(field.Name);
                        }
                        break;
                    case FieldType.Integer:
                        // The as cast only matches a boxed int, so a value of any other numeric
                        // type is written as null. The same holds for double and DateTime below.
                        int? intValue = shape.GetField(field.Name) as int?;
                        if (intValue != null)
                        {
                            row.SetInteger(field.Name, intValue.Value);
                        }
                        else
                        {
                            row.SetNull(field.Name);
                        }
                        break;
                    case FieldType.Double:
                        double? doubleValue = shape.GetField(field.Name) as double?;
                        if (doubleValue != null)
                        {
                            row.SetDouble(field.Name, doubleValue.Value);
                        }
                        else
                        {
                            row.SetNull(field.Name);
                        }
                        break;
                    case FieldType.Date:
                        DateTime? dt = shape.GetField(field.Name) as DateTime?;
                        if (dt != null)
                        {
                            row.SetDate(field.Name, dt.Value);
                        }
                        else
                        {
                            row.SetNull(field.Name);
                        }
                        break;
                }
            }
        }

        private static FieldDef[] PrepareFieldDefs(TGIS_LayerVector layer)
        {
            var fields = new List<FieldDef>();
            // The geometry column is added first and is nullable; CopyFields never sets it.
            fields.Add(new FieldDef() { Name = "Shape", IsNullable = true, Type = FieldType.Geometry });

            for (int i = 0; i < layer.Fields.Count; i++)
            {
                TGIS_FieldInfo fieldInfo = layer.FieldInfo(i);
                var fieldDef = new FieldDef()
                {
                    Name = fieldInfo.Name,
                    Alias = fieldInfo.NewName,
                    IsNullable = true,
                    Length = fieldInfo.Width,
                    Type = GetFieldType(fieldInfo.FieldType)
                };
                fields.Add(fieldDef);
            }

            return fields.ToArray();
        }

        /// <summary>
        /// Number maps to Integer and Float maps to Double. Boolean maps to String, and any other
        /// TGIS type throws, which ends the whole export.
        /// </summary>
        private static Enum GetFieldType(TGIS_FieldType fieldType)
        {
            switch (fieldType)
            {
                case TGIS_FieldType.String:
                    return FieldType.String;
                case TGIS_FieldType.Number:
                    return FieldType.Integer;
                case TGIS_FieldType.Float:
                    return FieldType.Double;
                case TGIS_FieldType.Date:
                    return FieldType.Date;
                case TGIS_FieldType.Boolean:
                    // Booleans are stored as strings; CopyFields writes their text form.
                    return FieldType.String;
                default:
                    throw new Exception("Invalid geodatabase field type");
            }
        }
    }
}
