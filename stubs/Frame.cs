// Stand-ins for the suite's window frame, controls and help, written for the Reporting Tool
// from its calls. Look-only properties are plain properties. Not the suite's own code.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using XRite.ColorEnumerations;
using XRite.Help.UI;
using XRite.UI;
using XRite.UI.Scalable;

namespace XRite.UI
{
	/// <summary>
	/// Window pieces for the Reporting Tool. FrmTemplate puts a title and Help, Info and Close
	/// buttons on a form: the Help button and F1 both raise HelpAction, Info shows the box passed
	/// to SetAboutBox only if one was set, and TitleText sets the label and the form's caption
	/// together. HelpHelper points a HelpEvent at Help/topic beside a type's assembly. The
	/// HelpEvent shows that page's trimmed non-empty lines in a window that is not modal.
	/// CreateAboutBox shows the assembly's name and version.
	/// </summary>
	public enum EFontSize
	{
		SIZE_11
	}

	public enum EFontStyle
	{
		BOLD
	}

	public enum EFontType
	{
		ARIAL
	}
}

namespace XRite.UI.TigerStudio
{
	/// <summary>
	/// A form with its title and a strip of Help, Info and Close buttons above y=80.
	/// </summary>
	public class FrmTemplate : Form
	{
		private readonly Label m_title = new Label { Location = new Point(16, 20), Size = new Size(400, 40), Font = new Font("Arial", 18F, FontStyle.Bold) };
		private readonly Button m_help = new Button { Text = "Help", Location = new Point(460, 20), Size = new Size(70, 40) };
		private readonly Button m_info = new Button { Text = "Info", Location = new Point(540, 20), Size = new Size(70, 40) };
		private readonly Button m_close = new Button { Text = "Close", Location = new Point(620, 20), Size = new Size(70, 40) };
		private Form m_aboutBox;

		public FrmTemplate()
		{
			Controls.AddRange(new Control[] { m_title, m_help, m_info, m_close });
			m_help.Click += delegate { RaiseHelpAction(); };
			m_info.Click += delegate
			{
				if (m_aboutBox != null)
				{
					m_aboutBox.ShowDialog(this);
				}
			};
			m_close.Click += delegate { Close(); };
		}

		public event EventHandler HelpAction;

		public bool CenterPanelVisible { get; set; }

		public bool HelpVisible
		{
			set { m_help.Visible = value; }
		}

		public bool InfoVisible
		{
			set { m_info.Visible = value; }
		}

		public bool CloseVisible
		{
			set { m_close.Visible = value; }
		}

		public string TitleText
		{
			get { return m_title.Text; }
			set { m_title.Text = Text = value; }
		}

		public void SetAboutBox(Form aboutBox)
		{
			m_aboutBox = aboutBox;
		}

		/// <summary>
		/// Scales the form from the design resolution to the screen's.
		/// </summary>
		public void AdjustFormToUsersResolution()
		{
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			Scale(new SizeF(screen.Width / (float)ScreenResolution.TargetScreenWidth, screen.Height / (float)ScreenResolution.TargetScreenHeight));
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F1)
			{
				RaiseHelpAction();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void RaiseHelpAction()
		{
			if (HelpAction != null)
			{
				HelpAction(this, EventArgs.Empty);
			}
		}
	}

	public class RoundedCornerGroupBoxWithTitle : GroupBox
	{
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public Color BorderColor { get; set; }
		public int RoundCorners { get; set; }
	}
}

namespace XRite.UI.TigerStudio.Buttons
{
	public class BtnAction : Button
	{
		public Image Icon { get; set; }
		public Point IconLocation { get; set; }
		public Size IconSize { get; set; }
		public bool InActive { get; set; }
		public bool Selected { get; set; }
		public bool TextVerticalCentered { get; set; }
		public Color TransparentColor { get; set; }
		public EFontSize XRiteFontSize { get; set; }
		public string XRiteFontSizeString { get; set; }
		public EFontStyle XRiteFontStyle { get; set; }
		public EFontType XRiteFontType { get; set; }
	}
}

namespace XRite.UI.Scalable.Control
{
	public class ScalableLabel : Label
	{
		public Color BorderColor { get; set; }
		public bool PaintBorder { get; set; }
		public EFontSize XRiteFontSize { get; set; }
		public string XRiteFontSizeString { get; set; }
		public EFontStyle XRiteFontStyle { get; set; }
		public EFontType XRiteFontType { get; set; }
	}
}

namespace XRite.Help.UI
{
	/// <summary>
	/// Shows the text of a help page, tags left out: there is no HTML viewer here.
	/// </summary>
	public class HelpEvent
	{
		private readonly string m_pagePath;
		private readonly Form m_owner;

		internal HelpEvent(string pagePath, Form owner)
		{
			m_pagePath = pagePath;
			m_owner = owner;
		}

		public void DisplayHelpDialog(object sender, EventArgs e)
		{
			string text = Regex.Replace(File.ReadAllText(m_pagePath), "<[^>]*>", "");
			Form window = new Form { Text = "Help", Size = new Size(500, 400) };
			window.Controls.Add(new Label
			{
				Dock = DockStyle.Fill, Padding = new Padding(10),
				Text = string.Join(Environment.NewLine + Environment.NewLine, text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
			});
			window.Show(m_owner);
		}
	}
}

namespace ATSIICore.Help
{
	public static class HelpHelper
	{
		/// <summary>
		/// The page is Help/topic beside the assembly that holds the type.
		/// </summary>
		public static HelpEvent CreateHelpEvent(Type type, Form owner, string topic)
		{
			return new HelpEvent(Path.Combine(Path.GetDirectoryName(type.Assembly.Location), "Help", topic), owner);
		}
	}
}

namespace ATSIICore
{
	public static partial class ATSIIAppsHelper
	{
		public static Form CreateAboutBox(Type type, EApplicationType appType)
		{
			AssemblyName name = type.Assembly.GetName();
			Form aboutBox = new Form { Text = "About", Size = new Size(320, 120), StartPosition = FormStartPosition.CenterParent };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			aboutBox.Controls.Add(new Label { Text = name.Name + " " + name.Version, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
			aboutBox.Controls.Add(ok);
			aboutBox.AcceptButton = ok;
			return aboutBox;
		}
	}
}
