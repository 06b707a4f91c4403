/*
 * Builds a progress dialog centred over a parent form and wires it to a validator, so that each
 * RuleChecked event moves the bar forward. The method only prepares the dialog and does not show
 * it; the event subscription keeps updating it for as long as the validator raises events.
 */
namespace PeldeVex.Features.Helpers
{
    using System;
    using System.Windows.Forms;
    using CDLAB.Core;
    using CDLAB.GISValidator;

    /// <summary>
    /// Provides gis layers validation progress box.
    /// </summary>
    internal static class ValidationProgessBoxProvider
    {
        #region public methods

        /// <summary>
        /// The prepare progress dialog.
        /// </summary>
        /// <param name="validator">
        /// The validator.
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <returns>
        /// The <see cref="ProgressBox"/>.
        /// </returns>
        public static ProgressBox PrepareProgressDialog(GisLayersValidation validator, Form parent)
        {
            ProgressBox progressDialog = new ProgressBox
            {
                Owner = parent,
                ShowTime = true,
                ShowCancelButton = false,
                ShowInTaskbar = true,
                Width = 500,
                Height = 300,
                MaximizeBox = false,
                Message = "Validating data",
                Caption = parent.Text,
                Progesss = 0,
                StartPosition = FormStartPosition.Manual
            };

            // The dialog is centred on the parent's midpoint: a parent at Left 100 with Width 1000
            // gives 600, so the 500-wide dialog is placed at 350. Manual start position keeps
            // Windows from overriding these values.
            var l = parent.Left + (parent.Width / 2);
            var t = parent.Top + (parent.Height / 2);

            progressDialog.Left = l - (progressDialog.Width / 2);
            progressDialog.Top = t - (progressDialog.Height / 2);

            double processedTotal = 0;

            var progress = new Progress<int>(
                processedItems =>
                    {
                        // Counts accumulate in a double so the division is not integer division:
                        // 25 rules out of 200 gives 12 percent.
                        processedTotal += processedItems;
                        progressDialog.Progesss = (int)((processedTotal / validator.RulesToCheck) * 100);
                    });

            // Reports go through Progress<int>, which runs the callback on the synchronization
            // context captured when it was created.
            validator.RuleChecked += (count) => { ((IProgress<int>)progress).Report(count); };
            return progressDialog;
        }
        #endregion
    }
}
