/*
 * Lets the user build an attribute query over one vector layer as up to six QueryItem rows, each
 * mirrored by a control in queryItemsPanel and rendered together as text in QueryText. The
 * drop-down buttons store the requested action in ActionToDo, SelectionsType and QueryString, then
 * raise QueryChanged so a subscriber can apply it to the map. Keys of rows shown in ValvaRia VX
 * can replace the query text with a key query. The query text and the last used buttons are saved
 * into the viewer settings on closing and restored on construction.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using CDLAB.WinCan.SDK.GIS;
using PeldeVex.Features.LinkData;
using Infragistics.Win.Misc;

namespace PeldeVex.Forms.Filter
{
    public partial class QueryForm : Form
    {

        /// <summary>
        /// Scope passed to every Translation.Txt call in this form.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.QueryForm";

        /// <summary>
        /// Wildcard character handed to BuildQuerySegment when each row is rendered.
        /// </summary>
        public const Char ASTERISK_WILDCARD = '*';

        /// <summary>
        /// Counted once in the constructor and shown as the total in the "Selected {0} / {1}"
        /// label.
        /// </summary>
        public Int64 totalShapesCount;

        /// <summary>
        /// One of these is written to ActionToDo just before each QueryChanged raise; NotSelected
        /// is the default until a button is used.
        /// </summary>
        public enum SelectedAction
        {
            NotSelected,
            SelectAndZoom,
            Select,
            DeselectAll,
            Filter,
            Clearfilter
        }

        /// <summary>
        /// Replaced every time SelectByAttributesLayer is set, and handed to ParseQueryItems when
        /// query text is turned back into rows.
        /// </summary>
        internal List<FieldItem> QueryFields = new List<FieldItem>();

        /// <summary>
        /// Maps a translated operator name to its query token, for example "greater or equal" to
        /// "&gt;=".
        /// </summary>
        public Dictionary<String, String> QueryOperators = new Dictionary<String, String>();

        /// <summary>
        /// Row i of this list always has its control at index i of queryItemsPanel;
        /// SelectQuery_ListChanged keeps the two aligned.
        /// </summary>
        internal BindingList<QueryItem> SelectQuery = new BindingList<QueryItem>();

        TGIS_LayerVector m_selectByAttributesLayer;

        public event EventHandler QueryChanged;

        /// <summary>
        /// Refreshed from QueryText only by the selection buttons and SelectAndZoom; the other
        /// actions raise QueryChanged with the value left from the last selection.
        /// </summary>
        public String QueryString = "";
        /// <summary>
        /// Invoked by the transfer button; when nothing is assigned the click does nothing.
        /// </summary>
        public Action SelectionToValvaRia;

        public bool SelectionOnly;

        public SelectedAction ActionToDo;
        public SelectionType SelectionsType;


        private VxConnector _vxConnector;
        private MAPVXGisViewer _gisViewer;
        private GisDataLinker _gisDataLinker;

        /// <summary>
        /// Only builds the designer controls and sets the icon; the layer constructor chains to it
        /// and does the rest of the setup.
        /// </summary>
        public QueryForm()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }



        public QueryForm(TGIS_LayerVector layer, VxConnector vxConnector, MAPVXGisViewer gisViewer, GisDataLinker gisDataLinker)
            : this()
        {
            cbVisibleExtent.Text = Translation.Txt(CLASS_NAME, "cbVisibleExtent", "Select Within Visible Area Only");
            btnClose.TooltipText = Translation.Txt(CLASS_NAME, "btnCloseTooltip", "Close");

            _vxConnector = vxConnector;
            // Subscribed here and removed in Dispose, so the connector does not keep calling into
            // a disposed form.
            _vxConnector.ReceivedVisibleRowKeys += OnReceivedVisibleRowKeys;
            _gisViewer = gisViewer;
            _gisDataLinker = gisDataLinker;
            // default for operators
            QueryOperators = GetDefaultQueryOperators();
            // assign defaults for form
            lbName.Text = Translation.Txt(CLASS_NAME, "lblLayerName", "Layer name: {0}", layer.Caption);
            // other initialization
            SelectQuery.ListChanged += SelectQuery_ListChanged;
            // assign layer
            SelectByAttributesLayer = layer;
            // Order matters: the viewer must be stored before the layer setter uses it,
            // ListChanged must be hooked before AddEmptyQueryItem so the first row gets a control,
            // and the total must be counted before UpdateSelectedCount shows it.
            UpdateAllShapesCount();
            AddEmptyQueryItem();
            UpdateSelectedCount();

            PrepareButtons();

            // Runs after the empty row exists; a saved query replaces it through ParseQuery.
            ResotreLastUsedQuery();
        }

        private void UpdateAllShapesCount()
        {
            // Not recalculated elsewhere in this form, so the total stays at its value from
            // construction.
            totalShapesCount = FormServices.QueryFormService.CountAllShapes(SelectByAttributesLayer);
        }

        private void PrepareButtons()
        {
            PrepareActionButtons();
            PrepareSelectionButtons();
        }

        private void PrepareActionButtons()
        {
            var buttons = new List<Infragistics.Win.Misc.ButtonTemplate>
            {
                new Infragistics.Win.Misc.ButtonTemplate{                  
                    Image =PeldeVex.Properties.Resources.icon_map_select_zoom_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnSelectZoom", "Select and zoom"),
                    Name = "btnSelectAndZoom",
                    OnClick = SelectAndZoom
                },
                new Infragistics.Win.Misc.ButtonTemplate
                {
                    Image = PeldeVex.Properties.Resources.icon_map_zoom_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnZoom", "Zoom to selection"),
                    Name = "btnZoom",
                    OnClick = BtnZoom_Click
                },
                new Infragistics.Win.Misc.ButtonTemplate{                  
                    Image =PeldeVex.Properties.Resources.icon_map_transfer_to_vx_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnTransferToValvaRia", "Transfer to ValvaRia"),
                    Name = "btnTransferToValvaRia",
                    OnClick = BtnTransferToValvaRia_Click
                },
                new Infragistics.Win.Misc.ButtonTemplate{
                    Image =PeldeVex.Properties.Resources.icon_map_select_filter_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnFilter", "Filter Selected"),
                    Name = "btnFilter",
                    OnClick = BtnFilter_Click
                },
                new Infragistics.Win.Misc.ButtonTemplate{
                    Image = PeldeVex.Properties.Resources.icon_map_select_filter_clear_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnClearFilter", "Clear Filter"),
                    Name = "btnClearFilter",
                    OnClick = BtnClearFiler_Click
                },
                new Infragistics.Win.Misc.ButtonTemplate{
                    Image = PeldeVex.Properties.Resources.icon_map_select_filter_from_vx_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnFillFilterFromVX", "Fill filter with shown in ValvaRia VX"),
                    Name = "btnFillFilterFromVX",
                    OnClick = BtnGetSelectionFromVX_Click
                }
            };


            // The third argument is the button name saved under QueryFormLastUsedActionButton when
            // the form last closed, or an empty string when no name is saved.
            ActionButtons.FillButtons(new Size(200, 36), buttons, _gisViewer.Settings["QueryFormLastUsedActionButton", string.Empty]);
        }

        /// <summary>
        /// The first three templates share SelectButtonClick, which tells them apart by the clicked
        /// control's Name.
        /// </summary>
        private void PrepareSelectionButtons()
        {
            var buttons = new List<Infragistics.Win.Misc.ButtonTemplate>
            {
                new Infragistics.Win.Misc.ButtonTemplate{
                    Image = PeldeVex.Properties.Resources.icon_map_selected_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btn_select", "Select"),
                    Name = "btn_select",
                    OnClick = SelectButtonClick
                },
                new Infragistics.Win.Misc.ButtonTemplate
                {
                    Image = PeldeVex.Properties.Resources.icon_map_select_objects_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btn_addselect", "Add query result to selected"),
                    Name="btn_addselect",
                    OnClick = SelectButtonClick
                },
                new Infragistics.Win.Misc.ButtonTemplate
                {
                    Image = PeldeVex.Properties.Resources.icon_map_select_subtract_query_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btn_subselect", "Subtract query result from selected"),
                    Name="btn_subselect",
                    OnClick = SelectButtonClick
                },
                 new Infragistics.Win.Misc.ButtonTemplate
                 {
                    Image =  PeldeVex.Properties.Resources.icon_map_select_clear_selection_24x24,
                    Text = Translation.Txt(CLASS_NAME, "btnClearSelection", "Clear Selection"),
                    Name="btnClearSelection",
                    OnClick = BtnDeselectAll_Click
                }
            };

            SelectionButtons.FillButtons(new Size(200, 36), buttons, _gisViewer.Settings["QueryFormLastUsedSelectionButton", string.Empty]);
        }

        /// <summary>
        /// Replaces the query text with a key query for the VX key field; a null key list is
        /// treated as empty, and more than 400 keys are cut to the first 400 with a message, so 450
        /// keys give a query over 400. Only QueryText changes; the rows in SelectQuery are left as
        /// they are.
        /// </summary>
        private void OnReceivedVisibleRowKeys(object sender, CDLAB.WinCan.MQ.Model.ReceivedVisibleRowKeysEventArgs e)
        {
            int limit = 400;

            string keyFieldName = FormServices.QueryFormService.GetKeyFieldName(SelectByAttributesLayer, _gisDataLinker);

            var keys = e.Keys ?? new List<string>();

            if (keys.Count() > limit)
            {
                keys = keys.Take(limit).ToList();
                MessageBox.Show(Translation.Txt(CLASS_NAME, "LimitedVXSelectedItems", "Number of keys from ValvaRia VX has been limited to {0}", limit));
            }

            QueryText.Text = FormServices.QueryFormService.BuildKeyInQuery(keyFieldName, keys);
        }

        /// <summary>
        /// Deleting a row removes the control at the same index and hides the logical operator on
        /// the new first row; adding inserts a new control at the row's index; Reset clears the
        /// panel. Any other change, such as a row edit, only re-renders the text. After a
        /// structural change every row may be deleted while more than one exists and added to while
        /// fewer than six exist, so at six rows CanAdd turns false on all of them.
        /// </summary>
        void SelectQuery_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                queryItemsPanel.Controls.RemoveAt(e.NewIndex);
                SelectQuery.First().ShowLogicalOperator = false;
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                QueryFormItemControl ctrl = new QueryFormItemControl(this, SelectQuery[e.NewIndex]);

                queryItemsPanel.SuspendLayout();
                queryItemsPanel.Controls.Add(ctrl);
                queryItemsPanel.Controls.SetChildIndex(ctrl, e.NewIndex);
                queryItemsPanel.ResumeLayout();
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                queryItemsPanel.Controls.Clear();
            }
            else
            {
                RenderQuery();
                return;
            }
            //
            Boolean canDelete = SelectQuery.Count > 1;
            Boolean canAdd = SelectQuery.Count < 6;
            SelectQuery.ForEach(x => { x.CanAdd = canAdd; x.CanDelete = canDelete; });
            // always render query
            RenderQuery();
        }

        #region functions

        /// <summary>
        /// Helper method for default operators
        /// </summary>
        /// <returns></returns>
        Dictionary<String, String> GetDefaultQueryOperators()
        {
            // Keys are translated, so the display names depend on the current language while the
            // values stay fixed.
            return new Dictionary<String, String> { 
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_g", "greater"), ">" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_ge", "greater or equal"), ">=" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_e", "equal"), "=" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_ne", "not equal"), "<>" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_l", "less"), "<" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_le", "less or equal"), "<=" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_like", "like"), "like" },
                { Translation.Txt(CLASS_NAME, "VXFilterGridQueryOperator_in", "in"), "in" }
            };
        }

        /// <summary>
        /// The setter also sets the window title and reloads QueryFields, using _gisViewer and
        /// _gisDataLinker, so both must be assigned before the layer is set.
        /// </summary>
        public TGIS_LayerVector SelectByAttributesLayer
        {
            get
            {
                return m_selectByAttributesLayer;

            }
            set
            {
                m_selectByAttributesLayer = value;
                this.Text = Translation.Txt(CLASS_NAME, "lblSelectByAtibutes", "Select by Attributes");
                QueryFields = FormServices.QueryFormService.GetLayerFields(value, _gisViewer.VxConnector, _gisDataLinker);
            }
        }

        /// <summary>
        /// Rebuilds the whole text from the rows, so any list change overwrites text typed directly
        /// into QueryText.
        /// </summary>
        void RenderQuery()
        {
            QueryText.Clear();
            for (Int32 i = 0; i < SelectQuery.Count; i++)
            {
                RenderQueryline(i);
            }
        }

        /// <summary>
        /// The flag is true while the box holds fewer than 3 characters, which is the case for the
        /// first row after Clear. A null segment is skipped, and each appended segment is followed
        /// by one space.
        /// </summary>
        void RenderQueryline(int index)
        {
            string querypart = FormServices.QueryFormService.BuildQuerySegment(
                SelectQuery[index],
                QueryText.TextLength < 3,
                ASTERISK_WILDCARD);

            if (querypart is null)
                return;

            QueryText.AppendText(querypart + " ");
        }

        /// <summary>
        /// Clear raises Reset, which empties the panel; each Add raises ItemAdded, which creates
        /// its control. When nothing parses, one empty row is added so the builder never stays
        /// without rows.
        /// </summary>
        void ParseQuery(String query)
        {
            SelectQuery.Clear();

            var x = FormServices.QueryFormService.ParseQueryItems(query, QueryFields, QueryOperators);
            foreach (var item in x)
            {
                SelectQuery.Add(item);
            }

            if (SelectQuery.Count == 0)
                AddEmptyQueryItem();

        }



        #endregion


        #region buttons
        /// <summary>
        /// "SelectionButtons" matches a click on the drop-down itself and is treated like plain
        /// Select; any other name leaves the previous SelectionsType and ActionToDo.
        /// </summary>
        private void SelectButtonClick(object sender, EventArgs e)
        {
            switch ((sender as Control).Name)
            {
                case "SelectionButtons":
                case "btn_select":
                    SelectionsType = SelectionType.SelectNew;
                    ActionToDo = SelectedAction.Select;
                    break;
                case "btn_addselect":
                    SelectionsType = SelectionType.SelectAdd;
                    ActionToDo = SelectedAction.Select;
                    break;
                case "btn_subselect":
                    SelectionsType = SelectionType.SelectSubselect;
                    ActionToDo = SelectedAction.Select;
                    break;
            }

            // Trims only newline characters from both ends, so the space RenderQueryline appends
            // after the last segment stays in QueryString.
            QueryString = QueryText.Text.Trim(Environment.NewLine.ToCharArray());

            QueryChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// The label is reset to 0 selected directly, without reading the layer's selection.
        /// </summary>
        private void BtnDeselectAll_Click(object sender, EventArgs e)
        {
           

            ActionToDo = SelectedAction.DeselectAll;
            QueryChanged?.Invoke(this, new EventArgs());

            lblSelectionCount.Text = Translation.Txt(CLASS_NAME, "lblSelectedCount", "Selected {0} / {1}", 0, totalShapesCount);
        }

        /// <summary>
        /// Reads the live selection count from the layer; the total is the value counted at
        /// construction.
        /// </summary>
        public void UpdateSelectedCount()
        {
            Int32 selected = SelectByAttributesLayer.SelectedList.Count;
            lblSelectionCount.Text = Translation.Txt(CLASS_NAME, "lblSelectedCount", "Selected {0} / {1}", selected, totalShapesCount);
        }

        #endregion

        #region Copy/Delete

        /// <summary>
        /// Handles the box's MouseDown event; each right-button press builds a new Cut/Copy/Paste
        /// menu and replaces the previous one.
        /// </summary>
        private void QueryText_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu menu = new ContextMenu();
                MenuItem item = new MenuItem("Cut");
                item.Click += CutAction;
                menu.MenuItems.Add(item);

                item = new MenuItem("Copy");
                item.Click += CopyAction;
                menu.MenuItems.Add(item);

                item = new MenuItem("Paste");
                item.Click += PasteAction;
                menu.MenuItems.Add(item);

                QueryText.ContextMenu = menu;
            }
        }

        private void CutAction(object sender, EventArgs e)
        {
            QueryText.Cut();
        }

        /// <summary>
        /// Leaves the clipboard unchanged when nothing is selected.
        /// </summary>
        private void CopyAction(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(QueryText.SelectedText))
                Clipboard.SetText(QueryText.SelectedText);
        }

        /// <summary>
        /// Appends the clipboard text to the end of the query, whatever the caret position or
        /// selection.
        /// </summary>
        private void PasteAction(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText() == true)
            {

                QueryText.Text += Clipboard.GetText(TextDataFormat.Text).ToString();

            }
        }
        #endregion

        /// <summary>
        /// Does not refresh QueryString or SelectionsType, so the subscriber sees the values from
        /// the previous selection.
        /// </summary>
        private void BtnZoom_Click(object sender, EventArgs e)
        {
            ActionToDo = SelectedAction.SelectAndZoom;
            QueryChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raises QueryChanged twice in order: first as a new selection with the current query
        /// text, then as SelectAndZoom, so the zoom follows the fresh selection.
        /// </summary>
        private void SelectAndZoom(object sender, EventArgs e)
        {
            SelectionsType = SelectionType.SelectNew;
            ActionToDo = SelectedAction.Select;
            QueryString = QueryText.Text.Trim(Environment.NewLine.ToCharArray());
            QueryChanged?.Invoke(this, new EventArgs());
            
            ActionToDo = SelectedAction.SelectAndZoom;
            QueryChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// QueryString is not refreshed here, as with Filter.
        /// </summary>
        private void BtnClearFiler_Click(object sender, EventArgs e)
        {
            ActionToDo = SelectedAction.Clearfilter;
            QueryChanged?.Invoke(this, new EventArgs());
        }

        private void BtnFilter_Click(object sender, EventArgs e)
        {
            ActionToDo = SelectedAction.Filter;
            QueryChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Needs a mapped VX key field and a live connection; the requested keys come back through
        /// ReceivedVisibleRowKeys and are handled by OnReceivedVisibleRowKeys.
        /// </summary>
        private void BtnGetSelectionFromVX_Click(object sender, EventArgs e)
        {
            if (FormServices.QueryFormService.GetKeyFieldName(SelectByAttributesLayer, _gisDataLinker) == string.Empty)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "MissingVXFieldMapping", "Missing mapping for ValvaRia VX key column"));
                return;
            }

            if (!_vxConnector.IsConnected)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "MissingVXConnectionMessage", "Missing connection to ValvaRia VX"));
                return;
            }

            _vxConnector.RequestVisibleRowsKeys();
        }

        private void BtnTransferToValvaRia_Click(object sender, EventArgs e)
        {

            SelectionToValvaRia?.Invoke();
        }
        /// <summary>
        /// Parsing rebuilds the rows, which re-renders the text; the given text is then written
        /// back so the box shows it exactly as passed.
        /// </summary>
        internal void SetQueryFromText(string queryText)
        {
            ParseQuery(queryText);
            QueryText.Text = queryText;
        }


        /// <summary>
        /// The first row has no logical operator to join it to a previous row.
        /// </summary>
        private void AddEmptyQueryItem()
        {
            this.SelectQuery.Add(new QueryItem() { ShowLogicalOperator = false });
        }

        /// <summary>
        /// When no query is saved, the empty row added by the constructor stays.
        /// </summary>
        private void ResotreLastUsedQuery()
        {
            if (_gisViewer.Settings.TryGetValue("LastSelectByAttributesQuery", out string query))
                this.SetQueryFromText(query);
        }

        /// <summary>
        /// Saves the query text and the names of the last chosen buttons, read from the
        /// ButtonTemplate held in each drop-down's Tag button; the constructor reads these keys the
        /// next time the form opens.
        /// </summary>
        private void QueryForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            ((Dictionary<string, string>)_gisViewer.Settings)["LastSelectByAttributesQuery"] = QueryText.Text;
            ((Dictionary<string, string>)_gisViewer.Settings)["QueryFormLastUsedActionButton"] = ((Infragistics.Win.Misc.ButtonTemplate)((Button)ActionButtons.Tag).Tag).Name;
            ((Dictionary<string, string>)_gisViewer.Settings)["QueryFormLastUsedSelectionButton"] = ((Infragistics.Win.Misc.ButtonTemplate)((Button)SelectionButtons.Tag).Tag).Name;

            // Asks the service to delete temporary fields from the layer once the form closes.
            FormServices.QueryFormService.DeleteTempFieldsFromLayer(m_selectByAttributesLayer, _gisDataLinker);
        }

        /// <summary>
        /// Unsubscribes from the connector before the usual component disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _vxConnector.ReceivedVisibleRowKeys -= OnReceivedVisibleRowKeys;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
