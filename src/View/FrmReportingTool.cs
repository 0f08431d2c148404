/*
 * Main window: shows the current database name and a list of report names, and turns a list click
 * or the Change Source button into the ReportSelected and ChangeDatabase events that the
 * controller subscribes to. The property setters and InitReports pass their control updates to
 * SynchronizedInvokeHelper.ExecuteOnCreateThread instead of changing the controls directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ATSIICore.Help;
using XRite.Help.UI;
using XRite.UI;
using XRite.UI.TigerStudio;
using XRite.UI.TigerStudio.Buttons;
using XRite.UI.TigerStudio.ListBox;
using XRite.Utility;

namespace ReportingTool.View
{
	public class FrmReportingTool : FrmTemplate
	{
		private IContainer components;
		private RoundedCornerGroupBoxWithTitle _grpbxDatabase;
		private ScalableListBox _lstbxReports;
		private BtnAction _btnChangeDatabase;
		private XRite.UI.Scalable.Control.ScalableLabel _lblCurrentDatabase;

		public FrmReportingTool()
		{
			InitializeComponent();
			CenterPanelVisible = true;
			HelpVisible = true;
			InfoVisible = true;
			CloseVisible = true;

			// Create the delegate to the standard help event. This must be done even
			// if the F1 based direct help will be the primary means for launching help.
			HelpEvent helper = HelpHelper.CreateHelpEvent(GetType(), this, "RT.htm");
			HelpAction += helper.DisplayHelpDialog;

			AdjustFormToUsersResolution();
		}

		public event Action ChangeDatabase;
		public event Action<String> ReportSelected;

		//initialize the database connection label with current database
		public string DatabaseConnectionName
		{
			set
			{ 
				SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate
				{
					_lblCurrentDatabase.Text = value;
				});
			}
		}

		public virtual void InitReports(System.Collections.Generic.IList<string> reports)
		{
			SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate
			{
				// The list is cleared first, so calling InitReports again replaces the items
				// instead of adding to them.
				_lstbxReports.ClearItems();

				// adding report items to the list 
				foreach (string strReport in reports)
				{
					_lstbxReports.AddItem(new ListBoxItem(strReport));
				}
			});
		}

		public virtual bool SelectChangeDatabaseButton
		{
			set
			{
				SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate
				{
					_btnChangeDatabase.Selected = value;
				});
			}
		}

		private void OnReportSelected(ListBoxItem obj)
		{
			// The event is raised with the clicked item's Name; with no subscriber the click is
			// ignored.
			if(ReportSelected != null)
				ReportSelected(obj.Name);
		}

		//If the opertor wants to change the database selection - need a mediator to create the appropriate database selection dialog; Observer Pattern
		private void OnChangeDatabaseSource(object sender, EventArgs e)
		{
			if (ChangeDatabase != null)
			{
				ChangeDatabase();
			}
			// The button is deselected after the handlers return, even when nothing is subscribed.
			_btnChangeDatabase.Selected = false;
		}

		private void FrmReportingTool_Load(object sender, EventArgs e)
		{
			Activate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; besides positions and colours it wires ListBoxItemClicked to
		/// OnReportSelected and the button's Click to OnChangeDatabaseSource, which are the only
		/// sources of the two events.
		/// </summary>
		private void InitializeComponent()
		{
            this._grpbxDatabase = new XRite.UI.TigerStudio.RoundedCornerGroupBoxWithTitle();
            this._lstbxReports = new XRite.UI.TigerStudio.ListBox.ScalableListBox();
            this._btnChangeDatabase = new XRite.UI.TigerStudio.Buttons.BtnAction();
            this._lblCurrentDatabase = new XRite.UI.Scalable.Control.ScalableLabel();
            this._grpbxDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grpbxDatabase
            // 
            this._grpbxDatabase.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._grpbxDatabase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(210)))));
            this._grpbxDatabase.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this._grpbxDatabase.Controls.Add(this._lblCurrentDatabase);
            this._grpbxDatabase.Controls.Add(this._btnChangeDatabase);
            this._grpbxDatabase.Location = new System.Drawing.Point(16, 80);
            this._grpbxDatabase.Name = "_grpbxDatabase";
            this._grpbxDatabase.RoundCorners = 10;
            this._grpbxDatabase.Size = new System.Drawing.Size(668, 168);
            this._grpbxDatabase.TabIndex = 6;
            this._grpbxDatabase.Title = "Database";
            // 
            // _lstbxReports
            // 
            this._lstbxReports.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._lstbxReports.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this._lstbxReports.BackGroundImageSelected = null;
            this._lstbxReports.BackGroundImageUnSelected = null;
            this._lstbxReports.ListBoxTitle = "REPORTS";
            this._lstbxReports.Location = new System.Drawing.Point(27, 258);
            this._lstbxReports.MultiSelection = false;
            this._lstbxReports.Name = "_lstbxReports";
            this._lstbxReports.SearchVisible = true;
            this._lstbxReports.Selected = false;
            this._lstbxReports.SelectionRequired = true;
            this._lstbxReports.Size = new System.Drawing.Size(647, 514);
            this._lstbxReports.TabIndex = 7;
            this._lstbxReports.ListBoxItemClicked += new System.Action<XRite.UI.TigerStudio.ListBox.ListBoxItem>(this.OnReportSelected);
            // 
            // _btnChangeDatabase
            // 
            this._btnChangeDatabase.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnChangeDatabase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(210)))));
            this._btnChangeDatabase.Font = new System.Drawing.Font("Arial", 11F);
            this._btnChangeDatabase.ForeColor = System.Drawing.Color.White;
            this._btnChangeDatabase.Icon = null;
            this._btnChangeDatabase.IconLocation = new System.Drawing.Point(0, 0);
            this._btnChangeDatabase.IconSize = new System.Drawing.Size(0, 0);
            this._btnChangeDatabase.InActive = false;
            this._btnChangeDatabase.Location = new System.Drawing.Point(241, 90);
            this._btnChangeDatabase.Name = "_btnChangeDatabase";
            this._btnChangeDatabase.Selected = false;
            this._btnChangeDatabase.Size = new System.Drawing.Size(186, 44);
            this._btnChangeDatabase.TabIndex = 101;
            this._btnChangeDatabase.Text = "Change Source";
            this._btnChangeDatabase.TextVerticalCentered = true;
            this._btnChangeDatabase.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._btnChangeDatabase.XRiteFontSize = XRite.UI.EFontSize.SIZE_11;
            this._btnChangeDatabase.XRiteFontSizeString = "SIZE_11";
            this._btnChangeDatabase.XRiteFontStyle = XRite.UI.EFontStyle.BOLD;
            this._btnChangeDatabase.XRiteFontType = XRite.UI.EFontType.ARIAL;
            this._btnChangeDatabase.Click += new System.EventHandler(this.OnChangeDatabaseSource);
            // 
            // _lblCurrentDatabase
            // 
            this._lblCurrentDatabase.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._lblCurrentDatabase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(210)))));
            this._lblCurrentDatabase.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(210)))));
            this._lblCurrentDatabase.CausesValidation = false;
            this._lblCurrentDatabase.Font = new System.Drawing.Font("Arial", 11F);
            this._lblCurrentDatabase.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this._lblCurrentDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._lblCurrentDatabase.Location = new System.Drawing.Point(59, 46);
            this._lblCurrentDatabase.Name = "_lblCurrentDatabase";
            this._lblCurrentDatabase.PaintBorder = false;
            this._lblCurrentDatabase.Size = new System.Drawing.Size(330, 36);
            this._lblCurrentDatabase.TabIndex = 123;
            this._lblCurrentDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblCurrentDatabase.XRiteFontSize = XRite.UI.EFontSize.SIZE_11;
            this._lblCurrentDatabase.XRiteFontSizeString = "SIZE_11";
            this._lblCurrentDatabase.XRiteFontStyle = XRite.UI.EFontStyle.BOLD;
            this._lblCurrentDatabase.XRiteFontType = XRite.UI.EFontType.ARIAL;
            // 
            // FrmReportingTool
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CenterPanelVisible = true;
            this.ClientSize = new System.Drawing.Size(700, 850);
            this.CloseVisible = true;
            this.Controls.Add(this._lstbxReports);
            this.Controls.Add(this._grpbxDatabase);
            this.Name = "FrmReportingTool";
            this.TitleText = "Reporting Tool";
            this.Load += new System.EventHandler(this.FrmReportingTool_Load);
            this.Controls.SetChildIndex(this._grpbxDatabase, 0);
            this.Controls.SetChildIndex(this._lstbxReports, 0);
            this._grpbxDatabase.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
