/*
 * Copies the shapes that the source layer's Loop yields for a given extent and scope into a
 * destination layer, then fills each copy's fields from a source-to-destination field-name
 * mapping. Each mapped value is read as text, parsed to the destination field's type and written.
 * Values that fail to parse are collected in a log, which is shown in one dialog once all shapes
 * are copied. For two mapping keys, the value is the key of the node that the shape's section
 * points to, looked up through the supplied callback.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Classes.LayerExport
{
    internal class ExportService
    {
        private const string CLASS_NAME = "TORLATIX.App.WinCanMap.VX.Classes.LayerExport.ExportService";

        /// <summary>
        /// The getObject callback turns a node reference into its object and is only called for the
        /// two node-key entries. convertShapesTo only reaches ConvertShape, which in this class
        /// returns the shape unchanged.
        /// </summary>
        internal void ImportLayerWithMapping(TGIS_LayerVector destination, TGIS_LayerVector source, MapVxLayerData mapVxLayerData, TGIS_Extent extent, string scope, Func<Guid, IGisObject> getObject, TGIS_ShapeType convertShapesTo = TGIS_ShapeType.Point)
        {
            // Field name to type, used to choose how each value is parsed. ToDictionary throws on
            // duplicate field names, and because this runs before the try block, that exception
            // reaches the caller.
            var destinationFieldTypeMappings =
                destination.Fields.ToDictionary(x => x.Name, x => x.FieldType);
            var shapes = source.Loop(extent, scope).GetEnumerator();
            StringBuilder logBuilder = new StringBuilder();
            string conversionFailedLogLine = Translation.Txt(CLASS_NAME, "mappingFailedLogLine",
                "Failed to copy value '{0}' from shape UID {1} field '{2}' to field '{3}'");
            // Any exception inside the loop stops the copy and shows one generic message. Shapes
            // added before it are not removed, and the collected log is not shown.
            try
            {
                while (shapes.MoveNext())
                {
                    var sourceShape = shapes.GetCurrent();

                    var destinationShape = ConvertShape(sourceShape, convertShapesTo);
                    // The shape is added before its fields are mapped. A shape with no mappable
                    // values is therefore still added to the destination.
                    var newShape = destination.AddShape(destinationShape);

                    foreach (var key in mapVxLayerData.WinCanMapping)
                    {
                        var fieldValue = sourceShape.GetField(key.Key);
                        // For these keys the source field's own value is replaced by the node key.
                        // That key is null, and so skipped below, when the shape is not tagged
                        // with a section or the lookup does not return a node.
                        if (key.Key == "nodeToKey")
                        {
                            fieldValue = GetToNodeKey(sourceShape, getObject);
                        }
                        else if (key.Key == "nodeFromKey")
                        {
                            fieldValue = GetFromNodeKey(sourceShape, getObject);
                        }

                        // Null or empty values, and destination fields the layer lacks, are
                        // skipped without a log line.
                        if (fieldValue == null ||
                            fieldValue.ToString() == String.Empty ||
                            !destinationFieldTypeMappings.TryGetValue(key.Value, out var destinationTypeMapping))
                        {
                            continue;
                        }

                        var stringValue = fieldValue.ToString();

                        switch (destinationTypeMapping)
                        {
                            case TGIS_FieldType.Number:
                                {
                                    // Parsing uses the current culture. With '.' as the decimal
                                    // separator, '12.5' is stored as 12.5, while 'abc' adds a log
                                    // line and leaves the field unset.
                                    if (double.TryParse(stringValue, out var tmpDoubleValue))
                                    {
                                        newShape.SetField(key.Value, tmpDoubleValue);
                                    }
                                    else
                                    {
                                        logBuilder.AppendLine(string.Format(conversionFailedLogLine, stringValue, sourceShape.Uid, key.Key, key.Value));
                                    }
                                    break;
                                }
                            case TGIS_FieldType.Date:
                                {
                                    if ((DateTime.TryParse(stringValue, out var tmpDateValue)))
                                    {
                                        newShape.SetField(key.Value, tmpDateValue);
                                    }
                                    else
                                    {
                                        logBuilder.AppendLine(string.Format(conversionFailedLogLine, stringValue, sourceShape.Uid, key.Key, key.Value));
                                    }
                                    break;
                                }
                            case TGIS_FieldType.Boolean:
                                {
                                    // bool.TryParse accepts only true or false in any letter case,
                                    // so a source value of '1' or 'yes' is logged as a failure.
                                    if (bool.TryParse(stringValue, out var tmpBoolValue))
                                    {
                                        newShape.SetField(key.Value, tmpBoolValue);

                                    }
                                    else
                                    {
                                        logBuilder.AppendLine(string.Format(conversionFailedLogLine, stringValue, sourceShape.Uid, key.Key, key.Value));
                                    }
                                    break;
                                }
                            case TGIS_FieldType.String:
                            // String and any type not listed above take the text unchanged.
                            default:
                                {
                                    newShape.SetField(key.Value, stringValue);
                                    break;
                                }
                        }
                    }
                }

                if (logBuilder.Length>0)
                {
                    string headline = Translation.Txt(CLASS_NAME, "mappingFailed", "Exported with errors");
                    string body = Translation.Txt(CLASS_NAME, "mappingFailed",
                        "Some fields failed mapping process. Please check log for details.");
                    LongTextMessageBox.Show(logBuilder.ToString(),headline, body, MessageBoxButtons.OK, null, false);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "mappingFailed",
                    "Failed to export layer"));
            }
        }

        /// <summary>
        /// Hook for subclasses to change the geometry before it is added; this version ignores
        /// newType.
        /// </summary>
        protected virtual TGIS_Shape ConvertShape(TGIS_Shape sourceShape, TGIS_ShapeType newType)
        {
            return sourceShape;
        }

        /// <summary>
        /// Returns null when the shape's tag is not a section or the callback gives no node for the
        /// section's from-reference.
        /// </summary>
        private static string GetFromNodeKey(TGIS_Shape shape, Func<Guid, IGisObject> getNodeKey)
        {
            string key = null;
            if (shape.TagPointer is Section section)
            {
                if (getNodeKey.Invoke(section.FromNodeReference) is Node node)
                {
                    key = node.Key;
                }
            }

            return key;
        }

        /// <summary>
        /// Same lookup as GetFromNodeKey, but through the section's to-reference.
        /// </summary>
        private static object GetToNodeKey(TGIS_Shape shape, Func<Guid, IGisObject> getNodeKey)
        {
            string key = null;
            if (shape.TagPointer is Section section)
            {
                if (getNodeKey.Invoke(section.ToNodeReference) is Node node)
                {
                    key = node.Key;
                }
            }

            return key;
        }
    }
}
