/*
 * Shows a modal dialog that asks for a key, or a group and asset number, plus a type, and turns
 * the answer into a new MQSection. GetMqSection relabels the fields from the connector's template
 * captions, rearranges the layout, fills the type list and then blocks in ShowDialog. On OK the
 * selected display text is mapped back to a type code; any other result returns null.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.WinCan;
using CDLAB.WinCan.SDK.GIS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MQ = CDLAB.WinCan.MQData;
using FCType = CDLAB.WinCan.MQ.Helpers.FieldCodeTextMapper.FieldMap;

namespace PeldeVex.Forms
{
    public partial class SectionWizardDialog : Form, ISectionWizardDialog
    {
        private const string CLASS_NAME = "PeldeVex.Forms.SectionWizardDialog";

        public SectionWizardDialog()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        public MQ.MQSection GetMqSection(IVxConnector vxConnector, string key, string group, bool isStrang)
        {
            Text = Translation.Txt(CLASS_NAME, "SectionWizardTitle", "Section Wizard");
            obj_typeComboBox.Items.Clear();
            // Each caption falls back to the raw field code when the template has none.
            obj_typeLabel.Text = vxConnector.GetTemplateCaption(FieldCodes.SectionsTableName, FieldCodes.Section.OBJ_Type) ?? FieldCodes.Section.OBJ_Type;
            if (isStrang)
            {
                obj_keyOrGroupLabel.Text = vxConnector.GetTemplateCaption(FieldCodes.SectionsTableName, FieldCodes.Section.OBJ_Group) ?? FieldCodes.Section.OBJ_Group;
                obj_keyOrGroupTextBox.Text = group ?? string.Empty;
                obj_assetNumberLabel.Text = vxConnector.GetTemplateCaption(FieldCodes.SectionsTableName, FieldCodes.Section.OBJ_AssetNumber) ?? FieldCodes.Section.OBJ_AssetNumber;
            }
            else
            {
                obj_keyOrGroupLabel.Text = vxConnector.GetTemplateCaption(FieldCodes.SectionsTableName, FieldCodes.Section.OBJ_Key) ?? FieldCodes.Section.OBJ_Key;
                obj_keyOrGroupTextBox.Text = key ?? string.Empty;
                obj_assetNumberLabel.Visible = false;
                obj_assetNumberTextBox.Visible = false;
                // The asset number row is hidden, so the type row moves up to y 38, the buttons
                // move up 30 and the client height drops from 175 to 135.
                obj_keyOrGroupTextBox.Location = new Point(138, 12);
                obj_keyOrGroupLabel.Location = new Point(12, 15);
                obj_typeComboBox.Location = new Point(138, 38);
                obj_typeLabel.Location = new Point(12, 41);
                btnOK.Location = new Point(94, 80);
                btnCancel.Location = new Point(200, 80);
                ClientSize = new Size(306, 135);
            }

            // A null Project counts as no autonaming. With autonaming only the type row stays
            // visible, overriding either layout above, but the hidden textbox still holds the
            // prefilled key or group that ends up in OBJ_Key.
            if (vxConnector.Project?.IsAutonamingSet ?? false)
            {
                obj_keyOrGroupTextBox.Visible = false;
                obj_keyOrGroupLabel.Visible = false;
                obj_assetNumberLabel.Visible = false;
                obj_assetNumberTextBox.Visible = false;
                obj_typeComboBox.Location = new Point(138, 12);
                obj_typeLabel.Location = new Point(12, 15);
                btnOK.Location = new Point(94, 54);
                btnCancel.Location = new Point(200, 54);
                ClientSize = new Size(306, 108);
            }
            
            var theKeys = new[]
            {
                FieldCodes.Section.FIELD_CODE_TYPE_SEC,
                FieldCodes.Section.FIELD_CODE_TYPE_LAT,
                FieldCodes.Section.FIELD_CODE_TYPE_SUR
            };

            // Keeps only codes whose display text differs from the code. If only LAT maps to other
            // text, the list shows that one text alone; if none do, the raw codes are shown.
            var matches = theKeys
                .Where(x => FCType.SectionOBJType.Map(x) != x)
                .Select(x => FCType.SectionOBJType.Map(x))
                .ToArray();

            if (matches is not null && matches.Any())
                obj_typeComboBox.Items.AddRange(matches);
            else
                obj_typeComboBox.Items.AddRange(theKeys);

            // Index 0 is always valid, since the raw codes are the fallback and the list is never
            // empty.
            obj_typeComboBox.SelectedIndex = 0;
            if (ShowDialog() == DialogResult.OK)
            { 
                // OBJ_PK stays Guid.Empty. With mapped texts the type is the code whose mapping
                // equals the selected text, else the SEC code; with raw codes the text is the
                // code.
                var mqSection = new MQ.MQSection()
                {
                    OBJ_PK = Guid.Empty,
                    OBJ_Key = obj_keyOrGroupTextBox.Text,
                    OBJ_Type = matches is not null && matches.Any() ? theKeys.FirstOrDefault(x => obj_typeComboBox.Text == FCType.SectionOBJType.Map(x)) ?? FieldCodes.Section.FIELD_CODE_TYPE_SEC : obj_typeComboBox.Text
                };
                if (isStrang)
                {
                    // Group A1 and asset 7 give the key A1__7, replacing the key set above.
                    mqSection.OBJ_Key = $"{obj_keyOrGroupTextBox.Text}__{obj_assetNumberTextBox.Text}";
                    mqSection.OBJ_AssetNumber = obj_assetNumberTextBox.Text;
                    mqSection.OBJ_Group = obj_keyOrGroupTextBox.Text;
                }
                return mqSection;
            }
            return null;
        }
    }
}
