/*
 * Asks the user to confirm a bulk move when it would affect protected nodes, and returns true when
 * the move should go ahead. The connector reports how many nodes with protected imported
 * coordinates the movement would misalign. When there are none, the method returns true without
 * asking; otherwise a translated Yes/No message box decides.
 */
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;

namespace PeldeVex.Features.ShapeManipulation
{
    internal static class BulkProtectedNodeConfirmation
    {
        private const string CLASS_NAME = "WinCanMapVX.Features.ShapeManipulation.BulkProtectedNodeConfirmation";

        public static bool Confirm(IVxConnector vxConnector)
        {
            var affectedNodeCountProperty = vxConnector.HandleFeature(FeatureType.CountProtectedNodeMisalignmentsFromCoordinatesMovements);
            // A null feature result counts as zero; a non-null result has to be a boxed int for
            // this cast to succeed.
            var affectedNodeCount = (int)(affectedNodeCountProperty ?? 0);

            if (affectedNodeCount <= 0)
            {
                return true;
            }

            var message = Translation.Txt(
                CLASS_NAME,
                "ConfirmBulkChangeOfProtectedNodes",
                "{0} node(s) affected by this operation have imported coordinates that are protected from automatic recalculation. Do you want to move them anyway?",
                affectedNodeCount);
            var caption = Translation.Txt(
                CLASS_NAME,
                "ConfirmBulkChangeOfProtectedNodesTitle",
                "Protected nodes");

            // Only a Yes answer lets the operation go ahead.
            return MessageBox.Show(
                    message,
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
