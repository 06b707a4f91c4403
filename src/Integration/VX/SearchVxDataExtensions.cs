/*
 * Resolves the section a GIS object belongs to by climbing its parent chain. A section is its own
 * result, an inspection leads to its parent section, and an observation leads through its
 * inspection to the section. One overload looks the parents up in an IGisData store. The other
 * finds them among the shapes loaded in a TatukGIS viewer, by ID column on named layers. Both
 * return null for other object types.
 */
using System;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace PeldeVex.Integration.VX;

public static class SearchVxDataExtensions
{
    public static Section GetSection(this IGisObject gisObject, IGisData gisData)
    {
        if(gisObject is Section section)
        {
            return section;
        }

        if(gisObject is SectionInspection sectionInspection)
        {
            return gisData.GetGisObject(sectionInspection.ParentId, EntityType.Section) as Section;
        }

        if(gisObject is Observation observation)
        {
            var inspection = gisData.GetGisObject(observation.ParentId, EntityType.Inspection);
            return gisData.GetGisObject(inspection?.ParentId ?? Guid.Empty, EntityType.Section) as Section;
        }

        return null;
    }

    public static Section GetSection(this IGisObject gisObject, TGIS_ViewerWnd viewer)
    {
        if(gisObject is Section section)
        {
            return section;
        }

        if(gisObject is SectionInspection sectionInspection)
        {
            return GetVxObject<Section>(viewer, sectionInspection.ParentId, "WinCan_Sections", "OBJ_PK");
        }

        if(gisObject is Observation observation)
        {
            var inspection = GetVxObject<SectionInspection>(viewer, observation.InspectionId, "WinCan_Inspections", "INS_PK");
            // A missing inspection ends the chain with null.
            return inspection == null
                ? null
                : GetVxObject<Section>(viewer, inspection.ParentId, "WinCan_Sections", "OBJ_PK");
        }

        return null;
    }

    private static T GetVxObject<T>(TGIS_ViewerWnd viewer, Guid parentId, string layerName, string layerIdColumn)
        where T : class, IGisObject
    {
        TGIS_LayerVector layer = null;
        // Takes the first vector layer whose name matches exactly.
        foreach(TGIS_LayerAbstract item in viewer.Items)
        {
            if(item is TGIS_LayerVector vectorLayer && vectorLayer.Name == layerName)
            {
                layer = vectorLayer;
                break;
            }
        }

        if(layer == null)
        {
            return default(T);
        }

        // Searches the whole-world extent with a like filter on the ID column and returns the tag
        // of the first matching shape. A tag of another type gives null, and no match falls
        // through to null.
        foreach(TGIS_Shape shape in layer.Loop(TGIS_Utils.GisWholeWorld(),
                     $"\"{layerIdColumn}\" like '{parentId}'"))
        {
            return shape.TagPointer as T;
        }

        return default(T);
    }
}
