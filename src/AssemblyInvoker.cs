/*
 * Finds the one IReport implementation in a report DLL and calls a named method on a new instance
 * of it. IsValidAssembly scans the DLL's types and stores the match in m_assemblyClassType, which
 * AssemblyClassType exposes and InvokeMethodInAssembly uses, so the property reflects only the
 * most recent scan.
 */
using System;
using System.Reflection;
using XRite.Utility.Logging;
using XRite.Utility.Reporting;

namespace ReportingTool
{
	public class AssemblyInvoker
	{
		private Type m_assemblyClassType;

		public virtual bool IsValidAssembly(string reportAssemblyPath, bool isAppDensityOnly)
		{
			if (reportAssemblyPath == null)
			{
				throw new ArgumentNullException("reportAssemblyPath");
			}

			bool validNumClassesFound = false;
			AppDomain newDomain = AppDomain.CreateDomain("IsValidAssembly");
			Type[] assemblyClassTypes;
			try
			{
				assemblyClassTypes = Assembly.LoadFile(reportAssemblyPath).GetTypes();
			}
			catch (Exception exception) when (exception is BadImageFormatException || exception is ReflectionTypeLoadException)
			{
				// A native DLL, or one whose dependencies are missing, is not a report.
				AppDomain.Unload(newDomain);
				return false;
			}

			// Interfaces are looked up by IReport's name and then compared by identity, so an
			// interface that only shares the name is not accepted.
			foreach (Type assemblyClassType in assemblyClassTypes)
			{
				Type assemblyInterfaceType = assemblyClassType.GetInterface(typeof(IReport).Name);
				if (assemblyInterfaceType != null)
				{
					if (typeof(IReport) == assemblyInterfaceType)
					{
						// A second implementer makes the DLL invalid: with two report classes the
						// result is false and the stored type is cleared.
						if (validNumClassesFound)
						{
							m_assemblyClassType = null;
							validNumClassesFound = false;
							break;
						}
						else
						{
							// In density-only mode, a G7-prefixed class found before any other
							// report class ends the scan with false.
							if (isAppDensityOnly && assemblyClassType.Name.StartsWith("G7"))
								break;

							m_assemblyClassType = assemblyClassType;
							validNumClassesFound = true;
						}
					}
				}
			}

			AppDomain.Unload(newDomain);
			return validNumClassesFound;
		}

		public virtual Type AssemblyClassType
		{
			get { return m_assemblyClassType; }
		}

		public virtual object InvokeMethodInAssembly(string strReport, string strMethodToInvoke, object[] oArrParams)
		{
			if (IsValidAssembly(strReport, false))
			{
				ATSIIScanLogger.LogEvent(string.Format("Invoking method {0}", strMethodToInvoke));
				// Each call creates a new instance through the type's public parameterless
				// constructor.
				return m_assemblyClassType.GetMethod(strMethodToInvoke).Invoke(Activator.CreateInstance(m_assemblyClassType), oArrParams);
			}
			else
			{
				throw new ArgumentException(ResourceBundleReportingTool.GetResourceBundleReportingTool().GetString("Assembly is either invalid or it does not support the method"));
			}
		}
	}
}
