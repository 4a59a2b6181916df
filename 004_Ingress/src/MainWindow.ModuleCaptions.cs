/*
 * Re-labels the ribbon of the main window one module at a time. PopulateMultilangual_Module reads
 * the module name from the system settings and picks the single branch whose key text it equals.
 * If that module's reload flag in language is raised, the branch assigns every group caption,
 * button content and hint, mostly from clsFuncs.PopulateMultilangual, and then lowers that flag.
 * Flags of other modules are left as they are, so after a language switch each module is
 * re-labelled the first time this method runs while it is current. A call with an unknown module
 * name or a lowered flag changes nothing.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using Microsoft.Win32;
using System.Security.AccessControl;
using AppLib.lib;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        #region Functions
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method, so it always runs as its own call
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual_Module()
        {
            // The name is read once, so all the comparisons below test the same value even if the
            // setting changes while this runs.
            string moduleName = AppLib.IngressLib.SystemSettings.ModuleName;

            // The comparisons use ordinal string equality, so a difference in case or spacing
            // means no match and no re-labelling. The branches form an else-if chain, so at most
            // one module is handled per call.
            if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240282))
            {
                // The flag stops repeated calls from re-labelling a module whose text is already
                // current. A caller must set it to true after a language switch, or the labels
                // here stay in the old language.
                if (language.gLanguage_Reload_Monitoring == true)
                {
                    // Each such line passes its number to z4YfmDYFPOC, hands the result to
                    // PopulateMultilangual and assigns what comes back. Every label therefore has
                    // exactly one key number, and adding a label means adding one line with its
                    // own number in the branch of its module.
                    this.pReal_Remote.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240452));
                    // Captions are assigned as plain values, not bindings, so each one keeps this
                    // text until the block runs again with the monitoring flag raised.
                    this.pReal_Monitor.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240486));
                    // This caption comes from a property of the window rather than from
                    // PopulateMultilangual, so it follows whatever that property returns.
                    this.pReal_VisualMap.Caption = this.VisualMapCaption;
                    // Content is the text on the bar item itself, and its hint comes from a
                    // different key in the second pass. Here 240528 is used for the content and
                    // 240888 for barMonitorItem1's hint, so the two texts are looked up
                    // separately.
                    this.barMonitorItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240528));
                    // Each numbered monitor item takes its content from its own key, and no two
                    // lines in this pass share a number.
                    this.barMonitorItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240548));
                    this.barMonitorItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240570));
                    // barMonitorStart and barMonitorPause are written without the this qualifier
                    // but name the same window members. They sit between items 3 and 4 in both
                    // passes, and each gets its own content and its own hint.
                    barMonitorStart.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240602));
                    barMonitorPause.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240638));
                    // This pass sets eleven contents, the nine numbered items plus Start and
                    // Pause. The hint pass sets twelve, and the extra one is barMonitorItem10.
                    this.barMonitorItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240674));
                    this.barMonitorItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240708));
                    this.barMonitorItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240738));
                    this.barMonitorItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240788));
                    this.barMonitorItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240822));
                    // barMonitorItem9 is the last content. A throw here would leave every earlier
                    // content in the new text and every hint below still unchanged.
                    this.barMonitorItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240852));

                    // Hints are set in a separate pass after the contents. Each assignment is
                    // independent, so the order within a pass does not matter.
                    this.barMonitorItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240888));
                    // Key numbers grow steadily down the block, but each text is looked up on its
                    // own, so one line can move without affecting another.
                    this.barMonitorItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240912));
                    this.barMonitorItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240938));
                    barMonitorStart.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240974));
                    // Pause's hint uses its own key, separate from its content key 240638, so the
                    // tooltip is not tied to the button text.
                    barMonitorPause.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241012));
                    // Item 4's hint follows Pause's, which keeps the content order for items 1 to
                    // 6.
                    this.barMonitorItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241050));
                    this.barMonitorItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241086));
                    this.barMonitorItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241118));
                    // barMonitorItem10 gets only a hint here. Its content is never set in this
                    // method.
                    this.barMonitorItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241172));
                    // Items 7 to 9 are hinted after item 10. Whatever the order, one call with the
                    // flag raised leaves all twelve hints set from fresh lookups.
                    this.barMonitorItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241192));
                    this.barMonitorItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241230));
                    // This is the last bar-item hint, and only the page tooltip follows before the
                    // flag is cleared.
                    this.barMonitorItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241262));
                    // This is the tooltip of the whole pReal page, not of one group.
                    this.pReal.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241300));
                    // The flag is cleared last. If any lookup or assignment above throws, the flag
                    // stays true and the whole block runs again on the next call, so partly
                    // updated labels are completed then.
                    language.gLanguage_Reload_Monitoring = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240306))
            {
                // This flag covers both the device page and the device-zone groups below. Both
                // sets are re-labelled together and cleared by one flag.
                if (language.gLanguage_Reload_Device == true)
                {
                    // Here the page tooltip is set first, while the monitoring block sets its
                    // tooltip last. A throw later in this block still leaves this tooltip in the
                    // new text.
                    this.pDevice.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241328));
                    // DeviceCaption is shared with pDeviceZone_Device and pDoor_Device, so
                    // changing that property affects all three captions.
                    this.pDevice_Device.Caption = this.DeviceCaption;
                    // The Settings, Enabled and USBManagement captions come from key lookups,
                    // while pDevice_Device above copies DeviceCaption. The two sources do not
                    // depend on each other.
                    this.pDevice_Settings.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241350));
                    this.pDevice_Enabled.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241384));
                    this.pDevice_USBManagement.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241420));
                    // With the device flag raised, one call sets 14 contents and 14 hints for the
                    // device items, 8 of each for the zone items, 8 group captions and the page
                    // tooltip.
                    this.barDeviceItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241450));
                    // barImportFromWDMS sits between barDeviceItem1 and barDeviceItem2 in both
                    // passes, and it takes one key for its content and another for its hint.
                    barImportFromWDMS.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241472));
                    this.barDeviceItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241500));
                    this.barDeviceItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241530));
                    this.barDeviceItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241558));
                    this.barDeviceItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241592));
                    this.barDeviceItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241624));
                    // Enable and Disable each take their own key for content and for hint, so the
                    // texts of the two buttons are looked up independently.
                    barDeviceEnable.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241664));
                    barDeviceDisable.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241694));
                    barDeviceExportDeviceInfo.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241728));
                    barDeviceBatchUpdateDevice.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241764));
                    barDeviceCommandQueue.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241808));
                    // barDeviceSearch gets no hint anywhere in this method, so its tooltip keeps
                    // whatever value it had before the call, in whichever language that was.
                    barDeviceSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241838));
                    // barDeviceUploadTA closes the content pass of the device items, and its hint
                    // likewise closes the device hint pass before the zone groups start.
                    barDeviceUploadTA.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241868));
                    // The hint pass walks the same items in the same order as the content pass.
                    // Each hint uses a key higher than every content key of the device set.
                    this.barDeviceItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241904));
                    barImportFromWDMS.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241942));
                    this.barDeviceItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(241978));
                    this.barDeviceItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242022));
                    this.barDeviceItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242062));
                    this.barDeviceItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242110));
                    this.barDeviceItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242170));
                    barDeviceEnable.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242234));
                    barDeviceDisable.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242266));
                    barDeviceExportDeviceInfo.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242300));
                    barDeviceBatchUpdateDevice.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242340));
                    barDeviceCommandQueue.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242382));
                    // This hint is set on bbiDeviceSearch, which is a different element from
                    // barDeviceSearch, whose content is set above.
                    this.bbiDeviceSearch.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242414));
                    // This is the last device hint. A throw here leaves all device labels updated,
                    // the zone labels below untouched and the flag still raised.
                    barDeviceUploadTA.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242446));

                    // The zone groups below are refreshed under the device flag. There is no
                    // separate zone flag in this method.
                    this.pDeviceZone_Zone.Caption = this.ZoneCaption;
                    // If DeviceCaption changes between runs of different blocks, this group and
                    // pDoor_Device can show different device captions until both blocks run again.
                    // Within this block, both device captions get the same value.
                    this.pDeviceZone_Device.Caption = this.DeviceCaption;
                    // The user-group and combination captions use key lookups, unlike the two zone
                    // captions above.
                    this.pDeviceZone_UserGroup.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242486));
                    this.pDeviceZone_Combination.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242510));
                    // Eight zone items each get content here and a hint below. For example,
                    // barZoneItem1 uses key 242548 for its content and 242848 for its hint.
                    this.barZoneItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242548));
                    this.barZoneItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242568));
                    this.barZoneItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242594));
                    this.barZoneItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242636));
                    this.barZoneItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242688));
                    this.barZoneItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242718));
                    this.barZoneItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242754));
                    // barZoneItem8 is the last content, and all eight zone contents are set before
                    // any zone hint.
                    this.barZoneItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242798));

                    // Zone hints follow strict item order, 1 to 8, unlike the door and system hint
                    // passes.
                    this.barZoneItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242848));
                    this.barZoneItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242870));
                    this.barZoneItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242898));
                    this.barZoneItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242932));
                    this.barZoneItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(242972));
                    this.barZoneItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243004));
                    this.barZoneItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243042));
                    // This is the last lookup under the device flag. If it throws, the flag stays
                    // raised, so the next call re-labels both the device and zone sets from the
                    // start.
                    this.barZoneItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243088));
                    // Clearing the flag here marks both the device and zone labels as current.
                    language.gLanguage_Reload_Device = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240322))
            {
                // The user module has no page-level tooltip here, only group captions, one split
                // button and the bar items.
                if (language.gLanguage_Reload_User == true)
                {
                    // Four group captions open this block. All come from key lookups and none
                    // copies a window property, so nothing here depends on DeviceCaption or
                    // similar properties.
                    this.pUser_Department.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243140));
                    this.pUser_AddUser.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243164));
                    this.pUser_RemoveUser.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243182));
                    this.pUser_ExportUser.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243206));
                    // sbUser_USBManagement takes its text through Content, not Caption, like the
                    // other split buttons in this method.
                    this.sbUser_USBManagement.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243230));
                    // Twenty numbered items and barUserUploadUserCloud give 21 contents. Each is
                    // matched by exactly one of the 21 hints below, so no user item keeps an old
                    // tooltip.
                    this.barUserItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243260));
                    this.barUserItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243290));
                    this.barUserItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243326));
                    this.barUserItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243344));
                    this.barUserItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243380));
                    this.barUserItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243408));
                    this.barUserItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243444));
                    this.barUserItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243478));
                    this.barUserItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243500));
                    // The number in a field name only names the field. These lines set text and do
                    // not place or order the items on the ribbon.
                    this.barUserItem10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243524));
                    this.barUserItem11.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243562));
                    this.barUserItem12.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243598));
                    this.barUserItem13.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243622));
                    this.barUserItem14.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243646));
                    this.barUserItem15.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243680));
                    this.barUserItem16.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243704));
                    this.barUserItem17.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243734));
                    this.barUserItem18.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243768));
                    this.barUserItem19.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243802));
                    this.barUserItem20.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243830));
                    // barUserUploadUserCloud comes after barUserItem20 in both passes, and it is
                    // the only user bar item not named by a number.
                    barUserUploadUserCloud.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243858));

                    // Hints repeat the content order. For example, barUserItem1 uses key 243260
                    // for its content and 243896 for its hint, so the two texts come from separate
                    // lookups.
                    this.barUserItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243896));
                    this.barUserItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243930));
                    this.barUserItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243970));
                    this.barUserItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(243992));
                    this.barUserItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244024));
                    this.barUserItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244060));
                    this.barUserItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244098));
                    this.barUserItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244132));
                    this.barUserItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244158));
                    this.barUserItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244182));
                    this.barUserItem11.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244222));
                    this.barUserItem12.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244264));
                    this.barUserItem13.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244292));
                    this.barUserItem14.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244312));
                    this.barUserItem15.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244350));
                    this.barUserItem16.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244378));
                    this.barUserItem17.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244412));
                    this.barUserItem18.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244450));
                    this.barUserItem19.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244488));
                    // barUserItem20's hint is the last numbered one, and only the cloud button's
                    // hint follows before the flag is cleared.
                    this.barUserItem20.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244524));
                    // A throw on this line leaves every user label above updated and the flag
                    // raised, so the whole set is written again on the next call.
                    barUserUploadUserCloud.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244556));
                    // The flag is cleared only after all twenty-one user items have both content
                    // and hint.
                    language.gLanguage_Reload_User = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240334))
            {
                // Door captions pDoor_Door and pDoor_Device come from window properties. The other
                // three use PopulateMultilangual.
                if (language.gLanguage_Reload_Door == true)
                {
                    // Each caption line writes a different group, so key lookups and property
                    // copies can come in any order without one overwriting another.
                    this.pDoor_DoorGroup.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244598));
                    // DoorCaption is copied once per run of this block, so a later change to that
                    // property shows here only after the door flag is raised again and this runs.
                    this.pDoor_Door.Caption = this.DoorCaption;
                    this.pDoor_Device.Caption = this.DeviceCaption;
                    // The timezone and CCTV captions use key lookups, like pDoor_DoorGroup above.
                    this.pDoor_Timezone.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244620));
                    this.pDoor_CCTV.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244658));
                    // Twelve door items get content here and twelve hints below. For example,
                    // barDoorItem1 uses key 244676 for its content and 245028 for its hint.
                    this.barDoorItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244676));
                    this.barDoorItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244706));
                    this.barDoorItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244742));
                    this.barDoorItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244760));
                    this.barDoorItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244786));
                    this.barDoorItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244808));
                    this.barDoorItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244838));
                    this.barDoorItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244858));
                    this.barDoorItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244884));
                    this.barDoorItem10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244916));
                    this.barDoorItem11.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244942));
                    // barDoorItem12 is the last content, and all twelve are set before any door
                    // hint.
                    this.barDoorItem12.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(244982));

                    // Door hints follow item order for items 1 to 4 only.
                    this.barDoorItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245028));
                    this.barDoorItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245060));
                    this.barDoorItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245098));
                    this.barDoorItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245120));
                    // The hints are not set in numeric item order. Each assignment stands alone,
                    // so reordering them changes nothing.
                    this.barDoorItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245148));
                    this.barDoorItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245170));
                    // Items 5 and 6 are hinted only after 7 and 8, but each of the twelve door
                    // items is still hinted exactly once in this pass.
                    this.barDoorItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245198));
                    this.barDoorItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245232));
                    this.barDoorItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245264));
                    this.barDoorItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245308));
                    this.barDoorItem11.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245346));
                    // This is the last door hint. A throw here leaves all door contents and the
                    // other hints updated, with the door flag still raised for the next call.
                    this.barDoorItem12.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245398));
                    // The flag is cleared after all twelve door items have content and hint.
                    language.gLanguage_Reload_Door = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240348))
            {
                // The access-level page takes its first caption from AccessLevelCaption and the
                // rest from PopulateMultilangual.
                if (language.gLanguage_Reload_AccessLevels == true)
                {
                    // This caption is the only access-level label not looked up by key. The other
                    // 39 assignments in this block all go through PopulateMultilangual.
                    this.pAL_AccessLevel.Caption = this.AccessLevelCaption;
                    // The holiday, verify-type, timeset and sync captions come from four separate
                    // key lookups.
                    this.pAL_Holiday.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245456));
                    this.pAL_VerifyType.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245474));
                    this.pAL_Timeset.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245498));
                    this.pAL_Sync.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245516));
                    // sbAccessTransfer gets content but no hint in this method, so its tooltip is
                    // never changed here.
                    this.sbAccessTransfer.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245544));
                    // Sixteen items get content here and a hint below. For example,
                    // barAccessLevelItem1 uses key 245580 for its content and 246238 for its hint.
                    this.barAccessLevelItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245580));
                    this.barAccessLevelItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245612));
                    this.barAccessLevelItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245650));
                    this.barAccessLevelItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245674));
                    this.barAccessLevelItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245704));
                    this.barAccessLevelItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245744));
                    this.barAccessLevelItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245790));
                    this.barAccessLevelItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245814));
                    this.barAccessLevelItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245844));
                    this.barAccessLevelItem10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245874));
                    this.barAccessLevelItem11.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245910));
                    this.barAccessLevelItem12.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(245974));
                    this.barAccessLevelItem13.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246030));
                    this.barAccessLevelItem14.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246086));
                    this.barAccessLevelItem15.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246140));
                    // barAccessLevelItem16 is the last numbered content, and the help button
                    // follows before the hint pass.
                    this.barAccessLevelItem16.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246196));
                    // The help button is included under this flag, so it is re-labelled only
                    // together with the access-level items.
                    this.bbiAL_Help.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246224));

                    // Hints run in item order, 1 to 16, and then the help button follows.
                    this.barAccessLevelItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246238));
                    this.barAccessLevelItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246274));
                    this.barAccessLevelItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246316));
                    this.barAccessLevelItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246344));
                    this.barAccessLevelItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246378));
                    this.barAccessLevelItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246422));
                    this.barAccessLevelItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246472));
                    this.barAccessLevelItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246500));
                    this.barAccessLevelItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246534));
                    this.barAccessLevelItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246568));
                    this.barAccessLevelItem11.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246608));
                    this.barAccessLevelItem12.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246676));
                    this.barAccessLevelItem13.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246736));
                    this.barAccessLevelItem14.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246812));
                    this.barAccessLevelItem15.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246878));
                    this.barAccessLevelItem16.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246938));
                    // bbiAL_Help gets both content and hint, while bbiReport_Help in the report
                    // block gets content only, so the two help buttons are labelled differently.
                    this.bbiAL_Help.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246970));
                    // The flag is cleared after all sixteen items and the help button are done.
                    language.gLanguage_Reload_AccessLevels = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240376))
            {
                // Every attendance item gets both content and hint. No attendance label comes from
                // a window property.
                if (language.gLanguage_Reload_Attendance == true)
                {
                    // The sheet, schedule, roster, data-audit and pay-class captions come from
                    // five separate key lookups.
                    this.pAttendance_Sheet.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(246984));
                    this.pAttendance_Schedule.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247018));
                    this.pAttendance_Roster.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247038));
                    this.pAttendance_DataAudit.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247054));
                    this.pAttendance_PayClass.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247084));
                    // Fourteen items get content here and fourteen hints below. For example,
                    // barAttendanceItem1 uses key 247104 for its content and 247626 for its hint.
                    this.barAttendanceItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247104));
                    this.barAttendanceItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247150));
                    this.barAttendanceItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247180));
                    this.barAttendanceItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247226));
                    this.barAttendanceItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247252));
                    this.barAttendanceItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247284));
                    this.barAttendanceItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247326));
                    this.barAttendanceItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247374));
                    this.barAttendanceItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247404));
                    this.barAttendanceItem10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247440));
                    this.barAttendanceItem11.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247478));
                    this.barAttendanceItem12.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247518));
                    this.barAttendanceItem13.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247550));
                    // barAttendanceItem14 is the last content, and all fourteen contents are set
                    // before any attendance hint.
                    this.barAttendanceItem14.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247584));

                    // Attendance hints follow strict item order, 1 to 14.
                    this.barAttendanceItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247626));
                    this.barAttendanceItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247676));
                    this.barAttendanceItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247710));
                    this.barAttendanceItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247760));
                    this.barAttendanceItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247790));
                    this.barAttendanceItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247826));
                    this.barAttendanceItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247872));
                    this.barAttendanceItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247924));
                    this.barAttendanceItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247958));
                    this.barAttendanceItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(247998));
                    this.barAttendanceItem11.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248040));
                    this.barAttendanceItem12.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248084));
                    this.barAttendanceItem13.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248120));
                    // This is the last attendance hint. A throw here leaves all other attendance
                    // labels updated and the flag raised for the next call.
                    this.barAttendanceItem14.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248158));
                    // The flag is cleared after all fourteen attendance items are set.
                    language.gLanguage_Reload_Attendance = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240400))
            {
                // The report flag is spelled gLangauge_Reload_Report. Any code that raises it must
                // use that exact member name.
                if (language.gLangauge_Reload_Report == true)
                {
                    // pReport_report_List is the only report group whose caption comes from a key
                    // lookup.
                    this.pReport_report_List.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248204));
                    // The help and scheduler group captions are always set to empty strings,
                    // whatever the language. Only their buttons, bbiReport_Help and
                    // bbiReport_Schedular, get translated text.
                    this.pReport_report_Help.Caption = "";
                    this.pReport_report_Schedular.Caption = "";
                    // Seven split buttons get content, but only sbAttendanceAnalysis,
                    // sbAttendanceListing and sbDutySchedule get a hint in the pass below.
                    this.sbAttendanceAnalysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248222));
                    this.sbAttendanceListing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248264));
                    this.sbDutySchedule.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248290));
                    // sbAuditTrail, sbMonitoringAnalysis, sbTableListing and sbVisitorManagement
                    // get no hint anywhere in this method, so their tooltips keep whatever value
                    // they had before the call.
                    this.sbAuditTrail.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248336));
                    this.sbMonitoringAnalysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248360));
                    this.sbTableListing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248400));
                    this.sbVisitorManagement.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248428));
                    // Report buttons are grouped by subject: device, department and user, door and
                    // zone, access and holiday, events, health, attendance, wages, duty roster,
                    // logs and visitor management.
                    this.bbiReport_Device_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248466));
                    this.bbiReport_Device_Activity.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248498));
                    this.bbiReport_Device_UserListing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248536));
                    this.bbiReport_Device_EntryExitListing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248578));
                    this.bbiReport_Device_Connectivity.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248616));
                    this.bbiReport_Department_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248658));
                    this.bbiReport_User_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248698));
                    this.bbiReport_QRCode_User_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248726));
                    this.bbiReport_User_Movement.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248766));
                    // The door, zone, access-level, timeset and holiday listings run in the same
                    // order here and in the hint pass.
                    this.bbiReport_Door_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248812));
                    this.bbiReport_Zone_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248840));
                    this.bbiReport_AL_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248868));
                    this.bbiReport_Timeset_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248910));
                    this.bbiReport_Holiday_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248944));
                    this.bbiReport_Event_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(248978));
                    this.bbiReport_Transaction_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249000));
                    // The three health buttons are hinted just before the split-button hints,
                    // which sit between them and the attendance hints.
                    this.bbiReport_Health_Screening.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249042));
                    this.bbiReport_Health_Summary.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249086));
                    this.bbiReport_Health_Visitor.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249130));
                    // Fifteen attendance buttons follow in one run, from
                    // bbiReport_Attendance_Listing to bbiReport_Month_by_Month_Analysis, and each
                    // uses its own content key.
                    this.bbiReport_Attendance_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249174));
                    this.bbiReport_Daily_Attendance_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249214));
                    this.bbiReport_Weekly_Attendance_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249264));
                    this.bbiReport_Attendance_Sheet.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249316));
                    this.bbiReport_Tardiness.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249350));
                    this.bbiReport_Attendance_OnLeaveListing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249386));
                    this.bbiReport_Clocking_Schedule.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249420));
                    this.bbiReport_Duty_Calendar.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249456));
                    this.bbiReport_Remark_Listing.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249484));
                    this.bbiReport_Correction.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249520));
                    this.bbiReport_Overtime_Approval_Worksheet.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249558));
                    this.bbiReport_Attendance_Summary.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249614));
                    this.bbiReport_Attendance_Analysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249654));
                    this.bbiReport_Day_by_Day_Analysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249696));
                    this.bbiReport_Month_by_Month_Analysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249734));
                    // The wages buttons sit after the analysis buttons here but after the duty
                    // rosters in the hint pass. The orders of the two passes need not match,
                    // because each line stands alone.
                    this.bbiReport_Gross_Wages_Report.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249780));
                    this.bbiReport_Weekly_Wages_Report.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249818));
                    this.bbiReport_JobCost_Analysis.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249858));
                    this.bbiReport_DetailedETC.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249894));
                    this.bbiReport_WeeklyDutyRoster.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249922));
                    this.bbiReport_MonthlyDutyRoster.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(249970));
                    // bbiReport_MonthlyPayClass closes the pay group here, and its hint is also
                    // the last of the pay hints.
                    this.bbiReport_MonthlyPayClass.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250020));
                    // LogError and LogClient come before Help and Schedular in this pass but near
                    // the end of the hint pass. Each still gets exactly one content and one hint.
                    this.bbiReport_LogError.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250066));
                    this.bbiReport_LogClient.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250088));
                    // The Help button gets content but no hint in the pass below. Only the
                    // scheduler's hint is set there.
                    this.bbiReport_Help.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250112));
                    // bbiReport_Schedular gets content here, and its hint is the very last lookup
                    // of the block, while its group caption above stays an empty string.
                    this.bbiReport_Schedular.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250142));
                    // bbiReport_FireRollCall is hinted after the two log buttons, just before the
                    // scheduler hint that ends the pass.
                    this.bbiReport_FireRollCall.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250178));
                    // The five VMS buttons close the content pass and are hinted together in the
                    // hint pass, between the monthly pay class and the log buttons.
                    this.bbiReport_VMS_VisitorProfile.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250208));
                    this.bbiReport_VMS_Blacklisted.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250252));
                    this.bbiReport_VMS_Prebook.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250304));
                    this.bbiReport_VMS_CurrentStatus.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250358));
                    this.bbiReport_VMS_Statistical.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250400));

                    // Hints start with the device report buttons in content order. For example,
                    // bbiReport_Device_Listing uses key 248466 for its content and 250438 for its
                    // hint.
                    this.bbiReport_Device_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250438));
                    this.bbiReport_Device_Activity.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250472));
                    this.bbiReport_Device_UserListing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250508));
                    this.bbiReport_Device_EntryExitListing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250552));
                    this.bbiReport_Device_Connectivity.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250592));
                    this.bbiReport_Department_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250636));
                    this.bbiReport_User_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250678));
                    this.bbiReport_QRCode_User_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250708));
                    this.bbiReport_User_Movement.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250750));
                    this.bbiReport_Door_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250798));
                    this.bbiReport_Zone_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250828));
                    this.bbiReport_AL_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250858));
                    this.bbiReport_Timeset_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250902));
                    this.bbiReport_Holiday_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250938));
                    this.bbiReport_Event_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(250974));
                    this.bbiReport_Transaction_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251010));
                    this.bbiReport_Health_Screening.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251054));
                    this.bbiReport_Health_Summary.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251100));
                    // bbiReport_Health_Visitor's hint ends the first run of button hints, before
                    // the three split-button hints.
                    this.bbiReport_Health_Visitor.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251146));
                    // The hints for the three split buttons sit between the health and attendance
                    // hints. Placement does not matter, because each line stands alone.
                    this.sbAttendanceAnalysis.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251192));
                    this.sbAttendanceListing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251238));
                    this.sbDutySchedule.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251280));
                    // The attendance hints resume here in the same order as their contents, from
                    // the listing to the month-by-month analysis.
                    this.bbiReport_Attendance_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251326));
                    this.bbiReport_Daily_Attendance_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251370));
                    this.bbiReport_Weekly_Attendance_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251422));
                    this.bbiReport_Attendance_Sheet.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251476));
                    this.bbiReport_Tardiness.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251514));
                    this.bbiReport_Attendance_OnLeaveListing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251552));
                    this.bbiReport_Clocking_Schedule.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251588));
                    this.bbiReport_Duty_Calendar.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251628));
                    this.bbiReport_Remark_Listing.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251660));
                    this.bbiReport_Correction.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251698));
                    this.bbiReport_Overtime_Approval_Worksheet.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251738));
                    this.bbiReport_Attendance_Summary.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251796));
                    this.bbiReport_Attendance_Analysis.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251838));
                    this.bbiReport_Day_by_Day_Analysis.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251882));
                    this.bbiReport_Month_by_Month_Analysis.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251922));
                    // JobCost and DetailedETC are hinted before the duty rosters and wages here,
                    // while their contents came after the wages. Each pass still covers all of
                    // them.
                    this.bbiReport_JobCost_Analysis.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(251970));
                    this.bbiReport_DetailedETC.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252008));
                    this.bbiReport_WeeklyDutyRoster.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252038));
                    this.bbiReport_MonthlyDutyRoster.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252080));
                    // The wages hints come after the duty-roster hints, which is the reverse of
                    // their content order.
                    this.bbiReport_Gross_Wages_Report.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252124));
                    this.bbiReport_Weekly_Wages_Report.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252164));
                    this.bbiReport_MonthlyPayClass.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252206));
                    // The VMS hints come before the log hints here, which is also the reverse of
                    // their content order.
                    this.bbiReport_VMS_VisitorProfile.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252244));
                    this.bbiReport_VMS_Blacklisted.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252280));
                    this.bbiReport_VMS_Prebook.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252310));
                    this.bbiReport_VMS_CurrentStatus.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252332));
                    this.bbiReport_VMS_Statistical.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252378));
                    this.bbiReport_LogError.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252420));
                    this.bbiReport_LogClient.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252444));
                    this.bbiReport_FireRollCall.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252472));
                    this.bbiReport_Schedular.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252504));
                    // The flag is cleared after every report button is labelled. A failure
                    // part-way through leaves it raised, and the whole block runs again on the
                    // next call.
                    language.gLangauge_Reload_Report = false;
                }
            }
            else if (moduleName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(240418))
            {
                // System settings uses SettingsCaption for its first group. Everything else here
                // goes through PopulateMultilangual.
                if (language.gLanguage_Reload_SystemManage == true)
                {
                    // SettingsCaption is copied here, so the settings group follows a later change
                    // to that property only after the system flag is raised again and this block
                    // runs.
                    this.pSystemSettings_Settings.Caption = this.SettingsCaption;
                    // The system-user and event captions come from two separate key lookups.
                    this.pSystemSettings_SystemUser.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252542));
                    this.pSystemSettings_Event.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252566));
                    // The network camera and visitor-management split buttons get content only. No
                    // hint is set for them here.
                    this.sbSystemSettings_NetworkCamera.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252580));
                    this.sbSystemSettings_VMS.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252634));
                    // Seventeen items get content here and seventeen hints below. For example,
                    // barSystemItem1 uses key 252672 for its content and 253188 for its hint.
                    this.barSystemItem1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252672));
                    this.barSystemItem2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252686));
                    this.barSystemItem3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252732));
                    this.barSystemItem4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252780));
                    this.barSystemItem5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252794));
                    this.barSystemItem6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252816));
                    this.barSystemItem7.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252842));
                    this.barSystemItem8.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252888));
                    this.barSystemItem9.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252904));
                    this.barSystemItem10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252952));
                    this.barSystemItem11.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(252990));
                    this.barSystemItem12.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253024));
                    this.barSystemItem13.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253048));
                    this.barSystemItem14.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253074));
                    this.barSystemItem15.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253106));
                    this.barSystemItem16.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253132));
                    // barSystemItem17 is the last content, and all seventeen are set before any
                    // system hint.
                    this.barSystemItem17.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253162));

                    // Hints for items 1 to 7 follow item order.
                    this.barSystemItem1.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253188));
                    this.barSystemItem2.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253206));
                    this.barSystemItem3.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253256));
                    this.barSystemItem4.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253320));
                    this.barSystemItem5.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253338));
                    this.barSystemItem6.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253362));
                    this.barSystemItem7.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253392));
                    // The hints are not set in numeric item order. All seventeen items still get
                    // one, so the order has no effect.
                    this.barSystemItem12.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253436));
                    this.barSystemItem13.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253492));
                    this.barSystemItem14.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253522));
                    // Items 8 to 11 are hinted only after 12 to 14, and then 15 to 17 follow in
                    // order.
                    this.barSystemItem8.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253558));
                    this.barSystemItem9.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253576));
                    this.barSystemItem10.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253630));
                    this.barSystemItem11.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253660));
                    this.barSystemItem15.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253686));
                    this.barSystemItem16.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253728));
                    // This is the last lookup of the last branch. If it throws, the system flag
                    // stays raised, so the next call with this module current sets all of these
                    // labels again.
                    this.barSystemItem17.Hint = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(253754));
                    // The flag is cleared after all seventeen system items have content and hint.
                    language.gLanguage_Reload_SystemManage = false;
                }
            }
        }
        #endregion
    }
}
