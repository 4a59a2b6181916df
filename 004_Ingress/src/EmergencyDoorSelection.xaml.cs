/*
 * A WPF user control that keeps an emergency-door filter for reports, either all emergency doors
 * or a chosen set kept in a DataTable. Its button opens the shared wDoor dialog with mode argument
 * 1 instead of the 0 used for ordinary doors. It stores the dialog's result and refreshes the text
 * box and tooltip. Callers reset the control with init and read the chosen IDs with GetEmgDoor.
 * They can also set bAllEmgDoor and dtEmgDoor directly and then call DisplayEmgDoor to redraw the
 * box. GetEmgDoor looks at the table only when the flag is false.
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
    /// Interaction logic for EmergencyDoorSelection.xaml
    /// </summary>
    public partial class EmergencyDoorSelection : UserControl
    {
        /// <summary>
        /// Holds the language code used when the header was last localized, so init relocalizes
        /// only after the language setting changes.
        /// </summary>
        private string sLang = string.Empty;

        /// <summary>
        /// True means no restriction; GetEmgDoor then returns "" and the box shows the localized
        /// "all" text.
        /// </summary>
        private bool bAllEmgDoorObj;
        public bool bAllEmgDoor { 
            get { return bAllEmgDoorObj; }
            set { bAllEmgDoorObj = value; }
        }

        /// <summary>
        /// The setter makes its own table: null gives an empty table with DoorID, DoorName and
        /// Index columns, and any other value is copied. The control therefore never shares the
        /// dialog's or caller's table.
        /// </summary>
        private DataTable dtEmgDoorRObj = new DataTable();
        public DataTable dtEmgDoor
        {
            get { return dtEmgDoorRObj; }
            set
            {
                if (value == null)
                {
                    DataTable dtClone = new DataTable();
                    dtClone.Columns.Clear();
                    dtClone.Columns.Add("DoorID");
                    dtClone.Columns.Add("DoorName");
                    dtClone.Columns.Add("Index");
                    dtEmgDoorRObj = dtClone;
                }
                else
                {
                    dtEmgDoorRObj = value.Copy();
                }
            }
        }

        /// <summary>
        /// Puts the control into the "all emergency doors" state with an empty default table;
        /// exceptions are written to the error log and not rethrown.
        /// </summary>
        public EmergencyDoorSelection()
        {
            try
            {
                this.InitializeComponent();

                PopulateMultilingual();

                sLang = SystemSettings.LanguageCode;

                bAllEmgDoor = true;
                dtEmgDoor.Columns.Clear();
                // Going through the setter with null installs a fresh table with the three default
                // columns.
                dtEmgDoor = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "EmergencyDoorSelection", "EmergencyDoorSelection", ex.ToString());
            }
        }

        protected void PopulateMultilingual()
        {
            gbEmgDoor.Header = clsFuncs.PopulateMultilangual("EMERGENCY_DOOR");
        }

        private void btnEmgDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string LoadedText = string.Empty;

                string sDisplayText = string.Empty;
                string sTooltip = string.Empty;
                List<string> lstDoor = new List<string>();
                // Passes the current table, trimmed box text and all flag so the dialog can show
                // the existing choice; the last argument, 1, is what sets this dialog apart from
                // the plain door selector.
                wDoor wd = new wDoor(dtEmgDoor, txtEmgDoor.Text.Trim(), bAllEmgDoor, true, 1);
                var dResult = wd.ShowDialog();
                // A false or null dialog result keeps the earlier selection and text.
                if (dResult.HasValue && (bool)dResult.Value == true)
                {
                    bAllEmgDoor = wd.AllSelected;
                    dtEmgDoor = wd.DoorInfo;
                    LoadedText = wd.DoorName;

                    if (bAllEmgDoor)
                    {
                        sDisplayText = LoadedText;
                        sTooltip = null;
                    }
                    else
                    {
                        // DoorName comes back as comma-joined names; "Exit 1,Exit 2" splits into
                        // two items, formatted as short text for the box and as a list for the
                        // tooltip.
                        lstDoor = LoadedText.Split(',').ToList();

                        if (lstDoor.Count > 0)
                        {
                            sDisplayText  = Function.Report_tbDisplayFormat_Text(lstDoor);
                            sTooltip      = Function.Report_tbDisplayFormat_List(lstDoor);
                        }
                        else
                        {
                            bAllEmgDoor = true;
                            if (dtEmgDoor != null)
                            {
                                dtEmgDoor.Clear();
                            }
                            sDisplayText    = clsFuncs.PopulateMultilangual("ALL_WITH_DOT");
                            sTooltip        = null;
                        }
                    }

                    DisplayText(sDisplayText);
                    DisplayToolTip(sTooltip);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnEmgDoor_Click", "EmergencyDoorSelection", ex.ToString());
            }
        }

        /// <summary>
        /// Returns the control to "all emergency doors" with the localized "all" text and no
        /// tooltip, localizing the header again only if the language setting has changed since it
        /// was last applied.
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
                        
                bAllEmgDoor = true;
                dtEmgDoor.Columns.Clear();
                dtEmgDoor = null;
                txtEmgDoor.Text = clsFuncs.PopulateMultilangual("ALL_WITH_DOT");
                txtEmgDoor.ToolTip = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "init", "EmergencyDoorSelection", ex.ToString());
            }
        }

        /// <summary>
        /// Joins the first column of every row, DoorID in the default layout, with commas. For
        /// example, IDs 12 and 15 build "12,15,", and RemoveLastChar with 1 gives "12,15". Any
        /// error is logged and yields "", which callers cannot tell apart from "all".
        /// </summary>
        public string GetEmgDoor()
        {
            try
            {
                if (bAllEmgDoor)
                    return "";


                string sTemp = string.Empty;
                foreach (DataRow dr in dtEmgDoor.Rows)
                {
                    sTemp += dr[0].ToString() + ",";
                }

                return clsCommon.RemoveLastChar(sTemp, 1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GetEmgDoor", "EmergencyDoorSelection", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Rebuilds the box from the flag and the table's DoorName values without opening the
        /// dialog; a DoorName column that is not typed as string makes Field&lt;string&gt; throw,
        /// which is logged and leaves the box unchanged.
        /// </summary>
        public void DisplayEmgDoor()
        {
            try
            {
                if (bAllEmgDoor)
                {
                    DisplayText(clsFuncs.PopulateMultilangual("ALL_WITH_DOT"));
                    DisplayToolTip(null);
                }
                else
                {
                    string sDisplayText = string.Empty;
                    string sTooltip = string.Empty;
                    List<string> lstDoor = new List<string>();
                    lstDoor = dtEmgDoor.AsEnumerable().Select(r => r.Field<string>("DoorName")).ToList();

                    sDisplayText    = Function.Report_tbDisplayFormat_Text(lstDoor);
                    sTooltip        = Function.Report_tbDisplayFormat_List(lstDoor);

                    DisplayText(sDisplayText);
                    DisplayToolTip(sTooltip);                    
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DisplayEmgDoor", "EmergencyDoorSelection", ex.ToString());
            }
        }

        public void DisplayText(string sText)
        {
            txtEmgDoor.Text = sText;
        }

        public void DisplayToolTip(string sTooltip)
        {
            txtEmgDoor.ToolTip = sTooltip;
        }







    }
}
