/*
 * Creates export templates of several kinds and handles selection and keys in the template tree.
 * Each Insert method asks a create call for a new template under a kind code. A nonzero result is
 * treated as the new template's ID: the method then creates that kind's own rows, writes an Insert
 * entry to the client attendance log and returns the ID, or returns 0 on failure. The selection
 * handler reads the template ID and kind from the chosen tree item's Tag array. If edits are
 * pending, it either saves or toggles edit mode for the panel matching that kind, then shows the
 * detail or summary panel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using AppLib;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Windows.Threading;
using DevExpress.Xpf.Docking.VisualElements;
using Ingress.Attendance.Payroll;
using DevExpress.Xpf.Charts;
using System.Data.SqlClient;
using AppLib.Data;
namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for winTemplate.xaml
	/// </summary>
	public partial class winTemplate : DXWindow
	{
		/// <summary>
		/// Creates a template under kind EnID and then its detail rows. Returns the new ID, or 0
		/// when the create call returns 0 or any step throws.
		/// </summary>
		protected long InsertNewDetails( string sName)
		{
			long lngRet=0;
			try
			{
				// Zero is the failure signal here, and the catch also returns 0, so callers see
				// the same value for a refused create and for an exception.
				lngRet= AppLib.lib.clsSQL.ExportAttn_Template_Create(AppLib.lib.clsLocale.EnID,sName);
				if (lngRet!=0) 
				{
					// The detail rows are keyed by the new template's ID, passed as a string, so
					// they can only be created after the template call succeeds.
					AppLib.lib.clsSQL.ExportAttn_Details_Create(lngRet.ToString());
					// The log text joins ID and name, e.g. ID 42 and name "Weekly" give "42|Weekly
					// Ext_Details".
					string sNew=lngRet.ToString() + "|" + sName + " " + "Ext_Details";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientHoursDetails,sNew,AppLib.lib.clsLocale.Insert,
						"", "", sName);
					return lngRet;
				}
				return 0;
			}
			catch
			{
				// An exception from the detail or log step, thrown after a nonzero ID came back,
				// also lands here and yields 0.
				return 0;
			}
		}
		/// <summary>
		/// Same sequence as InsertNewDetails, but under kind ESID, creating summary rows and
		/// logging under ClientSummaryDetails with suffix "Summary_Details".
		/// </summary>
		protected long InsertNewSummary( string sName)
		{
			long lngRet=0;
			try
			{
				lngRet= AppLib.lib.clsSQL.ExportAttn_Template_Create(AppLib.lib.clsLocale.ESID,sName);
				if (lngRet!=0) 
				{
					AppLib.lib.clsSQL.ExportAttn_Summary_Create(lngRet.ToString());
					string sNew=lngRet.ToString() + "|" + sName + " " + "Summary_Details";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientSummaryDetails,sNew,AppLib.lib.clsLocale.Insert,
						"", "", sName);
					return lngRet;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Same sequence under kind EPID, creating payroll rows and logging under
		/// ClientPayrollDetails with suffix "Ext_Payroll".
		/// </summary>
		protected long InsertNewPayroll( string sName)
		{
			long lngRet=0;
			try
			{
				lngRet= AppLib.lib.clsSQL.ExportAttn_Template_Create(AppLib.lib.clsLocale.EPID,sName);
				if (lngRet!=0) 
				{
					AppLib.lib.clsSQL.ExportAttn_Payroll_Create(lngRet.ToString());
					string sNew=lngRet.ToString() + "|" + sName + " " + "Ext_Payroll";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientPayrollDetails,sNew,AppLib.lib.clsLocale.Insert,
						"", "", sName);
					return lngRet;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Same sequence under kind EUPID, creating US payroll rows and logging under
		/// ClientUSPayroll with suffix "Ext_USPayroll".
		/// </summary>
		protected long InsertNewPayrollUSA( string sName)
		{
			long lngRet=0;
			try
			{
				lngRet= AppLib.lib.clsSQL.ExportAttn_Template_Create(AppLib.lib.clsLocale.EUPID,sName);
				if (lngRet!=0) 
				{
					AppLib.lib.clsSQL.ExportAttn_USPayroll_Create(lngRet.ToString());
					string sNew=lngRet.ToString() + "|" + sName + " " + "Ext_USPayroll";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientUSPayroll,sNew,AppLib.lib.clsLocale.Insert,
						"", "", sName);
					return lngRet;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Million variant: goes through MillionPayroll rather than clsSQL and passes a pay-type
		/// code chosen by country instead of a kind ID.
		/// </summary>
		protected long InsertNewPayrollMillion( string sName)
		{
			long lngRet=0;
			string iPayType=string.Empty;
			try
			{
				// Only a CountryName of exactly "AUS" gives "1"; any other value, null included,
				// gives "2". The same code goes to both create calls so template and rows agree.
				if (AppLib.IngressLib.SystemSettings.CountryName=="AUS")iPayType="1";
				else iPayType="2";
				lngRet= MillionPayroll.ExportAttn_Template_CreateMillionPayroll(sName,iPayType);
				if (lngRet!=0) 
				{
					MillionPayroll.ExportAttn_MillionPayroll_Create(lngRet.ToString(),iPayType);
					string sNew=lngRet.ToString() + "|" + sName + " " + "Ext_MillionPayroll";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientMillionPayroll,sNew,AppLib.lib.clsLocale.Insert,
						"", "", sName);
					return lngRet;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Payroll-name overload. It maps the name to a kind code "1" to "8", creates the template
		/// under that code, then creates rows with the matching product's data class.
		/// </summary>
		protected long InsertNewPayroll(string name,string payrollName)
		{
			long lngRet = 0;
			string iPayType = string.Empty;
			try
			{

				// An unlisted name leaves iPayType empty. The template call is still made with an
				// empty kind, the second switch creates no rows, and the log entry is still
				// written if an ID comes back.
				switch (payrollName)
				{
					case "Wc7Payroll":
						iPayType = "1";
						break;
					case "SqlPayroll":
						iPayType = "2";
						break;
					case "UnipayPayroll":
						iPayType = "3";
						break;
					case "MyobPayroll":
						iPayType = "4";
						break;
					case "ReckonPayroll":
						iPayType = "5";
						break;
					case "GarleroPayroll":
						iPayType = "6";
						break;
					case "PastelPayroll":
						iPayType = "7";
						break;
					case "VIPPayroll":
						iPayType = "8";
						break;
				}
				lngRet = AppLib.lib.clsSQL.ExportAttn_Template_Create(iPayType, name);
				if (lngRet != 0)
				{
					// Must list the same names as the switch above. For example, "MyobPayroll"
					// maps to "4" there and to MyobPayroll's create call here.
					switch (payrollName)
					{
						case "Wc7Payroll":
							AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_Create(lngRet.ToString());
							break;
						case "SqlPayroll":
							AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_Create(lngRet.ToString());
							break;
						case "UnipayPayroll":
							AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_Create(lngRet.ToString());
							break;
						case "MyobPayroll":
							AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_Create(lngRet.ToString());
							break;
						case "ReckonPayroll":
							AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Create(lngRet.ToString());
							break;
						case "GarleroPayroll":
							AppLib.Data.GarleroPayroll.ExportAttn_Create(lngRet.ToString());
							break;
						case "PastelPayroll":
							AppLib.Data.PastelPayroll.Create(lngRet.ToString());
							break;
						case "VIPPayroll":
							AppLib.Data.VIPPayroll.Create(lngRet.ToString());
							break;
					}


					// Every payroll name is logged under ClientMillionPayroll with suffix
					// "Ext_MillionPayroll", whatever product was created.
					string sNew = lngRet.ToString() + "|" + name + " " + "Ext_MillionPayroll";
					AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.lib.clsLocale.ClientMillionPayroll, sNew, AppLib.lib.clsLocale.Insert,
						"", "", name);
					return lngRet;
				}
			}
			catch
			{

			}
			// Reached when the template call returns 0 or any step throws.
			return 0;
		}
		/// <summary>
		/// Flattens the ucPayroll grid's rows into "fieldid,fieldname" pairs joined by "|". For
		/// example, rows (3, Hours) and (7, Rate) give "3,Hours|7,Rate". Returns an empty string if
		/// the grid's source is not a DataTable, has no rows or a step throws.
		/// </summary>
		private string GetApplicFields()
		{
			string lngRet=string.Empty;
			try
			{
				using (DataTable dtbl=ucPayroll.gridControl1.ItemsSource as DataTable)
				{
					if (dtbl!=null)
					{
						foreach (DataRow row in dtbl.Rows)
							lngRet=lngRet + row["fieldid"].ToString() + "," + row["fieldname"].ToString()  + "|";
					}
				}
				// Each pair is written with a trailing "|", so the last one is dropped. The guard
				// keeps Remove from getting index -1 on an empty result.
				if (!string.IsNullOrEmpty(lngRet))lngRet=lngRet.Remove(lngRet.Length-1);
			}
			catch
			{

			}
			return lngRet;			 	
		}
		/// <summary>
		/// Disables the window's minimize button and sets its opacity to 0, which hides it but
		/// keeps its layout space. Any failure leaves the button as it was.
		/// </summary>
		private void DXWindow_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Button btn=(System.Windows.Controls.Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_Minimize.ToString());			
				btn.IsEnabled=false;
				btn.Opacity=0;
			}
			catch
			{

			}
		}
		/// <summary>
		/// Runs on each change of the selected tree item. It updates the previous and current item
		/// fields and the selected template ID, then resolves pending edits and shows the matching
		/// panel.
		/// </summary>
		private void tvMenu_SelectedTemplateItemChanged(object sender, RoutedEventArgs e)
		{
			// Nothing happens while a server configuration change is reported.
			if (MainWindow.IsServerConfigurationChange()) return;
			// During a rename, a selection change only refreshes details with false and skips the
			// rest, keeping the current selection fields as they are.
			if (isRenaming)
			{
				RefreshDetails(false);
				return;
			}
			this.Cursor = System.Windows.Input.Cursors.Wait;
			try
			{
				// The previous item is stored before it is overwritten so the check below can tell
				// a real change from a reselection of the same item.
				mySelectedOldItem = mySelectedItem;
				mySelectedItem = e.OriginalSource as TreeViewItem;
				// Tag is an object array: index 0 holds the template ID and index 3 the kind code.
				// A null item or a Tag of another type throws, which the catch logs.
				iSelectedTemplateID = AppLib.lib.clsCommon.ToInt (((object[]) mySelectedItem.Tag)[0]); ;
				if (mySelectedOldItem != mySelectedItem)
				{
					// The prompt appears only when the global edit state is set and the selection
					// moved to a different item.
					if (AppLib.IngressLib.SystemSettings.IsEditState)
					{
						if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Fields have been altered, Do you want to discard changes?"),
							AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
							== System.Windows.MessageBoxResult.Yes)
						{
							// Answering Yes calls Save; only the No branch below toggles edit
							// mode.
							Save();
							
						}
						else
						{
							// Each case flips isEditMode and the global IsEditState together, and
							// switches both the window controls and that kind's panel. Any new
							// case must keep these four values in step.
							switch (((object[])mySelectedItem.Tag)[3].ToString())
							{
								case "ESQLPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollSQL.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollSQL.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EMLPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollMillion.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollMillion.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayroll.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayroll.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "ERTPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollReckon.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollReckon.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EMPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollMyob.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollMyob.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EPAID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollGarlero.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollGarlero.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									// For this kind, the scheduler button is also disabled, in
									// both toggle directions.
									btnAddtoScheduler.IsEnabled = false;
									break;
								case "EPAPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollPastel.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollPastel.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EVIPPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollVip.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollVip.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "ETPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollUnipay.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollUnipay.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EUPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollUSA.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollUSA.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "DTVPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollWc7.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollWc7.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									break;
								case "EDPID":
									if (isEditMode)
									{
										this.EnabledController(false);
										ucPayrollDatev.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucPayrollDatev.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}
									// As with EPAID, the scheduler button is disabled whichever
									// way edit mode was toggled.
									btnAddtoScheduler.IsEnabled = false;
									break;
								// Any kind code not listed above, including the ordinary detail
								// templates, toggles ucTemplateDetails.
								default:
									if (isEditMode)
									{
										this.EnabledController(false);
										ucTemplateDetails.EnabledController(false);
										isEditMode = false;
										AppLib.IngressLib.SystemSettings.IsEditState = false;
									}
									else
									{
										this.EnabledController(true);
										ucTemplateDetails.EnabledController(true);
										isEditMode = true;
										AppLib.IngressLib.SystemSettings.IsEditState = true;
									}

									break;
							}
						}
					}
				}
				if (mySelectedItem != null)
				{
					// A template ID of "0" marks a summary node and opens the summary panel; any
					// other ID opens the detail panel.
					if (((object[])mySelectedItem.Tag)[0].ToString() != "0")
						CallTemplateDetailPanel();
					else
						CallTemplateSummaryPanel();

					ShowTreeNodeBarItem();
				}
			}
			catch (Exception x)
			{
				// Errors are logged with module, assembly and method name instead of being
				// rethrown, so control still reaches the cursor reset below.
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,System.Reflection.Assembly.GetExecutingAssembly().ToString(),System.Reflection.MethodInfo.GetCurrentMethod().Name,
					x.ToString());
			}
			// Restored after the try and catch, so the wait cursor does not stay set after an
			// exception.
			this.Cursor = System.Windows.Input.Cursors.Arrow;
		}

		/// <summary>
		/// F2 calls RefreshDetails(true), Return calls RefreshDetails(false), and Escape resets the
		/// tree. Other keys do nothing, and nothing runs during a server configuration change.
		/// </summary>
		private void tvMenuX_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange()) return;
			if (e.Key==System.Windows.Input.Key.F2)
				RefreshDetails(true);
			if (e.Key==System.Windows.Input.Key.Return)
				RefreshDetails(false);
			if (e.Key==System.Windows.Input.Key.Escape)
				ResetTreeView();
		}
	}
}
