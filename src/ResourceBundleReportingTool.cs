/*
 * Provides one shared bundle of localized strings for the tool, created on the first
 * GetResourceBundleReportingTool call and reused after that, with its resource location supplied
 * through GetResXStringLocation.
 */
using XRite.Localization;

namespace ReportingTool
{
	public class ResourceBundleReportingTool : ResourceBundle
	{
		private static ResourceBundleReportingTool m_resourceBundle;
		private const string RESX_LOCATION = "ReportingTool.ReportingToolStrings";

		public ResourceBundleReportingTool():base()
		{}
		
		internal static ResourceBundle GetResourceBundleReportingTool()
		{
			if (m_resourceBundle == null)
			{
				m_resourceBundle = new ResourceBundleReportingTool();
			}
			return m_resourceBundle;
		}
		
		protected override string GetResXStringLocation()
		{
			return RESX_LOCATION;
		}
	}
}
