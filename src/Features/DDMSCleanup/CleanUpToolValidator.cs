/*
 * Asks the user to confirm before shapes that carry an asset reference are deleted.
 * ValidateBeforeDelete finds the layer's reference field, PIPE_REFER or else ASSET_REF. It gathers
 * the non-empty references of the given shape ids and, if there are any, lists them in an
 * OK/Cancel box. It returns false only when that box is shown and the user does not press OK.
 */
using CDLAB.Core.UI;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.DDMSCleanup
{

    internal partial class CleanUpToolValidator
    {
        public static bool ValidateBeforeDelete(TGIS_LayerVector layer, List<long> shapesIds)
        {
            // PIPE_REFER wins when a layer has both fields; with neither, fieldInfo stays null,
            // the reference list comes back empty and no confirmation is asked.
            var fieldInfo = ((List<TGIS_FieldInfo>)layer.Fields).Find(x => x.Name == "PIPE_REFER");
            if (fieldInfo == null)
            {
                fieldInfo = ((List<TGIS_FieldInfo>)layer.Fields).Find(x => x.Name == "ASSET_REF");
            }

            var assetReferenceNumberDeleteList = GetAssetsToConfirmDelete(layer, shapesIds, fieldInfo);

            if (assetReferenceNumberDeleteList.Count > 0)
            {
                var message = "Confirm delete";
                var messageContent = string.Join(", ", assetReferenceNumberDeleteList);
                var prompt = "Warning, the following assets you are deleting contain condition information. Are you sure you want to continue?";

                var dialogResult = LongTextMessageBox.Show(messageContent, message, prompt, MessageBoxButtons.OKCancel);
                if (dialogResult != DialogResult.OK)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The references of the assets being deleted that are registered in DDMS, where their
        /// condition data is kept: every shape with a non-empty reference field. A layer without a
        /// reference field has none.
        /// </summary>
        private static List<string> GetAssetsToConfirmDelete(TGIS_LayerVector layer, List<long> shapesIds, TGIS_FieldInfo fieldInfo)
        {
            var result = new List<string>();
            if (fieldInfo == null)
            {
                return result;
            }

            foreach (var id in shapesIds)
            {
                // Ids with no shape or no value are skipped rather than failing, and the value is
                // read by the field's NewName.
                var reference = layer.GetShape(id)?.GetField(fieldInfo.NewName)?.ToString();
                if (!string.IsNullOrWhiteSpace(reference))
                {
                    result.Add(reference);
                }
            }
            return result;
        }
        
    }
}
