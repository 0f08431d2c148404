/*
 * Holds the report catalogue built while report DLLs are scanned. It keeps the display names shown
 * in the view, a map from display name to DLL path and a map from path to report type. It also
 * passes database switches to the changer made by the factory.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ATSIICore;
using ATSIICore.Database;

namespace ReportingTool.Data
{
	public class ModelReportingTool
	{
		private readonly IConfigurationSettings configurationSettings;
		private string m_strReportDirectory = Directory.GetCurrentDirectory() + "\\Reports";
		private IList<string> m_strArrReports = new List<string>();
		readonly Hashtable m_reportNameToAssemblyNameMap = new Hashtable();
		readonly Hashtable m_assemblyNameToAssemblyTypeMap = new Hashtable();
		private DatabaseConnectionChanger m_dbConnectionChanger;

		/// <summary>
		/// Leaves the configuration and the changer unset, so only the field initializers apply.
		/// </summary>
		protected ModelReportingTool()
		{
		}

		public ModelReportingTool(string strReportDirectory, DatabaseConnectionChangerFactory databaseFactory, IConfigurationSettings configurationSettings)
		{
			if (strReportDirectory == null)
			{
				throw new ArgumentNullException("strReportDirectory");
			}

			m_strReportDirectory = strReportDirectory;
			this.configurationSettings = configurationSettings;

			// create the DB updater/creator
			m_dbConnectionChanger = databaseFactory.CreateDBUpdater();
		}

		public virtual string GetAssemblyNameFromReportName(string strReportName)
		{
			// Hashtable returns null for an unknown key, so the ToString call throws for any name
			// not added by AddAssemblyInfo.
			return m_reportNameToAssemblyNameMap[strReportName].ToString();
		}

		public virtual string ReportDirectory
		{
			get { return m_strReportDirectory; }
			set { m_strReportDirectory = value; }
		}

		public virtual IList<string> Reports
		{
			get { return m_strArrReports; }
			set { m_strArrReports = value; }
		}

		public virtual void AddAssemblyInfo(String strAssemblyName, Type assemblyClassType)
		{
			// Hashtable.Add throws on a duplicate key, so adding the same path twice fails here;
			// the type is recorded even if the report is filtered out below.
			m_assemblyNameToAssemblyTypeMap.Add(strAssemblyName, assemblyClassType);

			// The display name comes from calling GetName on a new instance made through the
			// type's public parameterless constructor; a duplicate name makes the second map's Add
			// throw.
			string strReportName = (string) assemblyClassType.GetMethod("GetName").Invoke(Activator.CreateInstance(assemblyClassType), null);

			if (ReportAllowed(strReportName))
			{
				Reports.Add(strReportName);
				m_reportNameToAssemblyNameMap.Add(strReportName, strAssemblyName);
			}	
		}

        /// <summary>
        /// Only the exact names "G7 Report" and "ISO Report" depend on configuration; any other
        /// name is allowed.
        /// </summary>
        private bool ReportAllowed(string reportName)
        {
            if (reportName.Equals("G7 Report") && !configurationSettings.IsG7Enabled())
            {
                return false;
            }

            if (reportName.Equals("ISO Report") && !configurationSettings.IsISOEnabled())
            {
                return false;
            }

            return true;
        }

		public virtual void ChangeDatabaseConnection(String strDatabaseName)
		{
			m_dbConnectionChanger.InitDatabase(strDatabaseName);
		}

		public virtual string GetDBConnectionName()
		{
			return ATSIIAppsHelper.GetSqlConnection().Database;
		}
	}
}
