/*
 * Lets the user point at a web map service by URL, type and version, browse its layers in a tree
 * and add the chosen one to the map. Connect clears the layer tab, shows it, and runs one or more
 * loaders. Each loader asks the shared service object to load the service, switches the type combo
 * to the type it found, and fills the tree and option combos. Picking a tree node shows layer info
 * and, for WFS and WMTS, refills the option combos. OK builds a layer from the selected node and
 * options and adds it to both viewers, reading the state the service object kept from the last
 * connect.
 */
using CDLAB.Core;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan.SDK.GIS;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using PeldeVex.FormServices;

namespace PeldeVex.Forms
{
	public partial class LayerAddInternetAdvancedForm : Form
	{
		/// <summary>
		/// Scope key passed to every translation lookup, so each text key is resolved within this
		/// form.
		/// </summary>
		private const string CLASS_NAME = "PeldeVex.Forms.LayerAddInternetAdvancedForm";
		/// <summary>
		/// These strings are both the combo's display text and its DataValue; the switch in
		/// btnConnect_Click and every FindStringExact call need them to match exactly.
		/// </summary>
		private const string ServiceTypeWFS = "WFS";
		private const string ServiceTypeWMS = "WMS";
		private const string ServiceTypeWMTS = "WMTS";
		private const string ServiceTypeAuto = "Auto";
		private const string ServiceVersionDefault = "Default";

		/// <summary>
		/// TatukGIS viewer taken from the wrapper; OK adds new layers to it directly.
		/// </summary>
		private readonly TGIS_ViewerWnd m_GISViewer;
		private readonly MAPVXGisViewer m_MAPVXGisViewer;
		/// <summary>
		/// Holds the loaded WMS, WFS or WMTS state between a connect and the later OK.
		/// </summary>
		private readonly LayerAddInternetAdvancedService _service;

		public LayerAddInternetAdvancedForm(MAPVXGisViewer p_viewer)
		{
			InitializeComponent();
			Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			m_MAPVXGisViewer = p_viewer;
			m_GISViewer = p_viewer.GISViewer;
			_service = new LayerAddInternetAdvancedService();

			// Runs after InitializeComponent, so translated texts replace the designer defaults.
			InitializeTranslations();
			InitializeServiceTabControls();
		}

		//
		// initializations and events handlers
		//
		private void InitializeTranslations()
		{
			Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "frmTitle", "Add Layer from Internet - Advanced");
			tabChooseService.Tab.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "tabService", "Choose a service");
			lblUrl.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblServiceUrl", "URL  :");
			lblServiceType.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblServiceType", "Service type  :");
			lblServiceVersion.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblServiceVersion", "Version  :");
			grpConnection.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "grpConnection", "Connection (optional)");
			lblConnUsername.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblConnUserName", "User name  :");
			lblConnPassword.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblConnPassword", "Password  :");
			lblConnProxyUrl.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblConnProxyUrl", "Proxy Url  :");
			tabChooseLayer.Tab.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "tabLayer", "Choose a layer");
			grpLayerOptions.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "grpLayerOptions", "Options");
			lblOpOutputFormat.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblOpOutputFormat", "Output format  :");
			lblOpCoordSystem.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblOpCoordSystem", "Coordinate System  :");
			chbOpInvertAxix.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "chbOpInvertAxis", "Invert axis orientation");
			chbOpIgnoreAxis.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "chbOpIgnoreAxis", "Ignore axis orientation");
		}

		private void InitializeServiceTabControls()
		{
			// Auto is first, so the default selection tries all three service kinds.
			cbxServiceType.DataSource = new[] { ServiceTypeAuto, ServiceTypeWFS, ServiceTypeWMS, ServiceTypeWMTS };
			cbxServiceType.SelectedIndex = 0;
			// Default is first; the combo's text, whatever it holds, is later passed unchanged to
			// CreateSubLayer.
			cbxServiceVersion.DataSource = new[] { ServiceVersionDefault, "1.0.0", "1.1.0", "1.1.1", "1.3.0", "2.0.0" };
			cbxServiceVersion.SelectedIndex = 0;
		}

		private void CbxServiceType_SelectionChanged(object sender, EventArgs e)
		{
			// WMTS loading takes no proxy, and WMTS sublayer creation takes no credentials, so
			// these fields are disabled for it.
			txtConnProxyUrl.Enabled = cbxServiceType.SelectedItem.DisplayText != ServiceTypeWMTS;
			txtConnPassword.Enabled = cbxServiceType.SelectedItem.DisplayText != ServiceTypeWMTS;
			txtConnUsername.Enabled = cbxServiceType.SelectedItem.DisplayText != ServiceTypeWMTS;
		}

		private void btnConnect_Click(object sender, EventArgs e)
		{
			// A blank URL does nothing: the layer tab stays as it was and OK keeps its state.
			if (string.IsNullOrWhiteSpace(cbxUrl.Text)) return;

			// Results of an earlier connect are removed first so trees and formats from two
			// services never mix.
			ClearTabLayerControls();
			ShowTabLayer();

			Cursor.Current = Cursors.WaitCursor;
			bool aCanAdd = false;
			var serviceType = cbxServiceType.SelectedItem?.DataValue as string;
			if (serviceType != null)
				switch (serviceType)
				{
					case ServiceTypeAuto:
						// Short-circuit order: WFS, then WMS, then WMTS; the first loader that
						// succeeds stops the chain and has already switched the type combo to the
						// kind it detected.
						aCanAdd = ((LoadLayersWFS(cbxUrl.Text.Trim()) || LoadLayersWMS(cbxUrl.Text.Trim()) || LoadLayerWMTS(cbxUrl.Text.Trim())));
						break;
					case ServiceTypeWFS:
						aCanAdd = LoadLayersWFS(cbxUrl.Text.Trim());
						break;
					case ServiceTypeWMS:
						aCanAdd = LoadLayersWMS(cbxUrl.Text.Trim());
						break;
					case ServiceTypeWMTS:
						aCanAdd = LoadLayerWMTS(cbxUrl.Text.Trim());
						break;
				}
			Cursor.Current = Cursors.Default;
			// OK starts disabled in the designer and follows each connect, so a failed connect
			// after a good one disables it again.
			btnOk.Enabled = aCanAdd;
		}

		//
		// Implementations
		//
		private bool LoadLayersWMS(string url)
		{
			// A service with no layers still counts as success: the tree stays empty but OK
			// becomes enabled.
			if (!_service.LoadWmsService(url, txtConnProxyUrl.Text.Trim())) return false;

			cbxServiceType.SelectedIndex = cbxServiceType.FindStringExact(ServiceTypeWMS);
			if (_service.WmsFile.AllLayers.Count == 0) return true;

			FillWMSLayerTree();

			cbxOpOutputFormat.BeginUpdate();
			for (var i = 0; i < _service.WmsFile.ImageFormats.Count; i++)
				cbxOpOutputFormat.Items.Add(_service.WmsFile.ImageFormats[i]);
			cbxOpOutputFormat.SelectedIndex = 0;
			cbxOpOutputFormat.EndUpdate();

			cbxOpCoordSystem.BeginUpdate();
			for (var i = 0; i < _service.WmsFile.AllSRS.Count; i++)
			{
				var item = cbxOpCoordSystem.Items.Add(_service.WmsFile.AllSRS[i]);
				// Only the item whose DataValue equals the service's default SRS is selected; a
				// null DataValue compares as false.
				if (item.DataValue?.Equals(_service.WmsFile.DefaultSRS) ?? false) cbxOpCoordSystem.SelectedItem = item;
			}
			cbxOpCoordSystem.EndUpdate();

			return true;
		}

		private void FillWMSLayerTree()
		{
			treeLayers.BeginUpdate();

			// Breadth-first walk with two queues kept in lockstep, so each dequeued layer pairs
			// with its own node. Example: root with children A and B, A with child A1, is visited
			// root, A, B, A1.
			var rootLayer = _service.WmsFile.GetLayers();
			var rootNode = treeLayers.Nodes.Add(rootLayer.Title);
			rootNode.Tag = rootLayer;

			var layersQ = new Queue<TGIS_WMSLayer>(); layersQ.Enqueue(rootLayer);
			var nodesQ = new Queue<UltraTreeNode>(); nodesQ.Enqueue(rootNode);
			while (layersQ.Any())
			{
				var layer = layersQ.Dequeue();
				var node = nodesQ.Dequeue();

				foreach (TGIS_WMSLayer subLayer in layer.SubLayers)
				{
					layersQ.Enqueue(subLayer);
					var treeNode = new UltraTreeNode(subLayer.Title) { Tag = subLayer };
					node.Nodes.Add(treeNode);
					nodesQ.Enqueue(treeNode);
				}
			}
			rootNode.ExpandAll();

			treeLayers.EndUpdate();
		}

		private bool LoadLayersWFS(string url)
		{
			if (!_service.LoadWfsService(url, txtConnProxyUrl.Text.Trim())) return false;

			cbxServiceType.SelectedIndex = cbxServiceType.FindStringExact(ServiceTypeWFS);
			if (_service.WfsFile.FeaturesCount == 0) return true;

			FillWFSLayerTree();

			cbxOpOutputFormat.BeginUpdate();
			for (var i = 0; i < _service.WfsFile.DataFormats.Count; i++)
				cbxOpOutputFormat.Items.Add(_service.WfsFile.DataFormats[i]);
			cbxOpOutputFormat.SelectedIndex = 0;
			cbxOpOutputFormat.EndUpdate();

			return true;
		}

		private void FillWFSLayerTree()
		{
			treeLayers.BeginUpdate();

			// The WFS root node shows the service path and has no Tag; only its children carry
			// features.
			var rootNode = treeLayers.Nodes.Add(_service.WfsFile.Path);
			rootNode.Selected = true;
			for (var i = 0; i < _service.WfsFile.FeaturesCount; i++)
			{
				var wfsFeature = _service.WfsFile.Feature[i]; // [TGIS_WFSFeature]
				rootNode.Nodes.Add(wfsFeature.Title).Tag = wfsFeature;
			}
			rootNode.ExpandAll();

			treeLayers.EndUpdate();
		}

		private bool LoadLayerWMTS(string url)
		{
			// Unlike WMS and WFS, no proxy is passed, and the tree is filled before the type combo
			// changes.
			if (!_service.LoadWmtsService(url)) return false;

			FillWMTSLayerTree(_service.WmtsLayer);

			cbxServiceType.SelectedIndex = cbxServiceType.FindStringExact(ServiceTypeWMTS);

			return true;
		}

		private void FillWMTSLayerTree(TGIS_LayerWMTS wmtsLayer)
		{
			treeLayers.BeginUpdate();

			// Tagging the root with the WMTS layer and children with layer info lets
			// CreateWebServiceLayer recognise a WMTS sublayer by its parent's Tag.
			var rootNode = treeLayers.Nodes.Add(wmtsLayer.Path);
			rootNode.Tag = wmtsLayer;
			rootNode.Selected = true;

			foreach (var wmtsLayerInfo in _service.WmtsLayersInfo)
				rootNode.Nodes.Add(wmtsLayerInfo.Name).Tag = wmtsLayerInfo;

			treeLayers.EndUpdate();
		}

		private void ShowTabLayer()
		{
			// The designer hides this tab, so it first appears after a non-blank connect.
			tabChooseLayer.Tab.Visible = true;
			tabChooseLayer.Tab.Selected = true;
		}

		private void ClearTabLayerControls()
		{
			treeLayers.Nodes.Clear();
			cbxOpOutputFormat.Items.Clear();
			cbxOpCoordSystem.Items.Clear();
		}

		//
		// MAIN METHODS
		//
		private void treeLayers_AfterSelect(object sender, SelectEventArgs e)
		{
			// Null when the selection was cleared; the helper then gets null level and tag.
			var node = e.NewSelections.Cast<UltraTreeNode>().FirstOrDefault();

			// For "Default layer" or "WMS Name Layer" we do not display info
			if (LayerAddInternetAdvancedService.IsParentOrDefaultLayerSelected(node?.Level, node?.Tag))
				return;

			txtLayerInfo.BeginUpdate();
			txtLayerInfo.Clear();

			if (node.Tag is TGIS_WFSFeature wfsFeature)
			{
				// Fill the text limitations info
				txtLayerInfo.Text = LayerAddInternetAdvancedService.BuildWFSLayerInfo(wfsFeature);

				// Fill the coordinate system
				cbxOpCoordSystem.BeginUpdate();
				// For WFS the list is rebuilt per feature, with the feature's default SRS first
				// and selected, then the others; the output format keeps its connect-time items.
				cbxOpCoordSystem.Items.Clear();
				cbxOpCoordSystem.SelectedItem = cbxOpCoordSystem.Items.Add(wfsFeature.DefaultSRS);
				for (int i = 0; i <= wfsFeature.OtherSRS.Count - 1; i++)
					cbxOpCoordSystem.Items.Add(wfsFeature.OtherSRS[i]);
				cbxOpCoordSystem.EndUpdate();
			}
			else if (node.Tag is TGIS_WMSLayer wmsLayer)
			{
				// Fill the text limitations info
				txtLayerInfo.Text = LayerAddInternetAdvancedService.BuildWMSLayerInfo(wmsLayer);
			}
			else if (node.Tag is TGIS_LayerInfo wmtsLayerInfo)
			{
				// Fill the text limitations info
				void AddValueOnUIThread(UltraComboEditor comboEditor, string value)
				{
					// Entries are cleared first, so selecting WMTS layers one after another keeps
					// only the current layer's value. Index 0 stays selected each time.
					comboEditor.BeginUpdate();
					comboEditor.Items.Clear();
					comboEditor.Items.Add(value);
					comboEditor.SelectedIndex = 0;
					comboEditor.EndUpdate();
				}
				// WMTS format and tile matrix set come from the layer info and each replace the
				// single entry in their combo.
				var additionalInfo = TGIS_LayerWMTSAdditionalInfo.GetWMTSLayerAddInfoFromLayerName(wmtsLayerInfo);
				AddValueOnUIThread(cbxOpOutputFormat, additionalInfo.ImageFormat);
				AddValueOnUIThread(cbxOpCoordSystem, additionalInfo.TileMatrixSet);
				txtLayerInfo.Text = LayerAddInternetAdvancedService.BuildWMTSLayerInfo(wmtsLayerInfo, additionalInfo);
			}

			txtLayerInfo.EndUpdate();
		}

		//
		// OK and CREATION methods
		//
		private TGIS_LayerAbstract CreateWebServiceLayer()
		{
			// Returning null adds nothing, yet the OK button's DialogResult still closes a modally
			// shown dialog.
			if (string.IsNullOrWhiteSpace(cbxUrl.Text)) return null;
			var node = treeLayers.SelectedNodes.Cast<UltraTreeNode>().FirstOrDefault();

			// Create parent or default layer
			if (LayerAddInternetAdvancedService.IsParentOrDefaultLayerSelected(node?.Level, node?.Tag))
				return _service.GetParentOrDefaultLayer(cbxServiceType.SelectedItem.DataValue as string, cbxUrl.Text,cbxOpCoordSystem.Text, cbxOpOutputFormat.Text, chbOpInvertAxix.Checked);
			//Create WMTS sublayer
			if (node.Parent?.Tag is TGIS_LayerWMTS wmtsLayer && node.Tag is TGIS_LayerInfo wmtsLayerInfo)
				return _service.CreateWMTS_Sublayer(wmtsLayer, wmtsLayerInfo,cbxOpCoordSystem.Text, cbxOpOutputFormat.Text, chbOpInvertAxix.Checked);
			// Create sublayer
			return _service.CreateSubLayer(node.Tag, cbxOpCoordSystem.Text, cbxOpOutputFormat.Text, cbxServiceVersion.Text, txtConnUsername.Text, txtConnPassword.Text, cbxUrl.Text);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			var layer = CreateWebServiceLayer();
			if (layer == null) return;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Order: add to the viewer, redraw, register with the wrapper, then zoom to full
				// extent; any failure is shown in a message box and the cursor is reset either
				// way.
				m_GISViewer.Add(layer);
				m_GISViewer.ControlUpdateWholeMap();
				m_MAPVXGisViewer.AddWinCanObjectList(layer);
				m_GISViewer.FullExtent();
			}
			catch (Exception ex)
			{
				VXMessageBox.Show(this, "Error while adding layer to map: " + ex.Message, "Adding layer error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
    }
}
