/*
 * Shows the sections a line cut will split, one grid row each, and lets the user untick those that
 * should stay whole. The static ShowDialog opens the form: it builds it, binds the rows to the
 * grid through a binding list configured with GridColumns, and returns the dialog result.
 * SplitByLineViewModel supplies each row, and its tick box is the only editable value. SplitByLine
 * reads Split from the same list after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CDLAB.Core.UI;
using CDLAB.Core.UI.Infrastructure;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

namespace PeldeVex.Features.ShapeManipulation
{
    public partial class SplitByLineDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Features.ShapeManipulation.SplitByLineDialog";

        private SplitByLineDialog()
        {
            InitializeComponent();
            InitTransaltions();
        }

        /// <summary>
        /// A fresh column array is built on each read. Only the Split column is editable; the
        /// others are shown for checking.
        /// </summary>
        private GridColumnInfo[] GridColumns
        {
            get
            {
                return new GridColumnInfo[]
                {
                    new GridColumnInfo()
                    {
                        BoundColumn = nameof(SplitByLineViewModel.Split),
                        Caption = CDLAB.Core.Translation.Txt(CLASS_NAME, "ColSplit", "Split"),
                        Width = 30,
                        ReadOnly = false,
                        DBType = typeof(bool),
                    },
                    new GridColumnInfo()
                    {
                        BoundColumn = nameof(SplitByLineViewModel.Key),
                        Caption = CDLAB.Core.Translation.Txt(CLASS_NAME, "ColKey", "Key"),
                        Width = 300,
                        ReadOnly = true,
                        DBType = typeof(string),
                    },
                    new GridColumnInfo()
                    {
                        BoundColumn = nameof(SplitByLineViewModel.SplitDistanceFromUpperNode),
                        Caption = CDLAB.Core.Translation.Txt(CLASS_NAME, "ColDistanceFromUpperNode", "Distance from upper node"),
                        Width = 300,
                        ReadOnly = true,
                        DBType = typeof(decimal),
                    },
                    new GridColumnInfo()
                    {
                        BoundColumn = nameof(SplitByLineViewModel.CurrenLength),
                        Caption = CDLAB.Core.Translation.Txt(CLASS_NAME, "ColCurrenLength", "Section length"),
                        Width = 300,
                        ReadOnly = true,
                        DBType = typeof(decimal),
                    },
                };
            }
        }


        private void InitTransaltions()
        {
            Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "ConfirmSectionSplit", "Confirm section split");
        }

        /// <summary>
        /// The constructor is private, so this static method creates the form, loads the rows and
        /// shows it modally.
        /// </summary>
        internal static DialogResult ShowDialog(List<SplitByLineViewModel> model)
        {
            SplitByLineDialog dialog = new SplitByLineDialog();
            dialog.SetModel(model);
            return dialog.ShowDialog();
        }
        private void SetModel(List<SplitByLineViewModel> model)
        {
            GridModelBindingList<SplitByLineViewModel> src = new GridModelBindingList<SplitByLineViewModel>(GridColumns);
            src.AddRange(model);
            SectionsToSplit.DataSource = src;
        }
    }

    class SplitByLineViewModel : CDLAB.Core.UI.Model.IBaseGridRowModel
    {
        public Guid Id { get; set; }
        public string Key { get; set; }
        public decimal CurrenLength { get; set; }
        /// <summary>
        /// Recomputed on each read as length minus split distance; 12.500 − 4.200 gives 8.300.
        /// </summary>
        public decimal SplitDistanceFromUpperNode { get { return CurrenLength - SplitDistance; } }
        public decimal SplitDistance { get; set; }

        /// <summary>
        /// Every row starts ticked, so confirming without changes splits all listed sections.
        /// </summary>
        public bool Split { get; set; } = true;
        /// <summary>
        /// The row has no backing data object; reading DataObject throws NotSupportedException.
        /// </summary>
        public object DataObject => throw new NotSupportedException();

        public bool IsClone => false;

        /// <summary>
        /// Maps a grid column to the property named in BoundColumn; SplitDistance has no column,
        /// and unknown names return null.
        /// </summary>
        public object GetValue(GridColumnInfo column)
        {
            switch (column.BoundColumn)
            {
                case nameof(Split):
                    return Split;
                case nameof(Key):
                    return Key;
                case nameof(SplitDistanceFromUpperNode):
                    return SplitDistanceFromUpperNode;
                case nameof(CurrenLength):
                    return CurrenLength;
                default:
                    return null;
            }
        }

        public void Invalidate()
        {

        }

        /// <summary>
        /// Only the Split column is written back; values for other columns are ignored, matching
        /// their read-only setting.
        /// </summary>
        public void SetValue(GridColumnInfo column, object value)
        {
            if(column.BoundColumn == nameof(Split))
            {
                Split = (bool)value;
            }
        }

        public void Update(object dataObject)
        {
            throw new NotSupportedException();
        }
    }
}
