using System.Collections;
using System.Windows.Forms;

namespace PeldeVex.Forms.ShapeInfo
{
    /// <summary>
    /// The info panel's two grids and the indices of their edited rows, handed to the commit
    /// commands.
    /// </summary>
    public class InfoCommitModel
    {
        public InfoCommitModel(DataGridViewRowCollection shapeDataRows, DataGridViewRowCollection gisRows)
        {
            ShapeDataRowCollection = shapeDataRows;
            GisRowCollection = gisRows;
        }

        public DataGridViewRowCollection ShapeDataRowCollection { get; }

        public DataGridViewRowCollection GisRowCollection { get; }

        public ArrayList ShapeDataChangeList { get; } = new ArrayList();

        public ArrayList GisChangeList { get; } = new ArrayList();
    }
}
