using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Utils;

namespace Ingress.Attendance
{
	public partial class pnlUserRoster : UserControl, IComponentConnector
	{
		private delegate void FpZyL1lwvr8OcaMdyQi(DependencyProperty dp, object value);

		private sealed class vb
		{
			public pnlUserRoster fkz;

			public DateTime dTimeStart;

			public DateTime dTimeEnd;

			public DataTable dtRoster;

			public bool isLeapYear;

			public string sUserID;

			public DateTime dTimeIssue;

			public DateTime dTimeExpiry;

			public int iStartYear;

			public int iStartMonth;

			public int iStartDay;

			public int iEndYear;

			public int iEndMonth;

			public int iEndDay;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public vb()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void fla(object s, DoWorkEventArgs args)
			{
				using (DataTable dataTable = clsSQL.Roster_GetRosterCalendarDisplay(fkz.iShownDutyGroup.ToString(), dTimeStart, dTimeEnd))
				{
					for (int i = 1; i <= 31; i++)
					{
						DataColumn column = new DataColumn
						{
							ColumnName = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039438) + i.ToString(),
							DataType = typeof(string),
							DefaultValue = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039454)
						};
						dataTable.Columns.Add(column);
						column = new DataColumn
						{
							ColumnName = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039474) + i.ToString(),
							DataType = typeof(int),
							DefaultValue = i
						};
						dataTable.Columns.Add(column);
						dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039484) + i.ToString());
					}
					switch (CultureHelper.CalendarType)
					{
					case CalendarType.Hijri:
						dtRoster = clsFuncs.ProcessHijriCalendar(dataTable, dTimeStart, dTimeEnd, isLeapYear, fkz.iShownYear);
						clsFuncs.Update_RosterPlanner(fkz.iShownDutyGroup, dTimeStart, dTimeEnd, dtRoster, ref fkz.dtRosterPlanner);
						fkz.dtRosterOriginal = dtRoster.Copy();
						break;
					case CalendarType.Persian:
						dtRoster = clsFuncs.ProcessPersianCalendar(dataTable, dTimeStart, dTimeEnd, isLeapYear);
						clsFuncs.Update_RosterPlanner(fkz.iShownDutyGroup, dTimeStart, dTimeEnd, dtRoster, ref fkz.dtRosterPlanner);
						fkz.dtRosterOriginal = dtRoster.Copy();
						break;
					default:
						dtRoster = dataTable;
						clsFuncs.Update_RosterPlanner(fkz.iShownDutyGroup, dTimeStart, dTimeEnd, dataTable, ref fkz.dtRosterPlanner);
						fkz.dtRosterOriginal = dtRoster.Copy();
						break;
					}
					fkz.WdMHi4fnFsx(dtRoster, dTimeStart, dTimeEnd);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void flb(object s, RunWorkerCompletedEventArgs args)
			{
				fkz.gridControl1.ItemsSource = dtRoster;
				fkz.dPlannerStart = dTimeStart;
				fkz.dPlannerEnd = dTimeEnd;
				fkz.bIsLeapYear = isLeapYear;
				fkz.cboUserID.EditValue = sUserID;
				fkz.w18H2DdvWJY = true;
				fkz.txtIssueDate.Text = clsFuncs.Process_DateTime(dTimeIssue, string.Empty, false, false);
				fkz.txtExpiryDate.Text = clsFuncs.Process_DateTime(dTimeExpiry, string.Empty, false, false);
				clsFuncs.DateTime_GetYearMonthDay(dTimeIssue, ref iStartYear, ref iStartMonth, ref iStartDay);
				clsFuncs.DateTime_GetYearMonthDay(dTimeExpiry, ref iEndYear, ref iEndMonth, ref iEndDay);
				fkz.rOnHipueWLU(iStartYear, iStartMonth, iStartDay, iEndYear, iEndMonth, iEndDay);
				fkz.CaQHiGutkus(iStartYear, iEndYear);
				fkz.gridControl1.ShowLoadingPanel = false;
			}
		}

		private sealed class vc
		{
			public int iPayClass;

			public pnlUserRoster flc;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public vc()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void fld()
			{
				flc.cboPayClass.EditValue = (flc.iCurrentPayClass = iPayClass);
			}
		}

		private sealed class vd
		{
			public int iPayClass;

			public pnlUserRoster fle;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public vd()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void flf()
			{
				fle.cboPayClass.EditValue = (fle.iCurrentPayClass = iPayClass);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetPayClass()
		{
			cboPayClass.EditValue = (iCurrentPayClass = 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearPayClass()
		{
			cboPayClass.EditValue = (iCurrentPayClass = 0);
		}

		private sealed class ve
		{
			public SemaphoreSlim concurrencySemaphore;

			public pnlUserRoster flg;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ve()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}
		}

		private sealed class vf
		{
			public int iMonth;

			public int iDay;

			public string sVal_LeaveType;

			public string sVal_DayType;

			public string sVal_Sche1;

			public string sVal_Sche2;

			public string sVal_Sche3;

			public string sVal_Wages;

			public string sVal_Remark;

			public string sCol_LeaveType;

			public string sCol_DayType;

			public string sCol_Sche1;

			public string sCol_Sche2;

			public string sCol_Sche3;

			public DataRow[] dRowsRoster;

			public DataRow[] dRowsPublic;

			public DataRow[] dRowsUserRoster;

			public DateTime dTimeNow;

			public ve flh;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public vf()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void fli()
			{
				flh.concurrencySemaphore.Wait();
				try
				{
					flh.flg.zTPHikqLJEU(iMonth + 1, iDay, sVal_LeaveType, sVal_DayType, sVal_Sche1, sVal_Sche2, sVal_Sche3, sVal_Wages, sVal_Remark, sCol_LeaveType, sCol_DayType, sCol_Sche1, sCol_Sche2, sCol_Sche3, dRowsRoster, dRowsPublic, dRowsUserRoster, dTimeNow);
				}
				finally
				{
					flh.concurrencySemaphore.Release();
				}
			}
		}

		[Serializable]
		private sealed class vg
		{
			public static readonly vg flj;

			public static SendOrPostCallback flk;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static vg()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
				flj = new vg();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public vg()
			{
				R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void fll(object arg)
			{
				DispatcherFrame dispatcherFrame = arg as DispatcherFrame;
				dispatcherFrame.Continue = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				rdfBasicInfo = (RowDefinition)target;
				break;
			case 2:
				grpUser = (GroupBox)target;
				break;
			case 3:
				rowShift = (RowDefinition)target;
				break;
			case 4:
				tblUserID = (TextBlock)target;
				break;
			case 5:
				tblName = (TextBlock)target;
				break;
			case 6:
				tblLName = (TextBlock)target;
				break;
			case 7:
				tblDutyGroup = (TextBlock)target;
				break;
			case 8:
				cboUserID = (ComboBoxEdit)target;
				cboUserID.SelectedIndexChanged += gjnHirNG6Ty;
				break;
			case 9:
				txtName = (TextEdit)target;
				break;
			case 10:
				txtLName = (TextEdit)target;
				break;
			case 11:
				txtDutyGroup = (TextEdit)target;
				break;
			case 12:
				tblPayClass = (TextBlock)target;
				break;
			case 13:
				tblIssueDate = (TextBlock)target;
				break;
			case 14:
				tblExpiryDate = (TextBlock)target;
				break;
			case 15:
				cboPayClass = (ComboBoxEdit)target;
				cboPayClass.SelectedIndexChanged += qGIHiACKt7Z;
				break;
			case 16:
				cboYear = (ComboBoxEdit)target;
				cboYear.SelectedIndexChanged += xMvHiSk6eYe;
				break;
			case 17:
				txtIssueDate = (TextEdit)target;
				break;
			case 18:
				txtExpiryDate = (TextEdit)target;
				break;
			case 19:
				rdbShift_1 = (RadioButton)target;
				rdbShift_1.Checked += YdXHivhb89e;
				break;
			case 20:
				rdbShift_2 = (RadioButton)target;
				rdbShift_2.Checked += wMZHizEZniY;
				break;
			case 21:
				rdbShift_3 = (RadioButton)target;
				rdbShift_3.Checked += LgLH20dF7Yj;
				break;
			case 22:
				gridControl1 = (GridControl)target;
				gridControl1.MouseMove += IpRHiqQQyUV;
				gridControl1.MouseDoubleClick += vCCHiMooPwY;
				gridControl1.PreviewMouseRightButtonDown += sDdHiuyJJ9E;
				break;
			case 23:
				grcMonth = (GridColumn)target;
				break;
			case 24:
				grc1_1 = (GridColumn)target;
				break;
			case 25:
				grc2_1 = (GridColumn)target;
				break;
			case 26:
				grc3_1 = (GridColumn)target;
				break;
			case 27:
				grc1_2 = (GridColumn)target;
				break;
			case 28:
				grc2_2 = (GridColumn)target;
				break;
			case 29:
				grc3_2 = (GridColumn)target;
				break;
			case 30:
				grc1_3 = (GridColumn)target;
				break;
			case 31:
				grc2_3 = (GridColumn)target;
				break;
			case 32:
				grc3_3 = (GridColumn)target;
				break;
			case 33:
				grc1_4 = (GridColumn)target;
				break;
			case 34:
				grc2_4 = (GridColumn)target;
				break;
			case 35:
				grc3_4 = (GridColumn)target;
				break;
			case 36:
				grc1_5 = (GridColumn)target;
				break;
			case 37:
				grc2_5 = (GridColumn)target;
				break;
			case 38:
				grc3_5 = (GridColumn)target;
				break;
			case 39:
				grc1_6 = (GridColumn)target;
				break;
			case 40:
				grc2_6 = (GridColumn)target;
				break;
			case 41:
				grc3_6 = (GridColumn)target;
				break;
			case 42:
				grc1_7 = (GridColumn)target;
				break;
			case 43:
				grc2_7 = (GridColumn)target;
				break;
			case 44:
				grc3_7 = (GridColumn)target;
				break;
			case 45:
				grc1_8 = (GridColumn)target;
				break;
			case 46:
				grc2_8 = (GridColumn)target;
				break;
			case 47:
				grc3_8 = (GridColumn)target;
				break;
			case 48:
				grc1_9 = (GridColumn)target;
				break;
			case 49:
				grc2_9 = (GridColumn)target;
				break;
			case 50:
				grc3_9 = (GridColumn)target;
				break;
			case 51:
				grc1_10 = (GridColumn)target;
				break;
			case 52:
				grc2_10 = (GridColumn)target;
				break;
			case 53:
				grc3_10 = (GridColumn)target;
				break;
			case 54:
				grc1_11 = (GridColumn)target;
				break;
			case 55:
				grc2_11 = (GridColumn)target;
				break;
			case 56:
				grc3_11 = (GridColumn)target;
				break;
			case 57:
				grc1_12 = (GridColumn)target;
				break;
			case 58:
				grc2_12 = (GridColumn)target;
				break;
			case 59:
				grc3_12 = (GridColumn)target;
				break;
			case 60:
				grc1_13 = (GridColumn)target;
				break;
			case 61:
				grc2_13 = (GridColumn)target;
				break;
			case 62:
				grc3_13 = (GridColumn)target;
				break;
			case 63:
				grc1_14 = (GridColumn)target;
				break;
			case 64:
				grc2_14 = (GridColumn)target;
				break;
			case 65:
				grc3_14 = (GridColumn)target;
				break;
			case 66:
				grc1_15 = (GridColumn)target;
				break;
			case 67:
				grc2_15 = (GridColumn)target;
				break;
			case 68:
				grc3_15 = (GridColumn)target;
				break;
			case 69:
				grc1_16 = (GridColumn)target;
				break;
			case 70:
				grc2_16 = (GridColumn)target;
				break;
			case 71:
				grc3_16 = (GridColumn)target;
				break;
			case 72:
				grc1_17 = (GridColumn)target;
				break;
			case 73:
				grc2_17 = (GridColumn)target;
				break;
			case 74:
				grc3_17 = (GridColumn)target;
				break;
			case 75:
				grc1_18 = (GridColumn)target;
				break;
			case 76:
				grc2_18 = (GridColumn)target;
				break;
			case 77:
				grc3_18 = (GridColumn)target;
				break;
			case 78:
				grc1_19 = (GridColumn)target;
				break;
			case 79:
				grc2_19 = (GridColumn)target;
				break;
			case 80:
				grc3_19 = (GridColumn)target;
				break;
			case 81:
				grc1_20 = (GridColumn)target;
				break;
			case 82:
				grc2_20 = (GridColumn)target;
				break;
			case 83:
				grc3_20 = (GridColumn)target;
				break;
			case 84:
				grc1_21 = (GridColumn)target;
				break;
			case 85:
				grc2_21 = (GridColumn)target;
				break;
			case 86:
				grc3_21 = (GridColumn)target;
				break;
			case 87:
				grc1_22 = (GridColumn)target;
				break;
			case 88:
				grc2_22 = (GridColumn)target;
				break;
			case 89:
				grc3_22 = (GridColumn)target;
				break;
			case 90:
				grc1_23 = (GridColumn)target;
				break;
			case 91:
				grc2_23 = (GridColumn)target;
				break;
			case 92:
				grc3_23 = (GridColumn)target;
				break;
			case 93:
				grc1_24 = (GridColumn)target;
				break;
			case 94:
				grc2_24 = (GridColumn)target;
				break;
			case 95:
				grc3_24 = (GridColumn)target;
				break;
			case 96:
				grc1_25 = (GridColumn)target;
				break;
			case 97:
				grc2_25 = (GridColumn)target;
				break;
			case 98:
				grc3_25 = (GridColumn)target;
				break;
			case 99:
				grc1_26 = (GridColumn)target;
				break;
			case 100:
				grc2_26 = (GridColumn)target;
				break;
			case 101:
				grc3_26 = (GridColumn)target;
				break;
			case 102:
				grc1_27 = (GridColumn)target;
				break;
			case 103:
				grc2_27 = (GridColumn)target;
				break;
			case 104:
				grc3_27 = (GridColumn)target;
				break;
			case 105:
				grc1_28 = (GridColumn)target;
				break;
			case 106:
				grc2_28 = (GridColumn)target;
				break;
			case 107:
				grc3_28 = (GridColumn)target;
				break;
			case 108:
				grc1_29 = (GridColumn)target;
				break;
			case 109:
				grc2_29 = (GridColumn)target;
				break;
			case 110:
				grc3_29 = (GridColumn)target;
				break;
			case 111:
				grc1_30 = (GridColumn)target;
				break;
			case 112:
				grc2_30 = (GridColumn)target;
				break;
			case 113:
				grc3_30 = (GridColumn)target;
				break;
			case 114:
				grc1_31 = (GridColumn)target;
				break;
			case 115:
				grc2_31 = (GridColumn)target;
				break;
			case 116:
				grc3_31 = (GridColumn)target;
				break;
			case 117:
				tableView1 = (TableView)target;
				tableView1.CellValueChanged += NLPHi5DVLSe;
				tableView1.ShowGridMenu += ERoHiIK6two;
				break;
			case 118:
				Workday = (BarButtonItem)target;
				Workday.ItemClick += rrQHilWUc7H;
				break;
			case 119:
				Offday = (BarButtonItem)target;
				Offday.ItemClick += a4UHiOfALFI;
				break;
			case 120:
				Restday = (BarButtonItem)target;
				Restday.ItemClick += uvtHiPNpXO3;
				break;
			case 121:
				Holiday = (BarButtonItem)target;
				Holiday.ItemClick += TkXHisPEZsn;
				break;
			case 122:
				Schedule = (BarButtonItem)target;
				Schedule.ItemClick += wLaHidVx3CX;
				break;
			case 123:
				this.LeaveType = (BarButtonItem)target;
				this.LeaveType.ItemClick += ue8HiyZoKtE;
				break;
			case 124:
				Wages = (BarButtonItem)target;
				Wages.ItemClick += VWdHigCU4Ii;
				break;
			case 125:
				this.Remark = (BarButtonItem)target;
				this.Remark.ItemClick += O80HiX5WbNI;
				break;
			case 126:
				btnAuto = (Button)target;
				btnAuto.Click += PxPHiLhINn8;
				break;
			case 127:
				btnDefault = (Button)target;
				btnDefault.Click += pOpHihiuG8f;
				break;
			case 128:
				btnBack = (Button)target;
				btnBack.Click += fjuHi3O1mMV;
				break;
			case 129:
				btnViewChanges = (Button)target;
				btnViewChanges.Click += KJGHiDHHl7C;
				break;
			case 130:
				barProgress = (ProgressBarEdit)target;
				break;
			case 131:
				btnEdit = (Button)target;
				btnEdit.Click += uBjHieCRh2T;
				break;
			case 132:
				btnCancel = (Button)target;
				btnCancel.Click += MUrHiWtGyXS;
				break;
			case 133:
				btnApply = (Button)target;
				btnApply.Click += WN5HiTw8OFP;
				break;
			default:
				MeuH2PXXOcK = true;
				break;
			}
		}
	}
}
