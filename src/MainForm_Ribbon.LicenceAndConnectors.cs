/*
 * Connects the main form to its map and 3D connectors: map selection changes go to the inclination
 * updater, incoming 3D measurements go to the map layer, and section inspections are looked up as
 * GIS objects.
 */
using CDLAB.WinCan.MapAnd3DSharedUI;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PeldeVex.Classes;
namespace PeldeVex
{
public partial class MainForm_Ribbon : Form
{
public static ApplicationLicenceType _applicationLicence = ApplicationLicenceType.ViewerNoLicense;

private void _staticMap_SelectedObjectChanged(object s, EventArgs e)
{
// Set to null when nothing is selected or the tag is not an IGisObject.
_inclinationUpdater.SelectedObject =
this.MAPVXGisViewer.Selection.GetFirstSelected()?.TagPointer as IGisObject;
}

private void _3dConnector_NewestMeasurementsReceived(object c, ReceivedSectionMeasurementEventArgs e)
{
// The single measurement is wrapped in a one-element array.
WinCanLayer.ShowNewestMeasurements(new[] { e.SectionMeasurement as SectionMeasurement });
}

private IEnumerable<IGisObject> GetGisObjectsOfSectionInspection(SectionInspection i)
{
return VxConnector.GetGisObjects(EntityType.Section_Inspection, i.Id);
}
}
}
