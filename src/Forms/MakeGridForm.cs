/*
 * Builds a heatmap raster from the shapes of a vector layer and adds it to the map viewer. The
 * constructor assigns the layer through m_InputLayer, whose setter lists numeric fields plus a
 * "<count>" entry. On OK, okButton_Click pads the layer or selection extent and sizes a pixel
 * layer and a WinCan_Density_Grid to the same cells. It then feeds every shape centroid, weighted
 * by the chosen field or unweighted, into the grid and passes the pixel layer to doHeatmap.
 * Setdefaultcolors then reads the resulting height range to assign colour zones before the layer
 * is added and the view is zoomed to full extent.
 */
namespace PeldeVex.Forms;
using CDLAB.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TatukGIS.NDK;



public partial class MakeGridForm : Form
{
    /// <summary>
    /// Scope key passed to every Translation.Txt call, so caption lookups resolve under this
    /// dialog.
    /// </summary>
    private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.MakeGridForm";
    public string m_FieldValueString = "";
    public string m_QueryString = "";
    private TGIS_LayerVector m_inputLayer;
    private MAPVXGisViewer m_MAPVXGisViewer;
    public string m_Fieldname;
    public bool m_SelectionOnly;
    /// <summary>
    /// Written back into tbCellSize when the grid cannot be allocated, so the next attempt starts
    /// from this cell size.
    /// </summary>
    public string defaultcellsizestring = "10";
    private System.ComponentModel.IContainer components;

    private GroupBox gbValue;
    private TextBox textBox1;
    private GroupBox gbFieldName;
    private ComboBox comboBox1;
    private Button btnCancel;
    private Button btnOk;
    private GroupBox gbOperator;
    private ComboBox cbOperator;
    private Button btnYes;
    private GroupBox gbLayer;
    private Label lbLayername;
    private Label lbName;
    private CheckBox cbSelectionOnly;
    private GroupBox gbSettings;
    private TextBox tbSearchRadius;
    private TextBox tbCellSize;
    private Label lbSearchRadius;
    private Label lbCellSize;
    private GroupBox gbOutput;
    private TextBox tbOutputGridName;
    private CheckBox cbZeroAsNodata;

    public MakeGridForm(TGIS_LayerVector p_layer, MAPVXGisViewer p_viewer, int p_selectioncount)
    {
        InitializeComponent();
        Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        // Goes through the property rather than the field so the setter fills comboBox1; it must
        // follow InitializeComponent because the setter touches controls.
        m_InputLayer = p_layer;
        m_MAPVXGisViewer = p_viewer;
        cbOperator.SelectedIndex = 0;
        btnOk.Text = Translation.Txt(CLASS_NAME, "btnOk", "Ok");
        btnYes.Text = Translation.Txt(CLASS_NAME, "btnOK", "Select & Zoom");
        btnCancel.Text = Translation.Txt(CLASS_NAME, "btnCancel", "Cancel");
        gbFieldName.Text = Translation.Txt(CLASS_NAME, "gbFieldName", "Use Field");
        gbValue.Text = Translation.Txt(CLASS_NAME, "gbValue", "Value");
        gbOperator.Text = Translation.Txt(CLASS_NAME, "gbOperator", "Camparison Operator");
        gbSettings.Text = Translation.Txt(CLASS_NAME, "gbSettings", "Settings");
        gbLayer.Text = Translation.Txt(CLASS_NAME, "gbLayer", "Layer");
        gbOutput.Text = Translation.Txt(CLASS_NAME, "gbOutput", "Output Grid Name");
        lbName.Text = Translation.Txt(CLASS_NAME, "lbName", "Name:");
        cbZeroAsNodata.Text = Translation.Txt(CLASS_NAME, "cbZeroAsNodata", "Treat Zero as NoData Value");
        cbSelectionOnly.Text = Translation.Txt(CLASS_NAME, "cbSelectionOnly", "Selection Only  (Subselect)");
        lbCellSize.Text = Translation.Txt(CLASS_NAME, "lbCellSize", "Cell Size [map units]");
        lbSearchRadius.Text = Translation.Txt(CLASS_NAME, "lbSearchRadius", "Search Radius");


        lbLayername.Text = m_inputLayer.Caption;
        // Selection-only starts checked only when the caller reports at least one selected shape;
        // a count of 0 leaves it unchecked.
        m_SelectionOnly = p_selectioncount > 0;
        cbSelectionOnly.Checked = m_SelectionOnly;
    }


    public TGIS_LayerVector m_InputLayer
    {
        get { return m_inputLayer; }
        set
        {
            m_inputLayer = value;
            comboBox1.Items.Clear();

            for (int c = 0; c < m_inputLayer.Fields.Count; c++)
            {
                Console.WriteLine(m_inputLayer.FieldInfo(c).NewName + " " + m_inputLayer.FieldInfo(c).Decimal);

                // Only fields whose type flags include Number or Float are offered, because
                // okButton_Click converts the field value to a double weight.
                if (m_inputLayer.FieldInfo(c).FieldType.HasFlag(TGIS_FieldType.Number) || m_inputLayer.FieldInfo(c).FieldType.HasFlag(TGIS_FieldType.Float))
                {
                    comboBox1.Items.Add(m_inputLayer.FieldInfo(c).NewName);
                }

            }

            // "<count>" is the sentinel for weighting every shape equally. okButton_Click compares
            // the combo text against this exact string.
            comboBox1.Text = "<count>";

            // With no numeric fields the combo is disabled and its text stays "<count>", so OK can
            // only count shapes.
            if (comboBox1.Items.Count == 0)
            {
                comboBox1.Enabled = false;
            }
            else
            {
                comboBox1.Items.Insert(0, "<count>");
            }

            textBox1.Clear();
            m_Fieldname = "";
            m_FieldValueString = "";
            m_QueryString = "";
        }
    }

    private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A null selection yields an empty name, which checkfield treats as nothing chosen.
        m_Fieldname = Convert.ToString(comboBox1.SelectedItem) ?? "";
        checkfield();
    }

    private void textBox1_TextChanged(object sender, EventArgs e)
    {
        m_FieldValueString = textBox1.Text;
        checkfield();
    }

    private void checkfield()
    {
        // OK is disabled while the chosen entry name is empty; "<count>" counts as a valid choice.
        btnOk.Enabled = m_Fieldname != "";
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        string sOutputGridName = String.Empty;
        string theitem = comboBox1.Text;
        // Decided from the combo text, not m_Fieldname, so typed text is also used as a field
        // name.
        bool usefield = theitem != "<count>";

        double l_xmin, l_ymin, l_xmax, l_ymax;
        double l_value = 0;

        double l_cellsize = Convert.ToDouble(tbCellSize.Text);
        double l_searchradius = Convert.ToDouble(tbSearchRadius.Text);

        // The name is used only when it is non-empty and no viewer layer already has it; otherwise
        // the output layer keeps an empty name.
        if (tbOutputGridName.Text != "")
        {
            if (m_MAPVXGisViewer.GISViewer.Get(tbOutputGridName.Text) == null)
            {
                sOutputGridName = tbOutputGridName.Text;
            }
        }

        if (cbSelectionOnly.Checked)
        {
            TGIS_Extent theextent = m_MAPVXGisViewer.Selection.SelectedExtent();
            l_xmin = theextent.XMin;
            l_xmax = theextent.XMax;
            l_ymin = theextent.YMin;
            l_ymax = theextent.YMax;
        }
        else
        {
            l_xmin = m_InputLayer.Extent.XMin;
            l_xmax = m_InputLayer.Extent.XMax;
            l_ymin = m_InputLayer.Extent.YMin;
            l_ymax = m_InputLayer.Extent.YMax;
        }

        // Padding by half a cell plus the search radius lets the density around edge points fit
        // inside the grid. Example: x 0..100, cell 10, radius 250 gives xmin -255 and xmax 355.
        l_xmin = l_xmin - (l_cellsize * 0.5) - l_searchradius;
        l_ymin = l_ymin - (l_cellsize * 0.5) - l_searchradius;
        l_xmax = l_xmax + (l_cellsize * 0.5) + l_searchradius;
        l_ymax = l_ymax + (l_cellsize * 0.5) + l_searchradius;

        // Truncation plus one covers any partial cell: (355 - -255) / 10 = 61, so the grid gets 62
        // columns.
        int l_columncount = Convert.ToInt32(Math.Truncate((l_xmax - l_xmin) / l_cellsize) + 1);
        int l_rowcount = Convert.ToInt32(Math.Truncate((l_ymax - l_ymin) / l_cellsize) + 1);

        // Snaps the maximum to a whole number of cells, so the extent spans exactly columns ×
        // cellsize: -255 + 62 × 10 = 365.
        l_xmax = l_xmin + (l_columncount * l_cellsize);
        l_ymax = l_ymin + (l_rowcount * l_cellsize);

        // The output raster shares the input layer's coordinate system so its cells line up with
        // the shapes.
        TGIS_LayerPixel l_OutputLayerPixel = new()
        {
            Name = sOutputGridName,
            CS = m_InputLayer.CS
        };
        WinCan_Density_Grid l_grid;
        // Both allocations sit in the try so that an oversized cell count in either one disposes
        // the pixel layer and returns with the dialog still open.
        try
        {
            l_OutputLayerPixel.Build("", true, l_OutputLayerPixel.CS, TGIS_Utils.GisExtent(l_xmin, l_ymin, l_xmax, l_ymax),
         l_columncount, l_rowcount, TGIS_LayerPixelSubFormat.DefaultSubFormat());
            l_grid = new Forms.WinCan_Density_Grid(TGIS_Utils.GisExtent(l_xmin, l_ymin, l_xmax, l_ymax), l_columncount, l_rowcount, l_cellsize, l_searchradius);
        }
        catch (OutOfMemoryException)
        {
            System.Windows.Forms.MessageBox.Show("Grid will not fit in memory, please try with a bigger Cell-Size");
            tbCellSize.Text = defaultcellsizestring;
            l_OutputLayerPixel.Dispose();
            l_grid = null;
            return;

        }


        // With selection-only, this query limits the loop to selected shapes, while the loop still
        // covers the whole layer extent.
        string l_query = String.Empty;
        if (cbSelectionOnly.Checked)
        {
            l_query = "GIS_SELECTED = true";
        }

        if (usefield)
        {
            TGIS_LayerVectorEnumerator enum1 = m_InputLayer.Loop(m_inputLayer.Extent, l_query).GetEnumerator();

            while (enum1.MoveNext())
            {
                TGIS_Shape ashape = enum1.GetCurrent();
                // Each Lock is paired with an Unlock after the field and centroid are read.
                ashape.Lock(TGIS_Lock.Projection);
                // A null field value converts to 0, so the shape still adds a point with zero
                // weight.
                l_value = Convert.ToDouble(ashape.GetField(theitem));


                l_grid.SetPoint(ashape.Centroid().X, ashape.Centroid().Y, l_value);
                ashape.Unlock();

            }
        }
        else
        {
            TGIS_LayerVectorEnumerator enum1 = m_InputLayer.Loop(m_inputLayer.Extent, l_query).GetEnumerator();

            while (enum1.MoveNext())
            {
                TGIS_Shape ashape = enum1.GetCurrent();
                ashape.Lock(TGIS_Lock.Projection);
                // Without a value argument each centroid counts as one occurrence.
                l_grid.SetPoint(ashape.Centroid().X, ashape.Centroid().Y);
                ashape.Unlock();
            }
        }

        l_grid.doHeatmap(l_OutputLayerPixel);

        // Must run after doHeatmap, because it reads MinHeight and MaxHeight from the filled
        // raster.
        Setdefaultcolors(ref l_OutputLayerPixel);

        m_MAPVXGisViewer.GISViewer.Add(l_OutputLayerPixel);
        m_MAPVXGisViewer.GISViewer.FullExtent();
        m_MAPVXGisViewer.Update();
        Close();
    }

    /// <summary>
    /// Writes 100 altitude zones, each one percent of the height range: one opening zone, three
    /// ramps of 32, 33 and 33 zones, and a closing zone. Each zone string is "from,to,$XXXXXX", and
    /// every zone whose index is a multiple of ten gets a fourth value, its upper bound.
    /// </summary>
    private void Setdefaultcolors(ref TGIS_LayerPixel p_pixels)
    {
        // With zero treated as NoData the zones start at the raster minimum, otherwise at 0.
        // Example: min 2, max 102, checked gives a step of 1 and a first zone of 2.000,3.000.
        double l_lowerbound = cbZeroAsNodata.Checked ? p_pixels.MinHeight : 0;

        double l_upperbound = p_pixels.MaxHeight;

        int l_i = 0;
        int l_colorcomp = 0;

        // When the maximum equals the lower bound the step is 0 and every zone collapses to one
        // value.
        double l_stepper = (l_upperbound - l_lowerbound) * 0.01;

        p_pixels.Params.Pixel.AltitudeMapZones.Add(l_lowerbound.ToString("F3") + ","
            + (l_lowerbound + l_stepper).ToString("F3") + ","
            + String.Format("${0:X2}{1:X2}{2:X2}", 255, 255, 0) + "," + (l_lowerbound).ToString("F3"));
        l_colorcomp = 255;
        // The first colour component starts at 255 and drops 8 per zone, reaching 7 at index 32.
        for (l_i = 1; l_i < 33; l_i++)
        {

            if (l_i % 10 == 0)
            {
                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                    + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                    + String.Format("${0:X2}{1:X2}{2:X2}", l_colorcomp, 255, 0) + "," + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3"));
            }
            else
            {

                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                   + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                   + String.Format("${0:X2}{1:X2}{2:X2}", l_colorcomp, 255, 0));
            }



            l_colorcomp -= 8;
        }

        l_colorcomp = 0;

        // The third component rises from 0 by 8 per zone; the clamp holds the value 256 to 255 for
        // index 65.
        for (l_i = 33; l_i < 66; l_i++)
        {

            if (l_i % 10 == 0)
            {
                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                    + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                    + String.Format("${0:X2}{1:X2}{2:X2}", 0, 255, l_colorcomp) + "," + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3"));
            }
            else
            {
                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                    + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                    + String.Format("${0:X2}{1:X2}{2:X2}", 0, 255, l_colorcomp));
            }


            l_colorcomp += 8;
            if (l_colorcomp > 255) l_colorcomp = 255;
        }

        l_colorcomp = 255;

        // The second component falls from 255 by 8 per zone; the clamp stops it at 0 by index 98.
        for (l_i = 66; l_i < 99; l_i++)
        {

            if (l_i % 10 == 0)
            {
                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                    + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                    + String.Format("${0:X2}{1:X2}{2:X2}", 0, l_colorcomp, 255) + "," + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3"));

            }
            else
            {
                p_pixels.Params.Pixel.AltitudeMapZones.Add((l_lowerbound + (l_i * l_stepper)).ToString("F3") + ","
                + (l_lowerbound + (l_i + 1) * l_stepper).ToString("F3") + ","
                + String.Format("${0:X2}{1:X2}{2:X2}", 0, l_colorcomp, 255));
            }
            l_colorcomp -= 8;
            if (l_colorcomp < 0) l_colorcomp = 0;

        }

        // The top step of the range gets the named colour RED.
        p_pixels.Params.Pixel.AltitudeMapZones.Add((l_upperbound - l_stepper).ToString("F3") + ","
            + (l_upperbound).ToString("F3") + ","
            + "RED" + "," + (l_upperbound ).ToString("F3"));

        p_pixels.Params.Pixel.GridShadow = false;
        // Colours are taken from band 1 of the raster.
        p_pixels.Params.Pixel.GridBand = 1;



        p_pixels.CS = m_InputLayer.CS;
    }

    private void cbSelectionOnly_Click(object sender, EventArgs e)
    {
        // Keeps the public flag in step with the checkbox after each click.
        m_SelectionOnly = cbSelectionOnly.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both btnOk and btnYes are wired to okButton_Click; btnCancel closes through its Cancel
    /// DialogResult. The value and operator groups are created hidden.
    /// </summary>
    private void InitializeComponent()
    {
        gbValue = new System.Windows.Forms.GroupBox();
        textBox1 = new System.Windows.Forms.TextBox();
        gbFieldName = new System.Windows.Forms.GroupBox();
        comboBox1 = new System.Windows.Forms.ComboBox();
        btnCancel = new System.Windows.Forms.Button();
        btnOk = new System.Windows.Forms.Button();
        gbOperator = new System.Windows.Forms.GroupBox();
        cbOperator = new System.Windows.Forms.ComboBox();
        btnYes = new System.Windows.Forms.Button();
        gbLayer = new System.Windows.Forms.GroupBox();
        lbLayername = new System.Windows.Forms.Label();
        lbName = new System.Windows.Forms.Label();
        cbSelectionOnly = new System.Windows.Forms.CheckBox();
        gbSettings = new System.Windows.Forms.GroupBox();
        cbZeroAsNodata = new System.Windows.Forms.CheckBox();
        tbSearchRadius = new System.Windows.Forms.TextBox();
        tbCellSize = new System.Windows.Forms.TextBox();
        lbSearchRadius = new System.Windows.Forms.Label();
        lbCellSize = new System.Windows.Forms.Label();
        gbOutput = new System.Windows.Forms.GroupBox();
        tbOutputGridName = new System.Windows.Forms.TextBox();
        gbValue.SuspendLayout();
        gbFieldName.SuspendLayout();
        gbOperator.SuspendLayout();
        gbLayer.SuspendLayout();
        gbSettings.SuspendLayout();
        gbOutput.SuspendLayout();
        SuspendLayout();
        // 
        // gbValue
        // 
        gbValue.Controls.Add(textBox1);
        gbValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        gbValue.Location = new System.Drawing.Point(10, 399);
        gbValue.Name = "gbValue";
        gbValue.Size = new System.Drawing.Size(312, 50);
        gbValue.TabIndex = 34;
        gbValue.TabStop = false;
        gbValue.Text = "Value";
        gbValue.Visible = false;
        // 
        // textBox1
        // 
        textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        textBox1.Location = new System.Drawing.Point(6, 19);
        textBox1.Name = "textBox1";
        textBox1.Size = new System.Drawing.Size(296, 20);
        textBox1.TabIndex = 0;
        textBox1.TextChanged += new System.EventHandler(textBox1_TextChanged);
        // 
        // gbFieldName
        // 
        gbFieldName.Controls.Add(comboBox1);
        gbFieldName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        gbFieldName.Location = new System.Drawing.Point(10, 225);
        gbFieldName.Name = "gbFieldName";
        gbFieldName.Size = new System.Drawing.Size(312, 50);
        gbFieldName.TabIndex = 33;
        gbFieldName.TabStop = false;
        gbFieldName.Text = "Use Field Value";
        // 
        // comboBox1
        // 
        comboBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        comboBox1.FormattingEnabled = true;

        comboBox1.Location = new System.Drawing.Point(6, 19);
        comboBox1.Name = "comboBox1";
        comboBox1.Size = new System.Drawing.Size(296, 21);
        comboBox1.TabIndex = 0;
        comboBox1.SelectedIndexChanged += new System.EventHandler(comboBox1_SelectedIndexChanged);
        // 
        // btnCancel
        // 
        btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
        btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnCancel.Location = new System.Drawing.Point(227, 466);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new System.Drawing.Size(85, 23);
        btnCancel.TabIndex = 32;
        btnCancel.Text = "&Cancel";

        // 
        // btnOk
        // 
        btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
        btnOk.Location = new System.Drawing.Point(122, 466);
        btnOk.Name = "btnOk";
        btnOk.Size = new System.Drawing.Size(85, 23);
        btnOk.TabIndex = 31;
        btnOk.Text = "&OK";
        btnOk.Click += new System.EventHandler(okButton_Click);
        // 
        // gbOperator
        // 
        gbOperator.Controls.Add(cbOperator);
        gbOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        gbOperator.Location = new System.Drawing.Point(10, 343);
        gbOperator.Name = "gbOperator";
        gbOperator.Size = new System.Drawing.Size(312, 50);
        gbOperator.TabIndex = 34;
        gbOperator.TabStop = false;
        gbOperator.Text = "Comparison Operator";
        gbOperator.Visible = false;
        // 
        // cbOperator
        // 
        cbOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        cbOperator.FormattingEnabled = true;
        cbOperator.Items.AddRange(new object[] { "=", ">", "<", "<>", "Like" });
        cbOperator.Location = new System.Drawing.Point(6, 19);
        cbOperator.Name = "cbOperator";
        cbOperator.Size = new System.Drawing.Size(296, 21);
        cbOperator.TabIndex = 0;
        // 
        // btnYes
        // 
        btnYes.Anchor = System.Windows.Forms.AnchorStyles.None;
        btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
        btnYes.Location = new System.Drawing.Point(16, 466);
        btnYes.Name = "btnOK";
        btnYes.Size = new System.Drawing.Size(85, 23);
        btnYes.TabIndex = 35;
        btnYes.Text = "&OK && Zoom";
        btnYes.Click += new System.EventHandler(okButton_Click);
        // 
        // gbLayer
        // 
        gbLayer.Controls.Add(lbLayername);
        gbLayer.Controls.Add(lbName);
        gbLayer.Controls.Add(cbSelectionOnly);
        gbLayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        gbLayer.Location = new System.Drawing.Point(10, 12);
        gbLayer.Name = "gbLayer";
        gbLayer.Size = new System.Drawing.Size(312, 74);
        gbLayer.TabIndex = 34;
        gbLayer.TabStop = false;
        gbLayer.Text = "Layer";
        // 
        // lbLayername
        // 
        lbLayername.Location = new System.Drawing.Point(66, 23);
        lbLayername.Name = "lbLayername";
        lbLayername.Size = new System.Drawing.Size(236, 23);
        lbLayername.TabIndex = 2;
        lbLayername.Text = "label2";
        // 
        // lbName
        // 
        lbName.AutoSize = true;
        lbName.Location = new System.Drawing.Point(9, 23);
        lbName.Name = "lbName";
        lbName.Size = new System.Drawing.Size(44, 13);
        lbName.TabIndex = 1;
        lbName.Text = "Name : ";
        // 
        // cbSelectionOnly
        // 
        cbSelectionOnly.AutoSize = true;
        cbSelectionOnly.Location = new System.Drawing.Point(14, 46);
        cbSelectionOnly.Name = "cbSelectionOnly";
        cbSelectionOnly.Size = new System.Drawing.Size(153, 17);
        cbSelectionOnly.TabIndex = 0;
        cbSelectionOnly.Text = "Selection Only  (Subselect)";
        cbSelectionOnly.UseVisualStyleBackColor = true;
        cbSelectionOnly.Click += new System.EventHandler(cbSelectionOnly_Click);
        // 
        // gbSettings
        // 
        gbSettings.Controls.Add(cbZeroAsNodata);
        gbSettings.Controls.Add(tbSearchRadius);
        gbSettings.Controls.Add(tbCellSize);
        gbSettings.Controls.Add(lbSearchRadius);
        gbSettings.Controls.Add(lbCellSize);
        gbSettings.Location = new System.Drawing.Point(10, 94);
        gbSettings.Name = "gbSettings";
        gbSettings.Size = new System.Drawing.Size(312, 129);
        gbSettings.TabIndex = 36;
        gbSettings.TabStop = false;
        gbSettings.Text = "Settings";
        // 
        // cbZeroAsNodata
        // 
        cbZeroAsNodata.AutoSize = true;
        cbZeroAsNodata.Checked = true;
        cbZeroAsNodata.CheckState = System.Windows.Forms.CheckState.Checked;
        cbZeroAsNodata.Location = new System.Drawing.Point(27, 93);
        cbZeroAsNodata.Name = "cbZeroAsNodata";
        cbZeroAsNodata.Size = new System.Drawing.Size(160, 17);
        cbZeroAsNodata.TabIndex = 4;
        cbZeroAsNodata.Text = "Treat Zero as NoData Value";
        cbZeroAsNodata.UseVisualStyleBackColor = true;
        // 
        // tbSearchRadius
        // 
        tbSearchRadius.Location = new System.Drawing.Point(131, 65);
        tbSearchRadius.Name = "tbSearchRadius";
        tbSearchRadius.Size = new System.Drawing.Size(100, 20);
        tbSearchRadius.TabIndex = 3;
        tbSearchRadius.Text = "250";
        // 
        // tbCellSize
        // 
        tbCellSize.Location = new System.Drawing.Point(131, 30);
        tbCellSize.Name = "tbCellSize";
        tbCellSize.Size = new System.Drawing.Size(100, 20);
        tbCellSize.TabIndex = 2;
        tbCellSize.Text = "10";
        // 
        // lbSearchRadius
        // 
        lbSearchRadius.AutoSize = true;
        lbSearchRadius.Location = new System.Drawing.Point(23, 68);
        lbSearchRadius.Name = "lbSearchRadius";
        lbSearchRadius.Size = new System.Drawing.Size(77, 13);
        lbSearchRadius.TabIndex = 1;
        lbSearchRadius.Text = "Search Radius";
        // 
        // lbCellSize
        // 
        lbCellSize.AutoSize = true;
        lbCellSize.Location = new System.Drawing.Point(24, 33);
        lbCellSize.Name = "lbCellSize";
        lbCellSize.Size = new System.Drawing.Size(101, 13);
        lbCellSize.TabIndex = 0;
        lbCellSize.Text = "Cell Size [map units]";
        // 
        // gbOutput
        // 
        gbOutput.Controls.Add(tbOutputGridName);
        gbOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        gbOutput.Location = new System.Drawing.Point(10, 281);
        gbOutput.Name = "gbOutput";
        gbOutput.Size = new System.Drawing.Size(312, 50);
        gbOutput.TabIndex = 34;
        gbOutput.TabStop = false;
        gbOutput.Text = "Output Grid Name";
        // 
        // tbOutputGridName
        // 
        tbOutputGridName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        tbOutputGridName.Location = new System.Drawing.Point(8, 15);
        tbOutputGridName.Name = "tbOutputGridName";
        tbOutputGridName.Size = new System.Drawing.Size(296, 20);
        tbOutputGridName.TabIndex = 1;
        // 
        // MakeGridForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(332, 504);
        Controls.Add(gbOutput);
        Controls.Add(gbFieldName);
        Controls.Add(gbSettings);
        Controls.Add(gbLayer);
        Controls.Add(btnYes);
        Controls.Add(gbOperator);
        Controls.Add(gbValue);
        Controls.Add(btnCancel);
        Controls.Add(btnOk);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "MakeGridForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Heatmap Analysis";
        gbValue.ResumeLayout(false);
        gbValue.PerformLayout();
        gbFieldName.ResumeLayout(false);
        gbOperator.ResumeLayout(false);
        gbLayer.ResumeLayout(false);
        gbLayer.PerformLayout();
        gbSettings.ResumeLayout(false);
        gbSettings.PerformLayout();
        gbOutput.ResumeLayout(false);
        gbOutput.PerformLayout();
        ResumeLayout(false);
    }
}
