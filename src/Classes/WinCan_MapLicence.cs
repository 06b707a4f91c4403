/*
 * Works out the application's licence tier at startup from a /key: command-line argument, and
 * answers later module checks against the licence object kept in static state. Initialize must run
 * first: it stores the key id and the licence, logs the result, and shows the splash screen for
 * the tier. Along the way expired licences are downgraded to Entry and unknown results to
 * ViewerNoLicense. Until Initialize has built a licence object, both HaveLiceseFor overloads
 * return false.
 */
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Net;
using CDLAB.Net.Enums;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PeldeVex.Forms;

namespace PeldeVex.Classes
{
    public static class WinCan_MapLicence
    {
        private const string VxAdvancedLicenseName = "VX Advanced";
        private const string VxOfficeLicenseName = "VX Office";
        /// <summary>
        /// Stays null when the key is VIEWER or when no licence object could be built.
        /// </summary>
        private static Net _license;
        private static string _vxKeyId;

        public static ApplicationLicenceType Initialize(string[] execParams)
        {
            var logger = Logger.Get("WinCan_MapLicence", CDLAB.Core.Logs.VXComponent.WinCanMapVX);
			_vxKeyId = GetVxKeyId(execParams);

			var applicationLicenceType = EvaluateLicenceString(_vxKeyId, out var lic);
			_license = lic;
			
            logger.Info($"License information: {JsonConvert.SerializeObject(new { applicationLicenceType, _vxKeyId })}");
            applicationLicenceType = UpdateSpashScreenAndLicenseType(applicationLicenceType);
			
			return applicationLicenceType;
		}

		/// <summary>
		/// The module check decides unless it returns False; only then is the feature with the
		/// module's numeric value checked. A module result other than True or False gives false.
		/// </summary>
		public static bool HaveLiceseFor(Modules module)
		{
			if (_license == null)
				return false;
						
			var overallRes = _license.CheckModule(module).Value;

			if (overallRes != LicResult.False)
				return overallRes == LicResult.True;

			overallRes = _license.CheckFeature((int)module).Value;

            return overallRes == LicResult.True;
        }

        /// <summary>
        /// Checks only the numeric feature, without the module check.
        /// </summary>
        public static bool HaveLiceseFor(int module)
        {
            if (_license == null)
                return false;

            return _license.CheckFeature(module).Value == LicResult.True;
        }

        /// <summary>
        /// Expired shows its label for 5 seconds and continues as Entry. Any type not listed,
        /// including ViewerNoLicense, shows the invalid label for 5 seconds and becomes
        /// ViewerNoLicense. The three Entry variants share one label but keep their own types.
        /// </summary>
        private static ApplicationLicenceType UpdateSpashScreenAndLicenseType(ApplicationLicenceType licenceType)
        {
            switch (licenceType)
            {
                case ApplicationLicenceType.Expired:
                    SplashScreen._label1text = "Licence Expired";
                    SplashScreen.ShowSplash();
                    Thread.Sleep(5000);
                    licenceType = ApplicationLicenceType.Entry;
                    break;
                case ApplicationLicenceType.Entry:
				case ApplicationLicenceType.EntryFromVxAdvanceOrOffice:
				case ApplicationLicenceType.EntryViewer:
					SplashScreen._label1text = "Entry";
                    SplashScreen.ShowSplash();
                    break;
                case ApplicationLicenceType.Advanced:
                    SplashScreen._label1text = "Advanced";
                    SplashScreen.ShowSplash();
                    break;
                case ApplicationLicenceType.Expert:
                    SplashScreen._label1text = "Expert";
                    SplashScreen.ShowSplash();
                    break;
                case ApplicationLicenceType.AdvancedWebtiles:
                    SplashScreen._label1text = "Advanced WebTiles";
                    SplashScreen.ShowSplash();
                    break;
                case ApplicationLicenceType.ExpertWebtiles:
                    SplashScreen._label1text = "Expert WebTiles";
                    SplashScreen.ShowSplash();
                    break;
                default:
                    SplashScreen._label1text = "Licence Invalid";
                    SplashScreen.ShowSplash();
                    Thread.Sleep(5000);
                    licenceType = ApplicationLicenceType.ViewerNoLicense;
                    break;
            }

            return licenceType;
        }

		private static string GetVxKeyId(string[] executableParams)
		{
			const string keyIdParameterMarker = "/key:";
			// Uses the first argument that starts with the marker. Splitting into at most 2 parts
			// keeps any later colons in the key, so /key:A:B gives A:B. When no such argument
			// exists, an empty string is returned.
			var keyIdParam = executableParams.FirstOrDefault(f => f.StartsWith(keyIdParameterMarker));

			if (string.IsNullOrEmpty(keyIdParam)) return string.Empty;

			return keyIdParam.Split(new[] {':'}, 2)[1];
		}

		private static ApplicationLicenceType EvaluateLicenceString(string key, out Net lic)
        {
            var res = ApplicationLicenceType.ViewerNoLicense;
            lic = null;

            // The literal VIEWER gives EntryViewer without building any licence object.
            if (key == "VIEWER")
                return ApplicationLicenceType.EntryViewer;

            lic = BuildLicenseProxy(key);
            // Only a key in LicMode.Free is graded; a null licence or any other mode leaves the
            // result as ViewerNoLicense.
            if (lic != null && lic.KeyMode == LicMode.Free)
            {
				var viewableLicence = ApplicationLicenceType.Entry;

				// The highest module found wins, in the order Expert, Advanced, Entry. A key with
				// none of them still gets Entry.
				if (lic.CheckModule(Modules.Expert).Value == LicResult.True)
					viewableLicence = ApplicationLicenceType.Expert;

				else if (lic.CheckModule(Modules.Advanced).Value == LicResult.True)
					viewableLicence = ApplicationLicenceType.Advanced;

				else if (lic.CheckModule(Modules.Entry).Value == LicResult.True)
					viewableLicence = !lic.CheckProductName(VxAdvancedLicenseName) && !lic.CheckProductName(VxOfficeLicenseName)
						? ApplicationLicenceType.Entry
						: ApplicationLicenceType.EntryFromVxAdvanceOrOffice;

				// The Webserver module upgrades Advanced and Expert to their WebTiles types; the
				// Entry types are left as they are.
				if (lic.CheckModule(Modules.Webserver).Value == LicResult.True)
                {
                    if (viewableLicence == ApplicationLicenceType.Advanced)
                        viewableLicence = ApplicationLicenceType.AdvancedWebtiles;
                    else if (viewableLicence == ApplicationLicenceType.Expert)
                        viewableLicence = ApplicationLicenceType.ExpertWebtiles;
                }

				res = viewableLicence;
            }

            return res;
        }

        /// <summary>
        /// If construction throws, a message box is shown and null is returned. Evaluation then
        /// yields ViewerNoLicense, and every HaveLiceseFor call returns false.
        /// </summary>
        private static Net BuildLicenseProxy(string key)
        {
            Net res = null;

            try
            {
                res = new Net(key, true, Application.ProductName + " - " + Application.ProductVersion);
            }
            catch
            {
                MessageBox.Show("Error with the Licencestring");
            }

            return res;
        }

		/// <summary>
		/// Empty when the command line had no /key: argument.
		/// </summary>
		public static string KeyId => _vxKeyId;
	}
}
