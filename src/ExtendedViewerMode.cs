/*
 * Lists the interaction modes a viewer can be switched into, covering drawing, selecting,
 * measuring, moving and rotating, plus a few workflow-specific modes grouped by the comments
 * between members.
 */
namespace PeldeVex
{
    public enum ExtendedViewerMode
    {
        /// <summary>
        /// Declared first, so it takes the value 0 and is the default of an uninitialised field.
        /// </summary>
        gisUserDefined,

        gisDrag,
        gisEdit,
        gisEditShape,
        gisAddPart,
        gisDrawPoint,
        gisDrawPointDirect,
        gisDrawPointMessage,
        gisDrawLine,
        gisDrawPolygon,
        gisDrawRectangle,
        gisDrawCircleCenter,
        gisDrawLabelCenter,
        gisSplitByLine,
        gisSelect,
        gisZoom,
        gisZoomEx,
        gisHistory,
        gisSelectLocalize,
        gisSelectPoint,
        gisLocateVX,
        gisSelectLine,
        gisSelectRectangle,
        gisSelectCircle,
        gisSelectPolygon,
        gisSelectNone,
        gisMeasureLine,
        gisMeasureRectangle,
        gisMeasureCircle,
        gisMeasurePolygon,
        gis3Drotate,
        gisDrawOutputExtent,

        // transformation
        gisMoveShape,
        gisMoveNodeEx,
        gisMoveVertex,
        gisRotateSectionVertexEx,
        gisRotateSimple,
        gisRotateAndScaleEx,
        gisRotateAndScaleExSnap,
		gisRotateBend,

        // DDMS
        gisDdmsSplitDrainageSystem,
        gisDdmsTransferDocuments,

        // Rauschkalibrierung
        rauschCalibration,

        // SectionWizard
        sectionWizardDrawOrPick,
        sectionWizardDraw,

		/// <summary>
		/// These come after the section wizard group rather than the transformation members, so
		/// their numbers follow sectionWizardDraw.
		/// </summary>
		gisMoveAll,
		gisRotateAll,

        imageScaleDraw
    }
}
