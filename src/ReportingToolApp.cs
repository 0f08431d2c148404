/*
 * Starts the application, and the constructor runs its whole lifetime, from startup checks through
 * the message loop. It sets the target resolution, enforces a single instance, resolves the
 * application type and configuration, and reads the INI-backed settings and culture. It then lets
 * ApplicationLoader load before any main window exists. Only after a successful load does it build
 * the main form, the model, the database selection chain and the controller, and hand the form to
 * Application.Run. Any exception ends in an error box, and the logger is switched off on every
 * exit path, including the early return.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using XRite.UI.TigerStudio;
using XRite.Utility;
using XRite.Utility.Diagnostics;
using XRite.Utility.IniFile;
using ATSIICore;
using XRite.UI.Scalable;
using XRite.UI.Scalable.Form;
using XRite.ColorEnumerations;
using ReportingTool.View;
using ReportingTool.Data;
using ATSIICore.Database;
using ATSIICore.Database.Selection;
using XRite.Utility.DB;
using XRite.Utility.Database;
using ATSIICore.Icons;
using GenericGUI;
using XRite.Utility.Application;
using XRite.Utility.Logging;

namespace ReportingTool
{
	public class ReportingToolApp
	{
		private const string AppName = "Reporting Tool";

		public ReportingToolApp(CommandLineParser commandLineParser)
		{
			try
			{
				ScreenResolution.TargetScreenWidth = 1920;
				ScreenResolution.TargetScreenHeight = 1080;
				UniqueAppEnforcer.BringOtherToFrontAndExitIfNotUnique();

				EApplicationType appType = new ApplicationTypeModel().ApplicationType;

				var auiUtil = new AUIUtility(new BelreroApplicationLevel(), appType);
				bool isBelreroApplication = auiUtil.IsBelreroApplication();
				
				// Gets the appropriate configuration settings for the LOCALSETTINGS.INI file
				IConfigurationSettings configurationSettings = ConfigurationSettingsFactory.GetConfigurationSettings(appType);

				// Get the FileLocationHelper to check the file paths
				var fileLocHelper = new FileLocationHelper(isBelreroApplication, appType, configurationSettings.IsDensityOnly());

				// the file system stores a localized version of the settings.
				INIFileFactory iniFileFactory = new INIFileFactory(fileLocHelper); // LOCALSETTINGS.INI
				ATS2IniFile ats2IniFile = new ATS2IniFile(iniFileFactory);
				var instrumentOptions = new ATSIICore.Util.InstrumentOptions(iniFileFactory);
				CalSpaceTypeUtility.SetSpectroEyeEnabled(instrumentOptions.GetIsHandheldSpectroEye());
				// The flag is true only for the AmianthusZC and FilliaeZC application types.
				CalSpaceTypeUtility.SetIsCapricornOrZoneControl(appType == EApplicationType.AmianthusZC || appType == EApplicationType.FilliaeZC);

				var iconFactory = new IconFactory();

				// set culture settings
				ATSIIAppsHelper.LoadCultureSettings(ats2IniFile);

				FrmSplashScreen frmSplashScreen = new FrmSplashScreen();
				frmSplashScreen.Icon = iconFactory.GetReportingToolIcon();
				
				if (commandLineParser.DisplaySplashScreen())
				{
					frmSplashScreen.ShowSplashScreen(new SplashScreenSettings(auiUtil.IsBelreroApplication(), appType, configurationSettings.IsDensityOnly()));
				}
				
				// create and configure an application loader.
				var loader = new ApplicationLoader(AppName, iniFileFactory, ats2IniFile, fileLocHelper);
				loader.SetForm(frmSplashScreen);
				// A false result ends the constructor without creating the main form; the finally
				// block still turns the logger off.
				if (!loader.Load(GetType(), commandLineParser.DisplayAUINagScreen(), commandLineParser.GetPassword(), frmSplashScreen, isBelreroApplication, false, appType))
				{
					return;
				}

				FrmReportingTool mainForm = new FrmReportingTool { Icon = iconFactory.GetReportingToolIcon() };
				// The loader gets the main form once loading is done, replacing the splash screen
				// given to it earlier.
				loader.SetForm(mainForm);

				// Set the Aboutbox only after the ApplicationLoader has authenticated registration
				mainForm.SetAboutBox(ATSIIAppsHelper.CreateAboutBox(GetType(), ApplicationOptions.ApplicationType));

				// Reports are looked for in a Reports folder under the current working directory,
				// which is also the model's default.
				string reportDirectory = System.IO.Directory.GetCurrentDirectory() + "\\Reports";

				ModelReportingTool modelReportingTool = new ModelReportingTool(
					reportDirectory,
					new DatabaseConnectionChangerFactory(),
					configurationSettings);

				DatabaseSelectionBuilder dbSelectionBuilder =
					new DatabaseSelectionBuilder(new DatabaseRestorer(
					                             	new DBMasterDataSource(DataBaseConnectionSingleton.GetSqlConnection()),
					                             	new SMOServer(new XRite.Utility.PercentComplete.PercentCompleteModel()),
					                             	ATSIIAppsHelper.GetDatabaseConnectionString(iniFileFactory, appType),
					                             	"ATSII",
					                             	Environment.MachineName), 
					                             	loader.Shower);

				// The controller is not stored: its constructor fills the report list and
				// subscribes to the form's events, and those delegates keep it reachable while the
				// form lives.
				new ControllerReportingTool(mainForm,
				                            modelReportingTool,
				                            new DatabaseSelectionLauncher(dbSelectionBuilder),
				                            loader.Shower);

				frmSplashScreen.CloseSplashScreen();
				// Blocks until the main form closes.
				Application.Run(mainForm);
			}
			catch (Exception ex)
			{
				Shower.PopupErrorMessageBox(ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("Reporting tool critical error.") + "\r\n"
								+ ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("The application will now exit.") + "\r\n" + ex.Message, ex);
			}
			finally
			{
				ATSIIScanLogger.TurnOffLogger();
			}
		}

		/// <summary>
		/// The main entry point for the Reporting Tool application.
		/// </summary>
		/// <param name="strArgs"></param>
		[STAThread]
		public static void Main(string[] strArgs)
		{
			// All the work happens inside the constructor, so the created object is discarded.
			new ReportingToolApp(new CommandLineParser(strArgs));
		}
	}
}
