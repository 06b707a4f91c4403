/*
 * Builds and wires up the map viewer wrapper around a TatukGIS viewer window, and handles commands
 * that arrive on the VX command bus. The constructor stores the injected viewer, data linker and
 * connector, then loads custom projections and SVG symbols from the documents folder. It then
 * hooks mouse, keyboard, paint and drag events, sets the initial viewer and editor modes, and
 * applies colour settings. Order matters: GISViewer is assigned first because the projection
 * loader and the EditorMode setter use it, and m_Settings is assigned before the colour keys are
 * read. MapCommandHandler switches the viewer into calibration, node-plotting or node-shifting
 * states from parsed message payloads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Forms;
using PeldeVex.Forms.Draw;
using PeldeVex.Integration.VX;
using PeldeVex.Classes;
using WinCan.SharedResources;
using CDLAB.Core.Logs;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.Core;
using CDLAB.WinCan;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using PeldeVex.Features.LinkData;

namespace PeldeVex
{
	public partial class MAPVXGisViewer
	{
		#region "private variables "
		private bool _rotateAroundFirstPoint = true;

        /// <summary>
        /// Each text is resolved once, when the instance is created, from a translation context and
        /// key; the third argument is the English text for that key.
        /// </summary>
        readonly string _resetCoordinatesRevertTitle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "ResetManholesTitle", "Reset Original Coordinates");
        readonly string _resetCoordinatesNotProvidedMsg = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewerWinCan", "ResetManholesNoShapeToReset", "Manholes can be reset only when original coordinate are provided.");
        string txtLayerDontSupportPoints = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "LayerDontSupportPoints", "Layer does not support points");
        string txtLayerDontSupportLines = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "LayerDontSupportLines", "Layer does not support lines");
        string txtLayerIsReadonly = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "LayerIsReadOnly", "Can't draw, layer is read only");
        /// <summary>
        /// Read through Msg rather than Txt, and phrased as a yes/no question ending in "Do you
        /// want to continue?".
        /// </summary>
        string txtCoordianteSystemNotSet = CDLAB.Core.Translation.Msg("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "CoordinateSystemNotSet2", "The Coordinate System is not set. Placed positions may be different after selecting one.\n\nDo you want to continue?");

        string txtInputBoxTitleLabelText = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "InputBoxTitleLabelText", "Label Text");
        string txtInputBoxPromptTextLabelText = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "InputBoxPromptTextLabelText", "Set Label Text");
        string txtInputBoxTitleCircleRadius = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "InputBoxTitleCircleRadius", "Circle Radius");
        string txtInputBoxPromptTextCircleRadius = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "InputBoxPromptTextCircleRadius", "Enter Radius in Map Units");
        
        string txtFeedbackPan = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackPan", "Pan");
        string txtFeedbackCameraPosition = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackCameraPosition", "Camera Position");
        string txtFeedbackEdit = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackEdit", "Edit");
        string txtFeedbackEditShape = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackEditShape", "Edit Shape");
        string txtFeedbackAddPart = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackAddPart", "Add part");
        string txtFeedbackDrawPoint = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawPoint", "Draw Point");
        string txtFeedbackDrawPointMessage = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawPointMessage", "Draw Point Message");
        string txtFeedbackDrawCircle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawCircle", "Draw Circle");
        string txtFeedbackDrawRectangle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawRectangle", "Draw Rectangle");
        string txtFeedbackDrawLabel = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawLabel", "Draw Label");
        string txtFeedbackDrawLine = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawLine", "Draw Line");
        string txtFeedbackDrawPolygon = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawPolygon", "Draw Polygon");
        string txtFeedbackSplitbyLine = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSplitbyLine", "Split by Line");
        string txtFeedbackSelect = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelect", "Select");
        string txtFeedbackSelectCircle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectCircle", "Select Circle");
        string txtFeedbackSelectLine = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectLine", "Select Line");
        string txtFeedbackSelectLocalize = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectLocalize", "Select Localize");
        string txtFeedbackSelectNone = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectNone", "Select None");
        string txtFeedbackSelectPoint = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectPoint", "Select Point");
        string txtFeedbackLocateinVX = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackLocateinVX", "Locate in VX");
        string txtFeedbackSelectPolygon = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectPolygon", "Select Polygon");
        string txtFeedbackSelectRectangle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackSelectRectangle", "Select Rectangle");
        string txtFeedbackMeasureLine = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMeasureLine", "Measure Line");
        string txtFeedbackMeasureCircle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMeasureCircle", "Measure Circle");
        string txtFeedbackMeasureRectangle = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMeasureRectangle", "Measure Rectangle");
        string txtFeedbackMeasurePolygon = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMeasurePolygon", "Measure Polygon");
        string txtFeedbackRotateSection = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackRotateSection", "Rotate Section");
        string txtFeedbackRotateAndScaleShape = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackRotateAndScaleShape", "Rotate & Scale Shape");
        string txtFeedbackRotateAndScaleShapeBend = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackRotateAndScaleShapeBend", "Rotate Bend");
		string txtFeedbackRotateShape = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackRotateShape", "Rotate Shape");
        string txtFeedbackMoveVertex = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMoveVertex", "Move Vertex");
        string txtFeedbackMoveShape = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMoveShape", "Move Shape");
		string txtFeedbackMoveAllShapes = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackMoveShape", "Move All Shapes");
		string txtFeedbackRotateAllShapes = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackRotateAllShapes", "Rotate All Shapes");

        string txtFeedbackDrawOutputExtent = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackDrawOutputExtent", "Draw Output Extent");
        string txtFeedbackHistory = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackHistory", "History");
        string txtFeedbackZoom = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "txtFeedbackZoom", "Zoom");

		string msgPlotSelectedNode = CDLAB.Core.Translation.Msg("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "PlotSelectedNode", "Click to plot the node");
		string msgShiftSelectedNode = CDLAB.Core.Translation.Msg("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "ShiftSelectedNode", "Shift the selected node");

        /// <summary>
        /// Copied into the static WinCan_Settings.WinCanLayerPrefix at the end of the constructor,
        /// so the last viewer constructed sets it for every user of that static.
        /// </summary>
        string txtWinCanLayerPrefix = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "WinCanLayerPrefix", "WinCan");

        string _winCanProjectextensionsErrorCaption = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "WinProjectextensionsErrorCaption", "WinCan Project extensions error");

        private bool VertexIsLastPoint = true;

		/// <summary>
		/// Both GPS positions start at the origin with zero Z and M values.
		/// </summary>
		private TGIS_Point3D m_GpsPosition = new TGIS_Point3D(0, 0, 0, 0);
		private TGIS_Point3D m_GpsPositionWGS = new TGIS_Point3D(0, 0, 0, 0);
		public int _snapTolerance = 125;

        readonly string rotateAllSelectRotationCenter = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "RotateAllShapesNodeRotateAround", "Select node to rotate around");
		readonly string rotateAllCaption = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "RotateAllShapes", "Rotate all shapes");
		readonly string rotateAllSelectRotateNode = CDLAB.Core.Translation.Txt("CDLAB.App.WinCanMap.VX.MAPVXGisViewer", "RotateAllShapesNodeToRotate", "Select and drag rotate end node");

		public string NewPointStyle = "";

		public bool rotate_forward = true;
		#endregion

		internal VxLayersHandler VxLayers { get; set; }

		private SectionWizard sectionWizard = new SectionWizard(new SectionWizardDialogFactory());

		internal VxConnector VxConnector { get; set; }
		public event System.EventHandler SelectedLayerChanged;
		public event System.EventHandler VXWebTileLayerRemoved;

		public TGIS_ViewerWnd GISViewer { get; set; }

		/// <summary>
		/// Filled from the constructor argument; the setter is private, so outside code can only
		/// read it.
		/// </summary>
		public GisDataLinker GisDataLinker
		{
			get;
			private set;
		}

		public MiniMapControl MiniMap { get; set; }

        private ILogger _logger = Logger.Get("MAPVXGisViewer", VXComponent.WinCanMap);

        public MainForm_Ribbon MainForm { get; set; }

        private BulkUpdateForm BulkUpdateForm { get; set; }

		public OutputExtentControl OutputExtentControl { get; set; }

		public ShapeInfoControl InfoControl { get; set; }

		public TGIS_LayerVector CopyrightLayer { get; set; }

		public UltraToolbarsManager ToolbarManager { get; internal set; }

        private ExtendedViewerMode m_extendedMode { get; set; }

		internal bool IsSnapped { get; set; }
		internal TGIS_Shape LastSnappedShape { get; set; }

		public LabelTool MeasurementLengthTextContainer { get; set; }
		public LabelTool MeasurementAreaTextContainer { get; set; }

        public bool BeepGpsPosition { get; set; }

		public TGIS_Shape EditShape { get; set; }
		public TGIS_Shape m_EditShapeBase { get; set; }

		public TGIS_LayerAbstract SnapLayer { get; set; }

		public TGIS_EditorSnapType SnapType { get; set; }

		public WinCan_Settings Settings
		{
			get
			{
				return m_Settings;
			}
		}

		/// <summary>
		/// The setter keeps the cached field and the TatukGIS editor mode in step, and the getter
		/// returns only the cached field. A mode written straight to GISViewer.Editor.Mode is
		/// therefore not reflected here. GISViewer must already be assigned before this property is
		/// set.
		/// </summary>
		public TGIS_EditorMode EditorMode
		{
			get
			{
				return m_editorMode;
			}
			set
			{
				m_editorMode = value;
				GISViewer.Editor.Mode = value;
			}
		}

		internal WinCanProjectExtensions WinCanProjectExtension { get; private set; }

		/// <summary>
		/// p_mainform must be a MainForm_Ribbon, or the cast below throws InvalidCastException, and
		/// vxConnector must be non-null because a handler is registered on it straight away.
		/// </summary>
		public MAPVXGisViewer(Form p_mainform, TGIS_ControlLegend p_legend, TGIS_ViewerWnd p_viewer, WinCan_Settings p_settings, VxConnector vxConnector, GisDataLinker gisDataLinker)
		{
			GISViewer = p_viewer;
			GisDataLinker = gisDataLinker;
            GISViewer.EditorPointChangeEvent += new TGIS_EditorPointChangeEvent(EditorPointChangeEvent);
			MainForm = (MainForm_Ribbon)p_mainform;
			VxConnector = vxConnector;
			// From here on, bus messages are routed to MapCommandHandler, which already needs
			// Selection, ToolbarManager and MainForm for the node commands.
			VxConnector.RegisterCommunicationHandler(MapCommandHandler);//command bus handlers

			// Runs after GISViewer is set because each projection file is handed to the viewer; an
			// exception from it leaves the constructor.
			LoadCustomProjections();

			ReadSymbolFiles();
			Legend = p_legend;
			// Created after Legend is assigned, because it receives the same legend control.
			Selection = new WinCan_Selection(this, p_legend);
			m_Topo = new TGIS_Topology();
			GISViewer.RestrictedDrag = false;
			GISViewer.MouseDown += gis_MouseDown;
			GISViewer.MouseMove += gis_MouseMove;
			GISViewer.MouseUp += gis_MouseUp;
			GISViewer.MouseEnter += gis_MouseEnter;
			GISViewer.MouseLeave += gis_MouseLeave;
			GISViewer.VisibleExtentChangeEvent += gis_ZoomChange;
			GISViewer.MouseDoubleClick += gis_MouseDoubleClick;
			GISViewer.KeyPressEvent += gis_KeyPressEx;
			GISViewer.PaintExtraEvent += GISViewer_OnPaintExtraEvent;
			// WinForms raises DragEnter and DragDrop only when AllowDrop is true, so this line
			// must stay with the two handlers below.
			GISViewer.AllowDrop = true;
			GISViewer.DragEnter += GisDragEnter;
			GISViewer.DragDrop += GisDrop;

			// The viewer starts in the user-defined extended mode with the editor in Reshape;
			// going through the EditorMode property also pushes Reshape to GISViewer.Editor.
			m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
			EditorMode = TGIS_EditorMode.Reshape;
			// History starts empty, with the index at -1 (before the first entry) and room for 10
			// entries.
			m_history = new ArrayList();
			m_history_index = -1;
			m_history_limit = 10;

			// Must come before the settings lookups below, which all read m_Settings.
			m_Settings = p_settings;

			// Colours are stored as signed ARGB integers: a stored "-16777216" is 0xFF000000,
			// which gives alpha 255 and R = G = B = 0, i.e. opaque black. A non-numeric value
			// makes Convert.ToInt32 throw out of the constructor.
			if (m_Settings.ContainsKey("Selectioncolor"))
            {
				GISViewer.SelectionColor = System.Drawing.Color.FromArgb(Convert.ToInt32(m_Settings["Selectioncolor"]));
			}
			if (m_Settings.ContainsKey("Selectiontransparency"))
            {
				GISViewer.SelectionTransparency = Convert.ToInt32(m_Settings["Selectiontransparency"]);
			}
			if (m_Settings.ContainsKey("Backcolor"))
            {
				GISViewer.BackColor = System.Drawing.Color.FromArgb(Convert.ToInt32(m_Settings["Backcolor"]));
			}
			ChangeRenderer();
            // Applied last, so the static prefix holds the translated text for this instance's
            // culture.
            WinCan_Settings.WinCanLayerPrefix = txtWinCanLayerPrefix;
        }

        /// <summary>
        /// pathParts[1] selects the command; a null or one-element path is ignored, and unknown
        /// commands fall through the switch with no effect. Commands that carry a payload read it
        /// from frame index 1, so they need at least two frames.
        /// </summary>
        private void MapCommandHandler(string[] pathParts, MQMessage message)
        {
            if (pathParts == null || pathParts.Length < 2)
                return;

            // A null message or a null frame list both count as zero frames, so the payload
            // commands do nothing instead of throwing.
            int messageCount = message?.frames?.Count ?? 0;
            switch (pathParts[1])
            {
                case "SelectDirectionEnd":
                    HideStartDirectionArrow();
                    break;
                case "SelectDirection":
                    if (messageCount > 1)
                    {
                        // The payload is parsed with ParseStartDirection; InvalidateTopmost then
                        // repaints the overlay layer that shows the direction.
                        XMLMessageParser.ParseWith(message.frames[1].data, ParseStartDirection);
                        GISViewer.InvalidateTopmost();
                    }
                    break;
                case "CalibrationStart":
                    m_ExtendedMode = ExtendedViewerMode.rauschCalibration;
                    break;
                // Resets to the user-defined mode only if calibration is still active, so a mode
                // chosen while calibrating is not overwritten.
                case "CalibrationEnd":
                    if (m_ExtendedMode == ExtendedViewerMode.rauschCalibration)
                    {
                        m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
                        GISViewer.InvalidateWholeMap();
                    }
                    break;
                case "PlotNode":
				    if (messageCount > 1)
					{
						// NodeParser is expected to set _nodeToBePlotted from the payload; a null
						// result after parsing skips the whole step.
						XMLMessageParser.ParseWith(message.frames[1].data, NodeParser);
						if (_nodeToBePlotted != null)
						{
							// Records the node as a manhole that has no shape yet and switches to
							// the manhole layer. It then checks the DRAW_POINT tool and enters
							// direct point drawing, so the next click places that node. The main
							// form is brought forward before the prompt so the message is seen
							// over other windows.
							SelectedItemWithMissingShape = new MissingShapeItem(_nodeToBePlotted.Key, _nodeToBePlotted.Group, _nodeToBePlotted.AssetNumber, EntityType.Manhole);
							ChangeLayer("WinCan_Manholes");
							((StateButtonTool)ToolbarManager.Tools["DRAW_POINT"]).Checked = true;
							m_ExtendedMode = ExtendedViewerMode.gisDrawPointDirect;
							MainForm.Activate();
							VXMessageBox.Show(msgPlotSelectedNode);
						}
					}
                    break;
                case "ShiftNode":
                    if (messageCount > 1)
					{
						XMLMessageParser.ParseWith(message.frames[1].data, NodeParser);
						if (_nodeToBePlotted != null)
						{
							// Shifting needs an existing shape on the map; if the parsed node's
							// ExternalItem is not a TGIS_Shape, the command is silently ignored.
							var shape = _nodeToBePlotted.ExternalItem as TGIS_Shape;
							if (shape != null)
							{
								ChangeLayer("WinCan_Manholes");
								// The manhole layer is made current before selecting, so the shape
								// is selected on the layer the shift tool then acts on.
								Selection.Select(shape);
								((StateButtonTool)ToolbarManager.Tools["WINCAN_SHIFT"]).Checked = true;
								MainForm.Activate();
								VXMessageBox.Show(msgShiftSelectedNode);
							}
						}
					}
                    break;
            }
        }

        /// <summary>
        /// Registers every SVG file in Documents root\WinCanMapVX\Symbols with the TatukGIS symbol
        /// list under its bare file name. For example, a file at ...\Symbols\valve.svg is
        /// registered as "valve.svg". A missing folder returns quietly.
        /// </summary>
        private void ReadSymbolFiles()
        {
            var symbolDirectoryPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX", "Symbols");
            if (!Directory.Exists(symbolDirectoryPath))			
                return;

            try
            {                
                var symbolFiles = Directory.GetFiles(symbolDirectoryPath, "*.svg");
                if (symbolFiles == null || symbolFiles.Length == 0)
                    return;

                // The catch below wraps the whole loop, so the first file that fails to open or
                // parse stops the loop and leaves the remaining symbols unregistered, with no
                // error shown.
                foreach (var symbolFile in symbolFiles)
                {
                    using (var fileStream = new FileStream(symbolFile, FileMode.Open))
                    {
                        TGIS_Utils.SymbolList.Prepare(Path.GetFileName(symbolFile), fileStream);
                        fileStream.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Every .prj file in the CustomProjections folder is passed to SetCSByWKTFile in the order
        /// Directory.GetFiles returns them, which is not guaranteed to be alphabetical. Nothing is
        /// caught here, so a failing file propagates out of the constructor.
        /// </summary>
        private void LoadCustomProjections()
        {
            var wirecanFolderPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX", "CustomProjections"); 
            if (!Directory.Exists(wirecanFolderPath))
                return;
            
            foreach (var prgPath in Directory.GetFiles(wirecanFolderPath, "*.prj"))            
                GISViewer.SetCSByWKTFile(prgPath);
        }

		/// <summary>
		/// Returns the caption of a node's top-level ancestor, with trailing spaces removed. A root
		/// node returns its own text. A child node takes FullPath up to the first backslash: under
		/// "Layers " a node "Pipe" has FullPath "Layers \Pipe", pos is 7, and the result is
		/// "Layers".
		/// </summary>
		private string GetTreeNodeCaption(TreeNode node)
		{
			if (node.Parent == null)
				return node.Text.TrimEnd();

			var pos = node.FullPath.IndexOf("\\");
			// A position of 0 (root text empty) or -1 (no separator found) falls back to the
			// node's own text. A root caption that itself contains a backslash is cut at that
			// backslash.
			if (pos > 0)
				return node.FullPath.Substring(0, pos).TrimEnd();
			else
				return node.Text.TrimEnd();
		}
	}
}
