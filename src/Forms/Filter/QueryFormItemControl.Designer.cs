namespace PeldeVex.Forms.Filter
{
    partial class QueryFormItemControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryFormItemControl));
            this.btnLogicalOperator = new System.Windows.Forms.Button();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.queryItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cbOperator = new System.Windows.Forms.ComboBox();
            this.tbFieldValue = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.dateEditor = new System.Windows.Forms.DateTimePicker();
            this.cbValue = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.queryItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLogicalOperator
            // 
            this.btnLogicalOperator.Location = new System.Drawing.Point(5, 2);
            this.btnLogicalOperator.Margin = new System.Windows.Forms.Padding(19, 19, 0, 0);
            this.btnLogicalOperator.Name = "btnLogicalOperator";
            this.btnLogicalOperator.Size = new System.Drawing.Size(61, 24);
            this.btnLogicalOperator.TabIndex = 0;
            this.btnLogicalOperator.UseVisualStyleBackColor = true;
            this.btnLogicalOperator.Click += new System.EventHandler(this.BtnOperator_Click);
            // 
            // cbField
            // 
            this.cbField.BackColor = System.Drawing.Color.LightYellow;
            this.cbField.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.queryItemBindingSource, "FieldName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbField.DisplayMember = "Translation";
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(71, 4);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(159, 21);
            this.cbField.TabIndex = 1;
            this.cbField.ValueMember = "Code";
            // 
            // queryItemBindingSource
            // 
            this.queryItemBindingSource.DataSource = typeof(PeldeVex.Forms.Filter.QueryItem);
            // 
            // cbOperator
            // 
            this.cbOperator.BackColor = System.Drawing.Color.LightYellow;
            this.cbOperator.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.queryItemBindingSource, "Operator", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbOperator.DisplayMember = "Value";
            this.cbOperator.FormattingEnabled = true;
            this.cbOperator.Location = new System.Drawing.Point(235, 4);
            this.cbOperator.Name = "cbOperator";
            this.cbOperator.Size = new System.Drawing.Size(99, 21);
            this.cbOperator.TabIndex = 2;
            this.cbOperator.ValueMember = "Value";
            // 
            // tbFieldValue
            // 
            this.tbFieldValue.BackColor = System.Drawing.Color.LightYellow;
            this.tbFieldValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.queryItemBindingSource, "FieldValue", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbFieldValue.Location = new System.Drawing.Point(339, 4);
            this.tbFieldValue.Name = "tbFieldValue";
            this.tbFieldValue.Size = new System.Drawing.Size(182, 20);
            this.tbFieldValue.TabIndex = 3;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Aqua;
            this.imageList1.Images.SetKeyName(0, "icon-2-abbrechen.png");
            this.imageList1.Images.SetKeyName(1, "icon-3-ok.png");
            this.imageList1.Images.SetKeyName(2, "minus-16x16-green.png");
            this.imageList1.Images.SetKeyName(3, "minus-16x16-red.png");
            this.imageList1.Images.SetKeyName(4, "plus-16x16-green.png");
            this.imageList1.Images.SetKeyName(5, "plus-16x16-red.png");
            this.imageList1.Images.SetKeyName(6, "T_min.png");
            this.imageList1.Images.SetKeyName(7, "T_plus.png");
            this.imageList1.Images.SetKeyName(8, "T_plus2.png");
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::PeldeVex.Properties.Resources.icon_map_add_line_16x16;
            this.btnAdd.Location = new System.Drawing.Point(554, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(25, 24);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::PeldeVex.Properties.Resources.icon_map_ddms_delete_16x16;
            this.btnRemove.Location = new System.Drawing.Point(527, 2);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(25, 24);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            // 
            // dateEditor
            // 
            this.dateEditor.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.queryItemBindingSource, "DateTimeString", true));
            this.dateEditor.Location = new System.Drawing.Point(339, 4);
            this.dateEditor.MaxDate = new System.DateTime(9997, 12, 31, 0, 0, 0, 0);
            this.dateEditor.MinDate = new System.DateTime(1754, 1, 1, 0, 0, 0, 0);
            this.dateEditor.Name = "dateEditor";
            this.dateEditor.Size = new System.Drawing.Size(182, 20);
            this.dateEditor.TabIndex = 7;
            // 
            // cbValue
            // 
            this.cbValue.BackColor = System.Drawing.Color.LightYellow;
            this.cbValue.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.queryItemBindingSource, "FieldValue", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbValue.DisplayMember = "Value";
            this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValue.FormattingEnabled = true;
            this.cbValue.Location = new System.Drawing.Point(339, 4);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(182, 21);
            this.cbValue.TabIndex = 8;
            this.cbValue.ValueMember = "Key";
            this.cbValue.Visible = false;
            // 
            // QueryFormItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbValue);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.tbFieldValue);
            this.Controls.Add(this.cbOperator);
            this.Controls.Add(this.dateEditor);
            this.Controls.Add(this.cbField);
            this.Controls.Add(this.btnLogicalOperator);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QueryFormItemControl";
            this.Size = new System.Drawing.Size(580, 31);
            ((System.ComponentModel.ISupportInitialize)(this.queryItemBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnLogicalOperator;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.ComboBox cbOperator;
        private System.Windows.Forms.TextBox tbFieldValue;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.BindingSource queryItemBindingSource;
        private System.Windows.Forms.DateTimePicker dateEditor;
        private System.Windows.Forms.ComboBox cbValue;
    }
}
