/*
 * A WPF user control that holds a door filter for reports, either "all doors" or a chosen set kept
 * in a DataTable. The button handler opens the wDoor dialog with the current selection, then
 * stores what it returns and refreshes the text box and tooltip. Callers reset the control with
 * init, read the chosen IDs with GetDoor, and can call DisplayDoor to redraw the text after
 * setting bAllDoor and dtDoor from outside. The flag and the table must agree: GetDoor ignores the
 * table whenever bAllDoor is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Ingress.reports.popup;
using System.Data;

using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for DoorSelection.xaml
    /// </summary>
    public partial class DoorSelection : UserControl
    {
        /// <summary>
        /// Language code in force when the group box header was last localized; init compares
        /// against it so the header is rebuilt only after a language change.
        /// </summary>
        private string sLang = string.Empty;

        /// <summary>
        /// When true, the filter means every door, and GetDoor returns an empty string no matter
        /// what the table holds.
        /// </summary>
        private bool bAllDoorObj;
        public bool bAllDoor 
        {
            get { return bAllDoorObj; }
            set { bAllDoorObj = value; }
        }

        /// <summary>
        /// The setter never stores the caller's table: null becomes a fresh table with DoorID,
        /// DoorName and Index columns, and anything else is copied. Later edits to the dialog's or
        /// caller's table therefore do not reach this control.
        /// </summary>
        private DataTable dtDoorRObj = new DataTable();
        public DataTable dtDoor
        {
            get { return dtDoorRObj; }
            set
            {
                if (value == null)
                {
                    DataTable dtClone = new DataTable();
                    dtClone.Columns.Clear();
                    dtClone.Columns.Add("DoorID");
                    dtClone.Columns.Add("DoorName");
                    dtClone.Columns.Add("Index");
                    dtDoorRObj = dtClone;
                } else
                {
                    dtDoorRObj = value.Copy();
                }
            }
        }





        /// <summary>
        /// Starts in the "all doors" state with an empty three-column table; any exception is
        /// logged and swallowed, so the control may be left half set up.
        /// </summary>
        public DoorSelection()
        {
            try
            {
                this.InitializeComponent();

                PopulateMultilingual();

                sLang = SystemSettings.LanguageCode;
                
                bAllDoor = true;
                dtDoor.Columns.Clear();
                // Assigning null goes through the setter, which puts in a new empty table with the
                // default columns.
                dtDoor = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DoorSelection", "DoorSelection", ex.ToString());
            }
        }

        protected void PopulateMultilingual()
        {
            gbDoor.Header = clsFuncs.PopulateMultilangual("DOOR");
        }

        private void btnDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string LoadedText = string.Empty;

                string sDisplayText = string.Empty;
                string sTooltip = string.Empty;
                List<string> lstDoor = new List<string>();
                // The dialog gets the current table, the trimmed text shown in the box and the all
                // flag, so it can reopen with the previous selection.
                wDoor wd = new wDoor(dtDoor, txtDoor.Text.Trim(), bAllDoor, true, 0);
                var dResult = wd.ShowDialog();
                // Cancel or close leaves the flag, the table and the text unchanged.
                if (dResult.HasValue && (bool)dResult.Value == true)
                {
                    bAllDoor = wd.AllSelected;
                    dtDoor = wd.DoorInfo;
                    LoadedText = wd.DoorName;

                    if (bAllDoor)
                    {
                        sDisplayText = LoadedText;
                        sTooltip = null;
                    } else
                    {
                        // The dialog's door names come back as one comma-separated string; for
                        // example "Gate A,Gate B" gives two entries, which are then formatted for
                        // the box and the tooltip.
                        lstDoor = LoadedText.Split(',').ToList();

                        if (lstDoor.Count > 0)
                        {
                            sDisplayText  = Function.Report_tbDisplayFormat_Text(lstDoor);
                            sTooltip      = Function.Report_tbDisplayFormat_List(lstDoor);
                        } else
                        {
                            bAllDoor = true;
                            if (dtDoor != null)
                            {
                                dtDoor.Clear();
                            }                            
                            sDisplayText = clsFuncs.PopulateMultilangual("ALL_WITH_DOT");
                            sTooltip = null;
                        }                        
                    }


                    DisplayText(sDisplayText);
                    DisplayToolTip(sTooltip);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnDoor_Click", "DoorSelection", ex.ToString());
            }
        }

        /// <summary>
        /// Resets the filter to all doors and shows the localized "all" text with no tooltip; the
        /// header is localized again only if the language changed since the last time.
        /// </summary>
        public void init()
        {
            try
            {
                if (sLang != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    sLang = SystemSettings.LanguageCode;
                }

                bAllDoor = true;
                dtDoor.Columns.Clear();
                dtDoor = null;
                txtDoor.Text = clsFuncs.PopulateMultilangual("ALL_WITH_DOT");
                txtDoor.ToolTip = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "init", "DoorSelection", ex.ToString());
            }
        }

        /// <summary>
        /// Builds the filter value from the first column of each row, which is DoorID in the
        /// default layout. For example, rows 3 and 7 give "3,7," and RemoveLastChar takes off the
        /// final comma to give "3,7". On error it logs and returns "", the same value as "all".
        /// </summary>
        public string GetDoor()
        {
            try
            {
                if (bAllDoor)
                    return "";


                string sTemp = string.Empty;
                foreach (DataRow dr in dtDoor.Rows)
                {
                    sTemp += dr[0].ToString() + ",";
                }

                return clsCommon.RemoveLastChar(sTemp, 1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GetDoor", "DoorSelection", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Redraws the box from state alone, without the dialog: the "all" text when the flag is
        /// set, otherwise the DoorName column of each row. Field&lt;string&gt; fails if DoorName is
        /// not a string column; the error is logged and the box keeps its old text.
        /// </summary>
        public void DisplayDoor()
        {
            try
            {
                if (bAllDoor)
                {
                    DisplayText(clsFuncs.PopulateMultilangual("ALL_WITH_DOT"));
                    DisplayToolTip(null);
                }
                else
                {
                    string sDisplayText = string.Empty;
                    string sTooltip = string.Empty;
                    List<string> lstDoor = new List<string>();
                    lstDoor = dtDoor.AsEnumerable().Select(r => r.Field<string>("DoorName")).ToList();

                    sDisplayText    = Function.Report_tbDisplayFormat_Text(lstDoor);
                    sTooltip        = Function.Report_tbDisplayFormat_List(lstDoor);

                    DisplayText(sDisplayText);
                    DisplayToolTip(sTooltip); 
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DisplayDoor", "DoorSelection", ex.ToString());
            }
        }

        public void DisplayText(string sText)
        {
            txtDoor.Text = sText;
        }
        public void DisplayToolTip(string sTooltip)
        {
            txtDoor.ToolTip = sTooltip;
        }
    }
}
