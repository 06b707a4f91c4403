/*
 * Selects every section whose key contains the typed text. Pressing OK finds the viewer's GIS
 * selection layer and makes it the viewer's selection layer. It then marks each matching section's
 * shape as selected, adds it to the viewer's selection list and repaints the viewer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;
using TatukGIS.NDK;
using WinForms_3x;

namespace PeldeVex.Forms
{
    public class FindSectionsForm : Form
    {
        private MAPVXGisViewer m_MAPVXGisViewer;
        private IContainer components = null;
        private Button btnOK;
        private TextBox textBox1;
        
        public FindSectionsForm(MAPVXGisViewer p_viewer)
        {
            InitializeComponent();
            m_MAPVXGisViewer = p_viewer;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // With no sections loaded, a short 1000 Hz beep is the only feedback and nothing is
            // selected.
            if (m_MAPVXGisViewer.m_Sections.Count() == 0)
            {
                System.Console.Beep(1000, 100);
                return;
            }


            // If no layer is stored under the selection key, the click does nothing.
            TGIS_LayerVector SELLAYER = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get(ResourceKeys.KG_GIS_SELECTION);
            if (SELLAYER != null)
            {
                m_MAPVXGisViewer.SelectionLayer = SELLAYER;
                TGIS_Shape shp2;
                 
                // Contains is case-sensitive, and an empty text box matches every key, so OK with
                // no text selects all sections. Nothing is cleared first, so repeated searches add
                // to the earlier selection.
                var TXTs =
                      from N in m_MAPVXGisViewer.m_Sections
                      where N.Key.Contains(this.textBox1.Text) == true
                      select N.Key;

                foreach (String name in TXTs)
                {
                    shp2 = m_MAPVXGisViewer.m_Sections[name].m_SectionShape;

                    // Section shapes that are not attached to a layer are skipped.
                    if (shp2.Layer != null)
                    {
                        shp2.IsSelected = true;
                        m_MAPVXGisViewer.m_Selection.Add(shp2);
                    }
                }

                // The viewer is repainted once, after all matches are marked.
                m_MAPVXGisViewer.m_GISViewer.Update();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(97, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(22, 25);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(250, 20);
            this.textBox1.TabIndex = 1;
            // 
            // FindSectionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 125);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindSectionsForm";
            this.Text = "Find sections";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
