/*
 * Fills the settings panel's combo boxes with their fixed choices. LoadMultiLangualDropdown adds
 * text items straight into each combo's Items, most of them passed through
 * clsFuncs.PopulateMultilangual. LoadDropdownColor, LoadDropdownInterval and
 * LoadDropdownDefaultPayroll build lists of objects and bind them through ItemsSource. The payroll
 * list is read from a DataTable returned by Function.GetAllExportPayrollType. All items go in a
 * fixed order, so a combo's SelectedIndex points at a position in these lists, and inserting or
 * reordering items changes what a stored index selects.
 */
using static Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi;
using Ingress.Helpers;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.reports;

namespace Ingress.systemsetting
{
  public partial class pnlSettingsVer2 : UserControl
  {
    /// <summary>
    /// Clears every combo it fills before adding, so calling it more than once rebuilds the items
    /// instead of appending duplicates.
    /// </summary>
    protected void LoadMultiLangualDropdown()
    {
      cboFirstDayWork.Items.Clear();
      cboDay_Working.Items.Clear();
      cboDay_Restday.Items.Clear();
      cboPayrollCycle.Items.Clear();
      cboCalendarType.Items.Clear();
      cboDisplay.Items.Clear();
      cboUserIDFormat.Items.Clear();
      cboFilterUser.Items.Clear();
      cboCsvFormat.Items.Clear();
      cboPasswordExpiryDay.Items.Clear();
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((595928))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((595946))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((595962))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((595982))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596004))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596026))));
      cboFirstDayWork.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596042))));
      // Each working-day item joins two translated parts with an untranslated separator between
      // them.
      cboDay_Working.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596064))) + z4YfmDYFPOC((596076)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596086)))));
      cboDay_Working.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596098))) + z4YfmDYFPOC((596110)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596120)))));
      cboDay_Working.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596132))) + z4YfmDYFPOC((596144)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596154)))));
      cboDay_Working.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596168))) + z4YfmDYFPOC((596180)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596190)))));
      // The first and third rest-day items are joined pairs like the working-day ones, while the
      // second and fourth are single translated strings.
      cboDay_Restday.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596204))) + z4YfmDYFPOC((596216)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596226)))));
      cboDay_Restday.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596238))));
      cboDay_Restday.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596250))) + z4YfmDYFPOC((596262)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596272)))));
      cboDay_Restday.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596284))));
      cboPayrollCycle.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596296))));
      cboPayrollCycle.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596312))));
      cboPayrollCycle.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596332))));
      cboPayrollCycle.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596358))));
      cboCalendarType.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596376))));
      cboCalendarType.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596414))));
      cboCalendarType.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596448))));
      cboUserIDFormat.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596478))));
      cboUserIDFormat.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596496))));
      cboFilterUser.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596524))));
      cboFilterUser.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596548))));
      cboFilterUser.Items.Add((object) clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596582))));
      // The CSV format items add an untranslated suffix after the translated label.
      cboCsvFormat.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596608))) + z4YfmDYFPOC((596624))));
      cboCsvFormat.Items.Add((object) (clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596640))) + z4YfmDYFPOC((596664))));
      // The first password-expiry choice is an empty string, followed by three untranslated
      // values; this list is bound through ItemsSource rather than added to Items.
      List<string> passwordExpiryDayList = new List<string>()
      {
        "",
        z4YfmDYFPOC((596680)),
        z4YfmDYFPOC((596688)),
        z4YfmDYFPOC((596696))
      };
      cboPasswordExpiryDay.ItemsSource = (object) passwordExpiryDayList;
      // The display choices come from this class's watermark fields, not from
      // PopulateMultilangual, and their order sets which index means single, tile or move.
      cboDisplay.Items.Add((object) this.strWatermarkSingleInstance);
      cboDisplay.Items.Add((object) this.strWatermarkTileInstance);
      cboDisplay.Items.Add((object) this.strWatermarkMoveInstance);
    }

    /// <summary>
    /// Builds nine colour items, each from a label and a colour that UiBuilder.GetColorByCode
    /// resolves from a code, and binds the list as the false-log colour source.
    /// </summary>
    protected void LoadDropdownColor()
    {
      cboColor_FalseLog.Items.Clear();
      List<ComboBoxEditItem> comboBoxEditItemList = new List<ComboBoxEditItem>();
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596704)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596722))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596728)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596750))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596756)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596772))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596778)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596790))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596796)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596818))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596824)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596848))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596854)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596880))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596886)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596912))), true));
      comboBoxEditItemList.Add(UiBuilder.CreateColorComboItem(z4YfmDYFPOC((596918)), UiBuilder.GetColorByCode(z4YfmDYFPOC((596942))), true));
      this.cboColor_FalseLog.ItemsSource = (object) comboBoxEditItemList;
    }

    /// <summary>
    /// Builds two separate lists with the same Minute values: 0, 15, 30, 60, 120, 240, 720 and
    /// 14400. The largest, 14400 minutes, is 240 hours, which is 10 days. Each label after the
    /// first is a prefix plus a translated unit, lowercased.
    /// </summary>
    protected void LoadDropdownInterval()
    {
      List<SelectionTimeClass> objList1 = new List<SelectionTimeClass>();
      // The Minute 0 entry has a plain label with no translated unit.
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((596948)),
        Minute = 0
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((596954)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596964))).ToLower(),
        Minute = 15
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((596982)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((596992))).ToLower(),
        Minute = 30
      });
      // Unlike the other entries, this 60-minute label keeps the translated unit's own casing
      // because ToLower is not applied.
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597010)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597018))),
        Minute = 60
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597030)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597038))).ToLower(),
        Minute = 120
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597052)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597060))).ToLower(),
        Minute = 240
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597074)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597084))).ToLower(),
        Minute = 720
      });
      objList1.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597098)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597106))).ToLower(),
        Minute = 14400
      });
      // ValueMember and DisplayMember are set after ItemsSource, and both must name properties of
      // SelectionTimeClass. SelectedIndex 0 starts the combo on the Minute 0 entry.
      this.cboAutoDownloadLog.ItemsSource = (object) objList1;
      this.cboAutoDownloadLog.ValueMember = z4YfmDYFPOC((597116));
      this.cboAutoDownloadLog.DisplayMember = z4YfmDYFPOC((597132));
      this.cboAutoDownloadLog.SelectedIndex = 0;
      // The second list is built with new objects instead of reusing objList1, so the two combos
      // do not share item instances.
      List<SelectionTimeClass> objList2 = new List<SelectionTimeClass>();
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597154)),
        Minute = 0
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597160)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597170))).ToLower(),
        Minute = 15
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597188)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597198))).ToLower(),
        Minute = 30
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597216)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597224))).ToLower(),
        Minute = 60
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597238)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597246))).ToLower(),
        Minute = 120
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597258)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597266))).ToLower(),
        Minute = 240
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597280)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597290))).ToLower(),
        Minute = 720
      });
      objList2.Add(new SelectionTimeClass()
      {
        Selection = z4YfmDYFPOC((597304)) + clsFuncs.PopulateMultilangual(z4YfmDYFPOC((597312))).ToLower(),
        Minute = 14400
      });
      this.cboAutoGenerateAuditData.ItemsSource = (object) objList2;
      this.cboAutoGenerateAuditData.ValueMember = z4YfmDYFPOC((597322));
      this.cboAutoGenerateAuditData.DisplayMember = z4YfmDYFPOC((597338));
      this.cboAutoGenerateAuditData.SelectedIndex = 0;
    }

    /// <summary>
    /// Unlike the other loaders this method is public. Any exception is caught and logged rather
    /// than passed to the caller.
    /// </summary>
    public void LoadDropdownDefaultPayroll()
    {
      List<ModuleName> selectPayrollList = new List<ModuleName>();
      try
      {
        // The leading entry has an empty sModuleName and is always placed before any database
        // rows.
        selectPayrollList.Add(new ModuleName()
        {
          iModuleName = z4YfmDYFPOC((597360)),
          sModuleName = ""
        });
        // The using block disposes the table once its rows have been copied into ModuleName
        // objects.
        using (DataTable exportPayrollType = Function.GetAllExportPayrollType())
        {
          // When the table is null or has no rows, the list keeps only the leading entry.
          if (exportPayrollType != null && exportPayrollType.Rows.Count > 0)
          {
            foreach (DataRow row in exportPayrollType.Rows)
            {
              // Each row gives one entry. ToString turns a DBNull column value into an empty
              // string.
              selectPayrollList.Add(new ModuleName()
              {
                iModuleName = row[z4YfmDYFPOC((597366))].ToString(),
                sModuleName = row[z4YfmDYFPOC((597374))].ToString()
              });
            }
          }
        }
        // The combo is bound only if every earlier step succeeded. After an exception it keeps
        // whatever source it had before.
        this.cboDefaultPayroll.ItemsSource = (object) selectPayrollList;
        this.cboDefaultPayroll.DisplayMember = z4YfmDYFPOC((597400));
        this.cboDefaultPayroll.ValueMember = z4YfmDYFPOC((597426));
      }
      catch (Exception ex)
      {
        // Only the exception message is logged, under SystemSettings.ModuleName, and the exception
        // is not rethrown.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, z4YfmDYFPOC((597452)), z4YfmDYFPOC((597544)), ex.Message);
      }
    }
  }
}
