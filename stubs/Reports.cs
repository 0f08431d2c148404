// Stand-ins for the suite's reporting libraries, written for the Reporting Tool from its calls:
// the report plug-in interface, the application options, the titled list of reports and the
// UI-thread helper. Not the suite's own code.
using System;
using System.Drawing;
using System.Windows.Forms;
using XRite.ColorEnumerations;
using XRite.Utility.Application;

namespace XRite.Utility.Reporting
{
	/// <summary>
	/// Implemented by report plug-ins, which reference this assembly for it.
	/// </summary>
	public interface IReport
	{
		string GetName();
		void Run(Form owner);
	}
}

namespace ATSIICore
{
	public static class ApplicationOptions
	{
		public static bool IsDensityOnly()
		{
			return ConfigurationSettingsFactory.GetConfigurationSettings(ApplicationType).IsDensityOnly();
		}

		public static EApplicationType ApplicationType
		{
			get { return new ApplicationTypeModel().ApplicationType; }
		}
	}
}

namespace XRite.UI.TigerStudio.ListBox
{
	/// <summary>
	/// A titled list; a click on an item raises ListBoxItemClicked with it.
	/// </summary>
	public class ScalableListBox : UserControl
	{
		private readonly Label m_title = new Label { Dock = DockStyle.Top, Height = 40, Font = new Font("Arial", 14F, FontStyle.Bold) };
		private readonly FlowLayoutPanel m_items = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

		public ScalableListBox()
		{
			Controls.Add(m_items);
			Controls.Add(m_title);
		}

		public event Action<ListBoxItem> ListBoxItemClicked;

		public string ListBoxTitle
		{
			get { return m_title.Text; }
			set { m_title.Text = value; }
		}

		public Image BackGroundImageSelected { get; set; }
		public Image BackGroundImageUnSelected { get; set; }
		public bool MultiSelection { get; set; }
		public bool SearchVisible { get; set; }
		public bool Selected { get; set; }
		public bool SelectionRequired { get; set; }

		public void ClearItems()
		{
			m_items.Controls.Clear();
		}

		public void AddItem(ListBoxItem item)
		{
			item.Width = m_items.ClientSize.Width - 10;
			item.Click += delegate
			{
				if (ListBoxItemClicked != null)
				{
					ListBoxItemClicked(item);
				}
			};
			m_items.Controls.Add(item);
		}
	}

	public class ListBoxItem : Button
	{
		public ListBoxItem(string name)
		{
			Name = name;
			Text = name;
			Height = 40;
		}
	}
}

namespace XRite.Utility
{
	public static class SynchronizedInvokeHelper
	{
		public static void ExecuteOnCreateThread(Control control, MethodInvoker action)
		{
			if (control.InvokeRequired)
			{
				control.Invoke(action);
			}
			else
			{
				action();
			}
		}
	}
}
