/*
 * Shows the settings of one payroll export template in an editable panel. A caller picks the
 * template either from the template window's selected item or by passing an id directly, and both
 * routes end in the same loader. The loader reads the template header and its payroll row, puts
 * the values into the controls, and stores copies in public fields ending in _old. Labels and
 * combo items are rebuilt only when the system language changes. Another method switches the
 * inputs between editable and read-only, and a button lets the user pick an output file path.
 */
#pragma warning disable 1591, 0220

#region Using Directives

using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;
using DevExpress.Xpf;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Charts;
using System.Timers;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.IngressLib;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Data;
using Newtonsoft.Json.Linq;

#endregion

namespace Ingress.Attendance
{
	/// <summary>
	/// Summary description for pnlTemplatePayrollVip
	/// </summary>
	public partial class pnlTemplatePayrollVip : System.Windows.Controls.UserControl
	{
		
		/// <summary>
		/// Language code used at the last label rebuild. The loader compares it with the system
		/// setting so the translations are refreshed only when the language changes.
		/// </summary>
		private string gDefaultLangCode = string.Empty;
		private bool isEnabled_ = false; 

		private bool isGridController = false;
		
		/// <summary>
		/// Id of the template being shown. Both entry points set it before calling the loader,
		/// which uses it as the key for both queries.
		/// </summary>
		public int lstrTemplateID = 0;
		public string sTargetID = string.Empty;
		/// <summary>
		/// These public fields hold the values exactly as loaded. They are overwritten on every
		/// load, including with empty strings when the payroll query returns no row.
		/// </summary>
		public string sName_old = string.Empty;
		public string sPath_old = string.Empty;
		public string sIDSelection_old = string.Empty;
		public string sCompanyCode_old = string.Empty;
		public string overtime_old = string.Empty;
		public string holiday_old = string.Empty;
		public string restday_old = string.Empty;
		public string offday_old = string.Empty;

		public pnlTemplatePayrollVip()
		{
						
			InitializeComponent();
								
		}
					
		public void ShowPanel()
		{
			// The selected template item carries an object array in its Tag, and its first element
			// is taken as the template id.
			lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
			CarboxPnl();					
		}

		public void ShowPanelByDoubleClick(int idTemplate)
		{
			lstrTemplateID = idTemplate;
			CarboxPnl();
		}

		private void CarboxPnl()
		{
			string sOvertime = string.Empty;
			string sHoliday = string.Empty;
			string sRestday = string.Empty;
			string sOffday = string.Empty;
			string companyCode = string.Empty;
			string sPath = string.Empty;
			string sIDSelection = string.Empty;

			try
			{

				// The language check runs first, so the combo items exist before the loader
				// assigns the id-selection value further down.
				if(gDefaultLangCode != AppLib.IngressLib.SystemSettings.LanguageCode)
				{
					PopulateMultilangual();
					gDefaultLangCode = AppLib.IngressLib.SystemSettings.LanguageCode;
				}
				string sTemplateName = "";
				using (DataTable objTable1 = clsSQL.ExportAttn_Template_Get(Convert.ToString(lstrTemplateID), "1"))
				{
					if(objTable1 != null && objTable1.Rows.Count > 0)
					{
						// One chained assignment puts the stored name into the local variable, the
						// name box and the snapshot field together.
						sTemplateName =     txtName.Text = sName_old = objTable1.Rows[0]["Template_Name"].ToString();
                        txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(objTable1.Rows[0]["UpdDateTime"].ToString()), objTable1.Rows[0]["UpdSBU"].ToString(), true, true);
                        // Builds the target text as the two id columns joined by " - ". For
                        // example, A12 and 7 give "A12 - 7".
                        sTargetID = objTable1.Rows[0]["TargetID"].ToString() + " - " + objTable1.Rows[0]["TargetID_Ext"].ToString() + "" ;
                    }
				}

				// If this query returns no row, every setting stays an empty string. The controls
				// are still updated, so the path is blank and all four boxes are unticked.
				using (DataTable objTable1 = VIPPayroll.GetByTemplateId(Convert.ToString(lstrTemplateID)))
				{
					if (objTable1 != null && objTable1.Rows.Count > 0)
					{
						sPath = objTable1.Rows[0]["path"].ToString();
						sIDSelection = objTable1.Rows[0]["id_selection"].ToString();
						companyCode = objTable1.Rows[0]["company_code"].ToString();
						sOvertime = objTable1.Rows[0]["OT"].ToString();
						sRestday = objTable1.Rows[0]["RD"].ToString();
                        sOffday = objTable1.Rows[0]["Offday"].ToString();
                        sHoliday = objTable1.Rows[0]["HD"].ToString();

                    }
                }

				txtPath.Text = sPath_old = sPath;
				// The stored id selection is turned into an integer so it matches the 0 or 1
				// values of the combo items.
				cboID.EditValue = clsCommon.ToInt(sIDSelection);
				sIDSelection_old = sIDSelection;
				txtCompanyCode.Text = sCompanyCode_old = companyCode;

				overtime_old = sOvertime;
				// A box is ticked only when the stored text is exactly lowercase "true". Any other
				// text, including an empty value, leaves it unticked.
				chkOvertime.IsChecked = (sOvertime == "true");

                restday_old = sRestday;
                chkRestday.IsChecked = (sRestday == "true");
                offday_old = sOffday;
                chkOffday.IsChecked = (sOffday == "true");

                holiday_old = sHoliday;
				chkHoliday.IsChecked = ( sHoliday == "true" );

            }
			catch(Exception ex)
			{
				// Any failure while loading is logged and not rethrown, so controls filled before
				// the error keep their new values.
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "bwFdFScS4z3E++cYSC3oDA==", "RHJSQOlKjJWxq99hb3Fc2owVTbquqOJWonp2oIRRb4IU+2nZ7YKEslLgZSAKcSxihmL+uFHEOWtyhdSGspIFuuvHOR/duLhgZ3sSkAI7EyNthOm/Z9WMuU9lwcNI1INUnny5C8bzbs0u5cN3tNvS5XTPbVPndb/6nUkyAhx0LX5dg3uh45KR7l0NllS86+Y2ZKbAwMc+jHCi+com4uPlkH+aL6rknBwai4NDXObeqsKlbB6dO7xDfNydaHC/HTbZPYRujw49rA7q9DIF/qHyTigqOR0YNG5WiXCS37WnTIEp7rCQ/eAaZzOeapX46o9SScfPK4f7gEhKrsG+qFlF9WvYLPDGgzNxZUQsAAi4KcedEfsUx6K0FuTXGeVoIul8+2SvzGEncqcMyaxS5j0JJ5bgHWk6V7mDOAP7wLjlK4sGD+N/38tmixAAe761lO1Sjq6T+Xyn1xd/xyjU", ex.ToString());
			}
		}

		private void PopulateMultilangual()
		{

			groupBox.Header = clsFuncs.PopulateMultilangual("xU++w5uumPZqS11l/OYQgA==");
            tblName.Text = clsFuncs.PopulateMultilangual("SweEsHLhaQv2OKKhhU47Jg==");
            tblLastUpdate.Text = clsFuncs.PopulateMultilangual("0mmViv0MgICu5bJURmCvcQ==");
            tblPath.Text = clsFuncs.PopulateMultilangual("hLiWyVk08BF6lqR/+SpkTw==");
            btnPath.Content = clsFuncs.PopulateMultilangual("DFic0tGNWyzDgQ+9p+R8tQ==");
            tblID.Text = clsFuncs.PopulateMultilangual("UF5mtx7wFgOD0cAgkEhQWg==");
            tblOvertime.Text = clsFuncs.PopulateMultilangual("mDcaHJHlztqP2seQaqnnXA==");
         
            // These three labels come from shared text on the main window, not from the
            // translation lookup used above.
            tblHoliday.Text = MainWindow.gContentHoliday;
            tblRestday.Text = MainWindow.gContentRestday;
            tblOffday.Text = MainWindow.gContentOffday;

            
			// Offers two choices with values 0 and 1. They map to the id selection stored in the
			// payroll row.
			cboID.ItemsSource = new List<Combo>()
			{
				new Combo()
				{
					sDisplay = clsFuncs.PopulateMultilangual("SJfXxkPQNXp3gsS5ZVItyMabzl/8IpVs/AGytVJl2Ac="),
					iValue = 0
				},
				new Combo()
				{
					sDisplay = clsFuncs.PopulateMultilangual("8RjYQAgLm4faKOYZ1IH+Bcabzl/8IpVs/AGytVJl2Ac="),
					iValue = 1
				}
				
			};
			cboID.DisplayMember = "8UASyh49kBjPI7/wBGcDLA==";
			cboID.ValueMember = "QrPlnIvdhAj2IW9akVzSkw==";
		}

		/// <summary>
		/// Switches every editable input together and records the state in a field. The last-update
		/// box is not touched.
		/// </summary>
		public void EnabledController(bool isEnabled) 
		{			
			txtName.IsEnabled = isEnabled;
			btnPath.IsEnabled = isEnabled;
            txtPath.IsEnabled = isEnabled;
            isEnabled_ = isEnabled;

            cboID.IsEnabled = isEnabled;
            txtCompanyCode.IsEnabled = isEnabled;
            chkOvertime.IsEnabled = isEnabled;
            chkRestday.IsEnabled = isEnabled;
            chkOffday.IsEnabled = isEnabled;
            chkHoliday.IsEnabled = isEnabled;

        }

        private void btnPath_Click(object sender, RoutedEventArgs e)
		{
			string theFilter = string.Empty;
			
			try
			{
                theFilter += "aKl2PoNzHUOXc0/UDveMaQ==";
                // The dialog only picks a path and writes no file here. OverwritePrompt is off, so
                // choosing an existing file raises no prompt.
                Microsoft.Win32.SaveFileDialog theDialog = new Microsoft.Win32.SaveFileDialog();
                theDialog.Title = clsFuncs.PopulateMultilangual("JfytNnU8AYCFEb0dzsL/FULZY/T0/Oy1nK6Oezb8qww=");
                theDialog.Filter = theFilter;
                theDialog.RestoreDirectory = true;
                theDialog.OverwritePrompt = false;

                // The path box and its tooltip change only when the user confirms. Cancelling
                // keeps the earlier path.
                if( theDialog.ShowDialog() == true )
                {
					txtPath.Text = theDialog.FileName;
					txtPath.ToolTip = theDialog.FileName;
                }
            }
			catch(Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "zX7Vy16/zHCaHOhE4DVPmw==", "Ly1cevTaO1DvXs/bBEL3KWJN5izI09Vwv5t5Bd8pVcrXl4iPinOCg9VMli9+ZygiInJuWAk2ylvjzGbO5zN/Taims5ansGeTH7GWgJwQfoeCxLudTrS+ZO3DEGuyKknzENH7BWiOzGL7WGJZRAAU4YIvKt/LY2M5UrSfaoB8j4ptp06KxmKXRTyLq1PFT2eIs5vU31YCcGfJiCQSDHivD/NqZxVb3HfLiTfJwaHBibZZCLsI2lbojEm+/lW/75DCem/GGmOj/T7+3G+7JJ6Jvce6tYZPfp2LvibhcQfVMdrITmFILqCQYEotThS+QWTnVsQ5tQ+mnhOH294ZwzPjcHyguK4fXC/CuFZhEJXrnlk2HpKeQ7GoG3oCN0yjjFK+UmKL2FR1c+F20gtlGCo+r0eWE2dgoGBtVSBa5Y14UCTyRosKd7dacfc2PvDPbz0vY/gt9IhGlrva/DgBJ11MEMi89imCgqw0PkM=", ex.ToString());
			}
		}
	}			

}
#pragma warning restore 1591
