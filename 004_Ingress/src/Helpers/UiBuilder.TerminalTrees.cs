/*
 * Builds the terminal selection trees for transfer screens from two queries: the transfer list
 * from clsSQL.Device_GetTransferList and the device groups from Function.GetAllDeviceGroup. Each
 * method adds a localized root node to the given TreeView. Under it goes one checkbox node per
 * group that has matching rows, and then the rows picked by a separate fixed filter go directly
 * under the root. FillTransferTreeWithCloud and the two split variants can add a second top-level
 * branch for cloud-server rows, gated either by the three gAdms settings on MainWindow or by a
 * flag raised while rows are scanned. Every root, group and cloud node created directly here
 * carries a four-slot object[] Tag, and SetNodeCount runs on groups and roots after their children
 * are added. Errors are logged and not rethrown, so the caller keeps whatever part of the tree was
 * added before the failure.
 */
using System;
using static TreeViewHelpers.ControlInvoker;
using System.Windows.Controls;
using System.Windows;
using System.Data;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
namespace Ingress.Helpers
{
  internal partial class UiBuilder
  {
    /// <summary>
    /// Fills treeView with a root, its group nodes and its ungrouped terminals, and applies
    /// groupItemStyle as the item container style of every group node. The root is attached to the
    /// tree before the query runs, so a failure while loading leaves the root, and anything already
    /// under it, in place.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void FillTransferTree(TreeView treeView, Style groupItemStyle)
    {
      try
      {
        TreeViewItem rootItem = CreateGroupNode(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187282)), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187298), true, false);
        // Slot one holds 0 on the root, where group nodes store a value from their group row, and
        // slot three is null here but an empty string on groups.
        rootItem.Tag = new object[]
                    {
                        0,
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187396)),null,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187412)
                    };
        treeView.Items.Add(rootItem);
        // The using block disposes the transfer list at its end, so every Select on it and the
        // final root count must stay inside the block.
        using (DataTable transferList = clsSQL.Device_GetTransferList())
        {
          // With an empty list the root gets no children and its count comes out as zero from
          // Rows.Count below.
          if ((transferList != null) && (transferList.Rows.Count > 0))
          {
            using (DataTable deviceGroups = Function.GetAllDeviceGroup())
            {
              // A TreeViewItem is built for every group, but only groups whose filter matches at
              // least one transfer row are attached to the root.
              foreach (DataRow groupRow in deviceGroups.Rows)
              {
                var groupItem = new TreeViewItem();
                groupItem.Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187426), groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187550)].ToString(), true, true);
                groupItem.Tag = new object[] { groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187586)], groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187594)], "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187630) };
                groupItem.ItemContainerStyle = groupItemStyle;
                // The filter expression is assembled by placing the group row's column value
                // between two fixed pieces and is evaluated by DataTable.Select. If the resulting
                // text is not a valid expression, Select throws and the catch below ends the whole
                // build.
                DataRow[] groupDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187644) + groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187678)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187686));
                if (groupDevices.Length > 0)
                {
                  // The group is attached before its children are added, and it is expanded only
                  // after the last device node is in place.
                  rootItem.Items.Add(groupItem);
                  for (int i = 0; i < groupDevices.Length; i++)
                  {
                    AddDeviceNode(groupItem, groupDevices[i]);
                  }
                  groupItem.IsExpanded = true;
                }
                // This also runs for groups that were never attached, with a count of 0. Those
                // items are not referenced afterwards.
                SetNodeCount(groupItem, groupItem.Items.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187692));
              }
            }

            // Rows matched by this second fixed filter go directly under the root, after all the
            // group nodes, so they are listed below the groups.
            DataRow[] otherDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187702));
            foreach (DataRow deviceRow in otherDevices)
            {
              AddDeviceNode(rootItem, deviceRow);
            }
          }
          // The root count is the total number of rows in the transfer list, not the number of
          // nodes added, so rows that match neither filter are still counted.
          SetNodeCount(rootItem, transferList.Rows.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187740));
        }
        rootItem.IsExpanded = true;
      }
      catch (Exception ex)
      {
        // The exception is logged with the module name and swallowed. When an earlier step throws,
        // the root is left collapsed because the expansion above is skipped.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187750), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187824), ex.ToString());
      }
    }

    /// <summary>
    /// Follows the same grouped build as FillTransferTree, with three differences: no container
    /// style is set on groups, the root count comes from a separate filter, and an extra top-level
    /// branch for cloud-server devices is added when all three gAdms settings on MainWindow are
    /// non-empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void FillTransferTreeWithCloud(TreeView treeView)
    {
      try
      {
        TreeViewItem rootItem = CreateGroupNode(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187876)), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187892), true, false);
        rootItem.Tag = new object[]
                    {
                        0,
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1187990)),null,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188006)
                    };
        treeView.Items.Add(rootItem);
        // Setting a zero count right after attaching the root gives the header a count even when
        // loading throws before the real count is set further down.
        SetNodeCount(rootItem, 0, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188020));
        using (DataTable transferList = clsSQL.Device_GetTransferList())
        {
          if ((transferList != null) && (transferList.Rows.Count > 0))
          {
            using (DataTable deviceGroups = Function.GetAllDeviceGroup())
            {
              foreach (DataRow groupRow in deviceGroups.Rows)
              {
                var groupItem = new TreeViewItem();
                groupItem.Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188030), groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188154)].ToString(), true, true);
                groupItem.Tag = new object[] { groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188190)], groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188198)], "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188234) };
                DataRow[] groupDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188248) + groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188282)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188290));
                if (groupDevices.Length > 0)
                {
                  rootItem.Items.Add(groupItem);
                  for (int i = 0; i < groupDevices.Length; i++)
                  {
                    AddDeviceNode(groupItem, groupDevices[i]);
                  }
                  groupItem.IsExpanded = true;
                }
                SetNodeCount(groupItem, groupItem.Items.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188296));
              }
            }

            DataRow[] otherDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188306));
            foreach (DataRow deviceRow in otherDevices)
            {
              AddDeviceNode(rootItem, deviceRow);
            }
          }

          // The root count comes from rows matched by another filter, not from Rows.Count. For
          // example, 8 transfer rows of which 5 match this filter give a count of 5, whatever was
          // added above.
          DataRow[] countedDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188344));
          SetNodeCount(rootItem, countedDevices.Length, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188394));

          // The cloud branch depends only on the three MainWindow settings, not on the rows. With
          // all three set it is added even when the filter below matches nothing, and its count is
          // then 0.
          if ((Ingress.MainWindow.gAdmsDomainUrl != string.Empty) && (Ingress.MainWindow.gAdmsUsername != string.Empty) && (Ingress.MainWindow.gAdmsPassword != string.Empty))
          {
            TreeViewItem admsItem = CreateGroupNode(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188404), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188418), true, false);
            admsItem.Tag = new object[]
                  {
                      0,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188516),null,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188530)
                  };
            // Adding to the TreeView itself makes the branch a sibling placed after the root
            // rather than a child of it.
            treeView.Items.Add(admsItem);

            DataRow[] admsDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188544));
            // The header count comes from the selected rows. Each of those rows is then added by
            // AddAdmsDeviceNode, not by the helper used for grouped terminals.
            SetNodeCount(admsItem, admsDevices.Length, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188596));

            foreach (DataRow admsRow in admsDevices)
            {
              AddAdmsDeviceNode(admsItem, admsRow);
            }

            admsItem.IsExpanded = true;
          }
        }
        // The root is expanded after the cloud branch is built, and the branch expands itself
        // inside its own block.
        rootItem.IsExpanded = true;
      }
      catch (Exception ex)
      {
        // Logged and swallowed. A root or cloud branch that was already attached stays in the
        // tree, possibly only partly filled.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188606), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188680), ex.ToString());
      }
    }

    /// <summary>
    /// Sorts each transfer row three ways while building the groups. Rows whose first tested column
    /// equals a fixed value are skipped entirely, and rows whose second tested column equals
    /// another value only raise hasAdmsDevices. All other rows become terminal nodes through
    /// AddTerminalNode. The cloud branch is then filled from its own Select, so the flag decides
    /// only whether the branch exists, not which rows fill it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void FillTransferTreeSplitCloud(TreeView treeView)
    {
      // Declared before the try so that both the grouped pass and the ungrouped pass can raise it.
      // Once true, it stays true for the rest of the call.
      bool hasAdmsDevices = false;
      try
      {
        TreeViewItem rootItem = CreateGroupNode(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188732)), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188748), true, false);
        rootItem.Tag = new object[]
                    {
                        0,
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188846)),null,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188862)
                    };
        treeView.Items.Add(rootItem);
        SetNodeCount(rootItem, 0, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188876));
        using (DataTable transferList = clsSQL.Device_GetTransferList())
        {
          if ((transferList != null) && (transferList.Rows.Count > 0))
          {
            using (DataTable deviceGroups = Function.GetAllDeviceGroup())
            {
              foreach (DataRow groupRow in deviceGroups.Rows)
              {
                // Unlike FillTransferTree, no ItemContainerStyle is set on these group nodes.
                var groupItem = new TreeViewItem()
                {
                  Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1188886), groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189010)].ToString(), true, true),
                  Tag = new object[]
                                {
                                    groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189046)],
                                    groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189054)],"",Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189090)
                                }
                };
                DataRow[] groupDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189104) + groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189138)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189146));
                if (groupDevices.Length > 0)
                {
                  // The group is attached as soon as the filter matches any row, before the skip
                  // and cloud checks run. A group whose rows are all skipped or cloud rows
                  // therefore still appears, with no children.
                  rootItem.Items.Add(groupItem);

                  for (int i = 0; i < groupDevices.Length; i++)
                  {

                    // The skip check comes first, so a row that matches both tests is dropped
                    // without raising hasAdmsDevices.
                    if (groupDevices[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189152)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189190))
                    {
                      continue;
                    }
                    if (groupDevices[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189198)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189236))
                    {
                      hasAdmsDevices = true;
                    }
                    else
                    {
                      AddTerminalNode(groupItem, groupDevices[i]);
                    }
                  }
                  groupItem.IsExpanded = true;
                }

                // The count is what was actually added, not groupDevices.Length. A group with 3
                // matching rows, one skipped and one cloud row, gets a count of 1.
                SetNodeCount(groupItem, groupItem.Items.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189244));
              }
            }

            DataRow[] otherDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189254));
            foreach (DataRow deviceRow in otherDevices)
            {
              // Ungrouped rows follow the same order of tests: skip first, then the cloud check,
              // then AddTerminalNode under the root.
              if (deviceRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189292)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189330))
              {
                continue;
              }

              if (deviceRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189338)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189376))
              {
                hasAdmsDevices = true;
              }
              else
              {
                AddTerminalNode(rootItem, deviceRow);
              }

            }

            if (hasAdmsDevices)
            {
              // The cloud branch is a plain TreeViewItem with a checkbox header rather than a
              // CreateGroupNode node. Its Tag carries gAdmsDomainUrl in the third slot, where the
              // root and the groups carry null or an empty string.
              TreeViewItem admsItem = new TreeViewItem()
              {
                Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189384), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189482), true, true),
                Tag = new object[] { Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189496), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189502), Ingress.MainWindow.gAdmsDomainUrl, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189516) }
              };
              treeView.Items.Add(admsItem);

              // Branch rows come from this filter, not from the rows that raised the flag, so the
              // branch can hold a different set of rows than the scan found.
              DataRow[] admsDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189532));


              foreach (DataRow admsRow in admsDevices)
              {

                // The first value is used only when both columns differ from their fixed values;
                // if either column equals its value, the second value is used. The result feeds
                // only the tooltip.
                string state = (admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189584)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189610)) && (admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189616)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189640)) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189658) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189646);
                // new[] infers object[] because the row indexer returns object, so this tag has
                // the same element type as the other tags. The header's last flag is false here,
                // while group and branch headers pass true.
                TreeViewItem deviceItem = new TreeViewItem()
                {
                  Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189670), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189768)].ToString(), true, false),
                  ToolTip = GetCloudTerminalTip(admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189792)].ToString(), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189814)].ToString(), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189828)].ToString(), state),
                  Tag = new[] { admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189848)], admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189868)], admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189892)], Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189914) }
                };
                admsItem.Items.Add(deviceItem);
              }
              admsItem.IsExpanded = true;
            }
          }

          // The root count covers every row in the list, including skipped and cloud rows. For
          // example, 10 rows with 2 skipped and 3 cloud rows pass 10, while at most 5 terminal
          // nodes are added.
          SetNodeCount(rootItem, transferList.Rows.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189930));
        }

        rootItem.IsExpanded = true;
      }
      catch (Exception ex)
      {
        // Logged and swallowed, so the caller gets no signal beyond the error log that the tree is
        // incomplete.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1189940), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190014), ex.ToString());
      }
    }

    /// <summary>
    /// This follows the same steps as FillTransferTreeSplitCloud: skipped rows are dropped, cloud-server rows are
    /// moved to their own branch with status tooltips, and the rest are grouped.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void CWL1P6MdqYV(TreeView treeView)
    {
      // Raised only by rows that pass the skip check. It stays false when the list is empty, and
      // in that case no cloud branch is created.
      bool hasAdmsDevices = false;
      try
      {
        TreeViewItem rootItem = CreateGroupNode(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190066)), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190082), true, false);
        rootItem.Tag = new object[]
                    {
                        0,
                        clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190180)),null,Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190196)
                    };
        treeView.Items.Add(rootItem);
        // Gives the root a zero count before the query, and that value remains if loading throws.
        SetNodeCount(rootItem, 0, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190210));
        using (DataTable transferList = clsSQL.Device_GetTransferList())
        {
          if ((transferList != null) && (transferList.Rows.Count > 0))
          {
            using (DataTable deviceGroups = Function.GetAllDeviceGroup())
            {
              foreach (DataRow groupRow in deviceGroups.Rows)
              {
                var groupItem = new TreeViewItem()
                {
                  Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190220), groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190344)].ToString(), true, true),
                  Tag = new object[]
                                {
                                    groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190380)],
                                    groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190388)],"",Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190424)
                                }
                };
                DataRow[] groupDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190438) + groupRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190472)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190480));
                if (groupDevices.Length > 0)
                {
                  // Groups are attached before their rows are tested, so an attached group can end
                  // up with no terminal children.
                  rootItem.Items.Add(groupItem);

                  for (int i = 0; i < groupDevices.Length; i++)
                  {

                    if (groupDevices[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190486)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190524))
                    {
                      continue;
                    }
                    if (groupDevices[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190532)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190570))
                    {
                      hasAdmsDevices = true;
                    }
                    else
                    {
                      AddTerminalNode(groupItem, groupDevices[i]);
                    }
                  }
                  groupItem.IsExpanded = true;
                }

                // This runs even for groups that were not attached to the root. In that case the
                // count is 0 and the item is discarded.
                SetNodeCount(groupItem, groupItem.Items.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190578));
              }
            }

            DataRow[] otherDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190588));
            foreach (DataRow deviceRow in otherDevices)
            {
              if (deviceRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190626)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190664))
              {
                continue;
              }

              if (deviceRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190672)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190710))
              {
                hasAdmsDevices = true;
              }
              else
              {
                AddTerminalNode(rootItem, deviceRow);
              }

            }

            // A single cloud row seen in either the grouped pass or the ungrouped pass is enough
            // to create the branch.
            if (hasAdmsDevices)
            {
              TreeViewItem admsItem = new TreeViewItem()
              {
                Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190718), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190816), true, true),
                Tag = new object[] { Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190830), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190836), Ingress.MainWindow.gAdmsDomainUrl, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190850) }
              };
              treeView.Items.Add(admsItem);

              DataRow[] admsDevices = transferList.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190866));


              foreach (DataRow admsRow in admsDevices)
              {

                // Only the tooltip uses this state. The choice of value follows the same
                // two-column test as the split method above.
                string state = (admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190918)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190944)) && (admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190950)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190974)) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190992) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1190980);
                TreeViewItem deviceItem = new TreeViewItem()
                {
                  Header = BasicSetCheckBoxControl(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191004), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191102)].ToString(), true, false),
                  ToolTip = GetCloudTerminalTip(admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191126)].ToString(), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191148)].ToString(), admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191162)].ToString(), state),
                  Tag = new[] { admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191182)], admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191202)], admsRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191226)], Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191248) }
                };
                // Every selected row becomes a direct child of the branch, with no grouping and no
                // skip check applied.
                admsItem.Items.Add(deviceItem);
              }
              admsItem.IsExpanded = true;
            }
          }

          // Rows.Count includes skipped and cloud rows, so this root count can exceed the number
          // of nodes under the root.
          SetNodeCount(rootItem, transferList.Rows.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191264));
        }

        rootItem.IsExpanded = true;
      }
      catch (Exception ex)
      {
        // Errors are logged and swallowed. Nodes already added, including a half-filled cloud
        // branch, stay in the tree.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191274), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1191348), ex.ToString());
      }
    }
  }
}
