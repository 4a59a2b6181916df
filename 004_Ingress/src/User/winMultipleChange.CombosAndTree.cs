/*
 * Fills the editors of the multiple-change window with their choice lists and builds its
 * department tree. GenerateComboBox binds list editors to item lists through property names for
 * display and value, and GenerateComboBoxAutoComplete binds plain string lists and starts each
 * with no value. GenerateTreeView fills DepartmentTreeView from a DataTable together with the
 * dTableGlobal field, styles every level, then checks and expands nodes according to the Tag of
 * the static MainWindow.selectedNode. The tree must be populated before its first item is read as
 * the root.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using System.Drawing.Imaging;
using Ingress.lib;
using Ingress.Modules;
using Newtonsoft.Json;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using DevExpress.Xpf.Grid;
using IngressLib = AppLib.IngressLib;
namespace Ingress.User
{
    public partial class winMultipleChange : DXWindow
    {
        private void GenerateComboBox()
        {
            #region CheckBox1


            // The department list is kept in the lstDepartment field rather than a local, so it
            // stays reachable after this method returns.
            lstDepartment = AppLib.Data.Function.List_GetDepartment();
            cboDeptNoChild.ItemsSource = lstDepartment;
            cboDeptNoChild.DisplayMember = "DEPT_Name";
            cboDeptNoChild.ValueMember = "DEPT_NO";
            // The default is chosen by value, matching against DEPT_NO, not by position in the
            // list.
            cboDeptNoChild.EditValue = 0; // set default value
           



            #endregion

            #region VerifyType

            List<VerifyType> lstVerifyType = new List<VerifyType>();

            // When the software is Lite there is no "all" entry, so SelectedIndex 0 below falls on
            // the combined cards entry instead.
            if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.Lite)
                lstVerifyType.Add(new VerifyType { valueVerifyType = "-1", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_ALL) });

            // Each value is a predicate string over FVERIFY rather than a bare code. This entry
            // ORs 13 codes, one per later entry plus 15, which has no entry of its own.
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 15 or self::*[FVERIFY] = 0 or self::*[FVERIFY] = 1 or self::*[FVERIFY] = 8 or self::*[FVERIFY] = 123 or self::*[FVERIFY] = 124 or self::*[FVERIFY] = 125 or self::*[FVERIFY] = 2 or self::*[FVERIFY] = 127 or self::*[FVERIFY] = 128 or self::*[FVERIFY] = 129 or self::*[FVERIFY] = 113 or self::*[FVERIFY] = 12", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_ALL_CARDS) + " (" + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_BYPASS_CARDS) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_AND) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_HR_CARDS) });
            // Each entry from here on matches a single FVERIFY code, with a label built from
            // translated resource strings joined by spaces.
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 0", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 1", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 8", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FACE) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 123", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_AND) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 124", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_AND) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 125", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_OR) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_OR)  + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 2", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 127", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_AND) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 128", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_OR) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 129", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_PINCODE) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_OR) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 113", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_OR) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });
            lstVerifyType.Add(new VerifyType { valueVerifyType = "self::*[FVERIFY] = 12", displayVerifyType = clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_FINGERPRINT) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_AND) + " " + clsFuncs.PopulateMultilangual(ResourcesLib.Resources.STR_CARDS) });

            cboVerifyType.ItemsSource = lstVerifyType;
            cboVerifyType.DisplayMember = "displayVerifyType";
            cboVerifyType.ValueMember = "valueVerifyType";
            // Selecting by index means the default depends on the Lite check above: the "all"
            // entry on other editions, the combined cards entry on Lite.
            cboVerifyType.SelectedIndex = 0;
            #endregion


            #region MaritalStatus

            // Unlike the department and verification editors, these Combo-based editors get no
            // default selection here.
            List<Combo> lstMaritalStatus = clsFuncs.List_GetMaritalStatus();
            cboMaritalStatus.ItemsSource = lstMaritalStatus;
            cboMaritalStatus.DisplayMember = "DisplayName";
            cboMaritalStatus.ValueMember = "ValueMember";


            #endregion

            #region Education

            List<Combo> lstEducation = clsFuncs.List_GetEducation();
            cboEducation.ItemsSource = lstEducation;
            cboEducation.DisplayMember = "DisplayName";
            cboEducation.ValueMember = "ValueMember";


            #endregion

            #region Religion

            List<Combo> lstReligion = clsFuncs.List_GetReligion();
            cboReligion.ItemsSource = lstReligion;
            cboReligion.DisplayMember = "DisplayName";
            cboReligion.ValueMember = "ValueMember";


            #endregion


        }
        private void GenerateComboBoxAutoComplete()
        {
            #region Designation

            // The items are plain strings, so no DisplayMember or ValueMember is set; each string
            // is both shown and stored.
            List<string> lstDesignation = AppLib.Data.Function.GetAllSelection(HRLib.table.SelectionType.Designation);
            cboDesignation.ItemsSource = lstDesignation;
            // The value is cleared before SetFirstRowEmptyValue runs, so each editor starts blank
            // rather than keeping an earlier value.
            cboDesignation.EditValue = null;
            SetFirstRowEmptyValue(cboDesignation);

            #endregion

            #region Nationality

            List<string> lstNationality = AppLib.Data.Function.GetAllSelection(HRLib.table.SelectionType.Nationality);
            cboNationality.ItemsSource = lstNationality;
            cboNationality.EditValue = null;
            SetFirstRowEmptyValue(cboNationality);

            #endregion

            #region FieldOfStudy

            List<string> lstFieldofStudy = AppLib.Data.Function.GetAllSelection(HRLib.table.SelectionType.FoS);
            cboFieldofStudy.ItemsSource = lstFieldofStudy;
            cboFieldofStudy.EditValue = null;
            SetFirstRowEmptyValue(cboFieldofStudy);

            #endregion

            #region Race

            List<string> lstRace = AppLib.Data.Function.GetAllSelection(HRLib.table.SelectionType.Race);
            cboRace.ItemsSource = lstRace;
            cboRace.EditValue = null;
            SetFirstRowEmptyValue(cboRace);

            #endregion

        }

        /// <summary>
        /// Both the styling and the checking below depend on the first item of DepartmentTreeView
        /// being the root node.
        /// </summary>
        public void GenerateTreeView(DataTable dTableSQL)
        {
            try
            {
                // The tree is built from the passed query table together with the dTableGlobal
                // field.
                TreeViewHelper.PopulateTreeView(DepartmentTreeView, dTableSQL, dTableGlobal);
                
                // The tree's own container style covers the top level. The root gets
                // greenRootStyle for its direct children, and TreeViewSetStyle then gives every
                // node below it greenChildrenStyle.
                DepartmentTreeView.ItemContainerStyle = FindResource("greenStyle") as Style;
                // If population added no items, Items[0] throws here, and the catch block below
                // logs it.
                TreeViewItem node = DepartmentTreeView.Items[0] as TreeViewItem;
                node.ItemContainerStyle = FindResource("greenRootStyle") as Style;
                TreeViewSetStyle(node);




            

                // The selected node's Tag is an object array whose first element is a department
                // id. The string "-1" takes the branch that expands the whole tree and checks the
                // root.
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "-1")
                {
                    TreeViewHelper.ExpandAll(node); // expand all
                    TreeViewHelper.SetNodeChecked(node, true);
                 
                }
                else
                {
                    // Otherwise the id is converted with clsCommon.ToInt and the matching node is
                    // checked. The tree is expanded only if that left some node checked, so an id
                    // with no match leaves it collapsed.
                    TreeViewHelper.CheckNodeById(clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]), DepartmentTreeView);
                    if (TreeViewHelper.HasCheckedNode(node))
                        TreeViewHelper.ExpandAll(node);

                    
                }



            }
            catch (Exception ex)
            {


                // Any failure while building, styling or checking is logged with the module, class
                // and method name and is not rethrown, so the window stays open with whatever tree
                // was built.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.GetType().Name, "GenerateTreeView()", ex.ToString());
            }

        }

        /// <summary>
        /// Walks the tree depth first, recursing once per level. Because each node's
        /// ItemContainerStyle is set before its children are visited, every node below the start
        /// node ends up with greenChildrenStyle for its own children, including the start node's
        /// direct children.
        /// </summary>
        public void TreeViewSetStyle(TreeViewItem treeViewItem)
        {
            foreach (TreeViewItem item in treeViewItem.Items)
            {
                item.ItemContainerStyle = FindResource("greenChildrenStyle") as Style;
                TreeViewSetStyle(item);
            }

        }
    }
}
