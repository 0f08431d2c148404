// Stand-ins for the suite's start-up libraries, written for the Reporting Tool from its calls:
// settings from LOCALSETTINGS.INI, culture, splash, command line, single instance, the
// registration check (always refuses), log and resources. Not the suite's own code.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;
using ATSIICore;
using GenericGUI;
using XRite.ColorEnumerations;
using XRite.UI.Scalable.Form;
using XRite.Utility.IniFile;
using XRite.Utility.Logging;

namespace XRite.UI.Scalable
{
	public static class ScreenResolution
	{
		public static int TargetScreenWidth { get; set; } = 1920;
		public static int TargetScreenHeight { get; set; } = 1080;
	}
}

namespace XRite.UI.Scalable.Form
{
	public class SplashScreenSettings
	{
		public SplashScreenSettings(bool isBelreroApplication, EApplicationType appType, bool isDensityOnly)
		{}
	}
}

namespace XRite.Utility.Diagnostics
{
	public static class UniqueAppEnforcer
	{
		/// <summary>
		/// Ends this process when the pid file in the temp folder names another living process,
		/// known by its id and start time.
		/// </summary>
		public static void BringOtherToFrontAndExitIfNotUnique()
		{
			Process own = Process.GetCurrentProcess();
			string pidFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(Assembly.GetEntryAssembly().Location) + ".pid");
			if (File.Exists(pidFile) && IsOtherLiving(own, File.ReadAllText(pidFile).Split(' ')))
			{
				Environment.Exit(0);
			}
			File.WriteAllText(pidFile, own.Id + " " + own.StartTime.Ticks);
		}

		private static bool IsOtherLiving(Process own, string[] idAndStartTime)
		{
			try
			{
				Process other = Process.GetProcessById(int.Parse(idAndStartTime[0]));
				return other.Id != own.Id && Math.Abs(other.StartTime.Ticks - long.Parse(idAndStartTime[1])) < TimeSpan.TicksPerSecond;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}
}

namespace XRite.ColorEnumerations
{
	public enum EApplicationType
	{
		AmianthusZC,
		FilliaeZC
	}
}

namespace XRite.Utility.Application
{
	public class ApplicationTypeModel
	{
		public EApplicationType ApplicationType { get; } =
			(EApplicationType)Enum.Parse(typeof(EApplicationType), INIFileFactory.Read("Application", "ApplicationType"));
	}

	public class BelreroApplicationLevel
	{
		internal readonly bool m_isBelrero = bool.Parse(INIFileFactory.Read("Application", "Belrero"));
	}

	public class AUIUtility
	{
		private readonly BelreroApplicationLevel m_level;

		public AUIUtility(BelreroApplicationLevel level, EApplicationType appType)
		{
			m_level = level;
		}

		public bool IsBelreroApplication()
		{
			return m_level.m_isBelrero;
		}
	}
}

namespace XRite.Utility.IniFile
{
	public class INIFileFactory
	{
		private const string FileName = "LOCALSETTINGS.INI";
		private readonly IniData m_data;

		public INIFileFactory(FileLocationHelper fileLocationHelper)
		{
			m_data = new FileIniDataParser().ReadFile(Path.Combine(fileLocationHelper.Folder, FileName));
		}

		internal string Get(string section, string key)
		{
			return m_data[section][key];
		}

		internal static string Read(string section, string key)
		{
			return new INIFileFactory(new FileLocationHelper(false, EApplicationType.AmianthusZC, false)).Get(section, key);
		}
	}

	public class ATS2IniFile
	{
		internal readonly INIFileFactory m_factory;

		public ATS2IniFile(INIFileFactory factory)
		{
			m_factory = factory;
		}
	}
}

namespace ATSIICore
{
	public interface IConfigurationSettings
	{
		bool IsDensityOnly();
		bool IsG7Enabled();
		bool IsISOEnabled();
	}

	public static class ConfigurationSettingsFactory
	{
		public static IConfigurationSettings GetConfigurationSettings(EApplicationType appType)
		{
			return new ConfigurationSettings();
		}

		private class ConfigurationSettings : IConfigurationSettings
		{
			public bool IsDensityOnly()
			{
				return bool.Parse(INIFileFactory.Read("Application", "DensityOnly"));
			}

			// G7 and ISO reports are licensed; no licence can be had here.
			public bool IsG7Enabled()
			{
				return false;
			}

			public bool IsISOEnabled()
			{
				return false;
			}
		}
	}

	public class FileLocationHelper
	{
		internal readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

		public FileLocationHelper(bool isBelreroApplication, EApplicationType appType, bool isDensityOnly)
		{}
	}

	public static class CalSpaceTypeUtility
	{
		private static bool s_spectroEyeEnabled;
		private static bool s_isCapricornOrZoneControl;

		public static void SetSpectroEyeEnabled(bool enabled)
		{
			s_spectroEyeEnabled = enabled;
		}

		public static void SetIsCapricornOrZoneControl(bool isCapricornOrZoneControl)
		{
			s_isCapricornOrZoneControl = isCapricornOrZoneControl;
		}
	}

	public static partial class ATSIIAppsHelper
	{
		public static void LoadCultureSettings(ATS2IniFile iniFile)
		{
			CultureInfo culture = new CultureInfo(iniFile.m_factory.Get("Application", "Culture"));
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;
		}
	}
}

namespace ATSIICore.Util
{
	public class InstrumentOptions
	{
		private readonly INIFileFactory m_factory;

		public InstrumentOptions(INIFileFactory factory)
		{
			m_factory = factory;
		}

		public bool GetIsHandheldSpectroEye()
		{
			return bool.Parse(m_factory.Get("Application", "HandheldSpectroEye"));
		}
	}
}

namespace ATSIICore.Icons
{
	public class IconFactory
	{
		/// <summary>
		/// A blank placeholder: the suite's art is not here.
		/// </summary>
		public Icon GetReportingToolIcon()
		{
			using (Bitmap bitmap = new Bitmap(32, 32))
			{
				return Icon.FromHandle(bitmap.GetHicon());
			}
		}
	}
}

namespace XRite.UI.TigerStudio
{
	public class FrmSplashScreen : Form
	{
		public FrmSplashScreen()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(400, 150);
			Controls.Add(new Label { Text = Application.ProductName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Arial", 20F) });
		}

		public void ShowSplashScreen(SplashScreenSettings settings)
		{
			Show();
			Application.DoEvents();
		}

		public void CloseSplashScreen()
		{
			Close();
		}
	}
}

namespace XRite.Utility
{
	/// <summary>
	/// Switches: /nosplash, /noaui and /password=TEXT.
	/// </summary>
	public class CommandLineParser
	{
		private const string PasswordSwitch = "/password=";
		private readonly string[] m_args;

		public CommandLineParser(string[] args)
		{
			m_args = args;
		}

		public bool DisplaySplashScreen()
		{
			return !Has("/nosplash");
		}

		public bool DisplayAUINagScreen()
		{
			return !Has("/noaui");
		}

		public string GetPassword()
		{
			string arg = m_args.FirstOrDefault(a => a.StartsWith(PasswordSwitch, StringComparison.OrdinalIgnoreCase));
			return arg == null ? null : arg.Substring(PasswordSwitch.Length);
		}

		private bool Has(string option)
		{
			return m_args.Any(a => string.Equals(a, option, StringComparison.OrdinalIgnoreCase));
		}
	}
}

namespace GenericGUI
{
	public class ApplicationLoader
	{
		private readonly string m_appName;

		public ApplicationLoader(string appName, INIFileFactory iniFileFactory, ATS2IniFile ats2IniFile, FileLocationHelper fileLocationHelper)
		{
			m_appName = appName;
			Shower = new ShowerWaitDialog();
		}

		public ShowerWaitDialog Shower { get; private set; }

		public void SetForm(Form form)
		{
			Shower.m_owner = form;
		}

		/// <summary>
		/// The registration check. No registration service can be had here, so it always refuses.
		/// </summary>
		public bool Load(Type appType, bool displayNagScreen, string password, Form owner, bool isBelreroApplication, bool isService, EApplicationType applicationType)
		{
			string message = m_appName + ": the registration was refused; the program closes.";
			Console.Error.WriteLine(message);
			ATSIIScanLogger.LogEvent(message);
			return false;
		}
	}

	public class Shower
	{
		public static void PopupErrorMessageBox(string message, Exception exception)
		{
			MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}

namespace XRite.Utility.Logging
{
	/// <summary>
	/// Appends time-stamped lines to ATSIIScan.log in the program's folder.
	/// </summary>
	public static class ATSIIScanLogger
	{
		private static readonly object s_lock = new object();
		private static bool s_turnedOff;

		public static void LogEvent(string message)
		{
			lock (s_lock)
			{
				if (!s_turnedOff)
				{
					File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ATSIIScan.log"),
					                   DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
				}
			}
		}

		public static void TurnOffLogger()
		{
			lock (s_lock)
			{
				s_turnedOff = true;
			}
		}
	}
}

namespace XRite.Localization
{
	public abstract class ResourceBundle
	{
		private ResourceManager m_resourceManager;

		public string GetString(string key)
		{
			if (m_resourceManager == null)
			{
				m_resourceManager = new ResourceManager(GetResXStringLocation(), GetType().Assembly);
			}
			return m_resourceManager.GetString(key, CultureInfo.CurrentUICulture);
		}

		protected abstract string GetResXStringLocation();
	}
}
