/*
 * Sets up the add-device window before the user edits it, filling its captions, drop-down lists
 * and default field values. Each constructor calls InitializeComponent first, then
 * PopulateMultilangual, LoadDropdownlist and LoadDefault, then builds the communication-mode list
 * for the device type already selected. The communication-mode choices depend on the device type's
 * value and on IngressLib.SystemSettings.SoftwareType, so that list is built after the device-type
 * list. The second constructor also turns on a selection mode, which LoadDefault reads, and then
 * pre-fills the device type, communication mode and text from a passed-in selection object.
 */
using AppLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AppLib.model;
using AppLib.lib;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
	public partial class wAddDevice : DevExpress.Xpf.Core.DXWindow
	{
		/// <summary>
		/// Caption strings filled by PopulateMultilangual. They start empty, so any string not
		/// reached before an exception there stays empty.
		/// </summary>
		private string sMandatory1 = string.Empty;
		private string sMandatory2 = string.Empty;
		private string sMandatory3 = string.Empty;
		private string sMandatory4 = string.Empty;
		private string sMandatory5 = string.Empty;
		private string sMandatory6 = string.Empty;
		private string sMandatory7 = string.Empty;
		private string sMandatory8 = string.Empty;
		private string sMandatory9 = string.Empty;
		private string sMandatory10 = string.Empty;
		private string sMandatory11 = string.Empty;
		private string sMandatory12 = string.Empty;
		private string sOptionLabel1 = string.Empty;
		private string sOptionLabel2 = string.Empty;
		private string sOptionLabel3 = string.Empty;
		private string sOptionLabel4 = string.Empty;
		private string sOptionLabel5 = string.Empty;
		private string sOptionLabel6 = string.Empty;
		private bool bIsProcessing = false;
		/// <summary>
		/// Set to true only by the selection constructor, and before LoadDefault runs, which
		/// disables btnContinue while it is true.
		/// </summary>
		private bool bIsSelectionMode = false;

		private int iCounter = 0;
		private char cStartChar = 'A';


		/// <summary>
		/// Any exception during setup is swallowed here, so the window can still open with only
		/// some of its controls filled.
		/// </summary>
		public wAddDevice()
		{
			try
			{
				InitializeComponent();
				PopulateMultilangual();
				LoadDropdownlist();
				LoadDefault();

				// LoadDropdownlist already selects index 0, but it swallows its own exceptions, so
				// the index is set again here before the communication-mode list reads
				// cboDeviceType.EditValue.
				cboDeviceType.SelectedIndex = 0;
				chkAutoSynTime.IsChecked = true;
				// Passing 0 selects the first communication mode in the list built for the current
				// device type.
				LoadDropdownCommunicationMode(0);
				ShowProductKeyControlEnabledState(false);
				ShowKeylockControl(true);
				AddShortcuts();

				// Routes paste operations into the first key box through txtKey_OnPaste.
				DataObject.AddPastingHandler(txtKey1, txtKey_OnPaste);
			}
			catch
			{
			}
		}

		public wAddDevice(ObjAddDeviceSelection ObjAddDevice)
		{
			try
			{
				InitializeComponent();
				// Must be set before LoadDefault is called, because LoadDefault reads it to decide
				// whether btnContinue is enabled.
				this.bIsSelectionMode = true;
				PopulateMultilangual();
				LoadDropdownlist();
				LoadDefault();

				LoadDropdownCommunicationMode(0);
				ShowProductKeyControlEnabledState(false);
				ShowKeylockControl(true);
				AddShortcuts();

				DataObject.AddPastingHandler(txtKey1, txtKey_OnPaste);

				// In WPF, Enter activates btnOK and Escape activates btnCancel. Only this
				// constructor sets these.
				this.btnOK.IsDefault = true;
				this.btnCancel.IsCancel = true;

				// These values are assigned after both lists are built, so each one is matched
				// against the items already loaded. The communication-mode list at this point was
				// built for the device type selected by LoadDropdownlist.
				this.cboDeviceType.EditValue = ObjAddDevice.DeviceTypeID;
				this.cboCommunicationMode.EditValue = ObjAddDevice.CommModeTypeID;
				this.txtIP.Text = ObjAddDevice.DeviceSerialNo;
			}
			catch
			{
			}
		}
		/// <summary>
		/// Sets the window title, buttons, labels and option strings from keyed lookups. If any
		/// step throws, the remaining assignments are skipped and the error is logged under this
		/// method's name.
		/// </summary>
		protected void PopulateMultilangual()
		{
			try
			{
				this.Title = clsFuncs.PopulateMultilangual("N/dDaaB0fmBnWnWEDfN..GKMdLLYLQ2QqfWvR9kp6hwZAJ49");
				// The description text is shown only when clsFuncs.HasAtLeastOneDevice returns
				// false. Otherwise it is collapsed, so it also takes no layout space.
				if (!clsFuncs.HasAtLeastOneDevice())
				{
					this.txtAddDeviceDescription.Text = clsFuncs.PopulateMultilangual("n7gPjXKj+sBLbv7b0bl5eAD3nRCikF8MC75MaTu33gxr7ilaQiopC");
				}
				else
				{
					this.txtAddDeviceDescription.Visibility = System.Windows.Visibility.Collapsed;
				}

				//Mandatory
				this.sMandatory1 = clsFuncs.PopulateMultilangual("FfbXkDEgoIenqbFxu7BkmA==");
				this.sMandatory2 = clsFuncs.PopulateMultilangual("mIrERq0aVWcImXO0sDqu4Q==");
				this.sMandatory3 = clsFuncs.PopulateMultilangual("/im7LtZUR2I8wsm5G4lYlA==");
				this.sMandatory4 = clsFuncs.PopulateMultilangual("QIGxHCkz9PAtwE/schJ1TQ==");
				this.sMandatory5 = clsFuncs.PopulateMultilangual("u50E8bZtwgbBzNGExYlLcg==");
				this.sMandatory6 = clsFuncs.PopulateMultilangual("wMCCqksJN9wxuwxNoVaAMg==");
				this.sMandatory7 = clsFuncs.PopulateMultilangual("phrGhsuNFpKh1kP+/8MTEw==");
				this.sMandatory8 = clsFuncs.PopulateMultilangual("WCHY4k+g9EBLXAONjN1k4Q==");
				this.sMandatory9 = clsFuncs.PopulateMultilangual("ya7qB5tog89BtfOuJdgkqw==");
				this.sMandatory10 = clsFuncs.PopulateMultilangual("hULYw8wDqnFIEKa76b1HFQ==");
				this.sMandatory11 = clsFuncs.PopulateMultilangual("HgbAg0I1F1wqzAZUaUm6IQ==");

				// Continue
				this.btnContinue.Content = clsFuncs.PopulateMultilangual("2T+rcDajJIJD/6dJr+w6lA==");

				//Button
				this.btnCancel.Content = clsLanguage.Label_Cancel;
				this.btnOK.Content = clsFuncs.PopulateMultilangual("921ROTBle0x67Qp4238bXg==");
				this.btnScanKeylock.Content = clsFuncs.PopulateMultilangual("13fZPnpZ/V0lpP9br8Pp2A==");

				//ToolTipService
				this.lblHintQCon.ToolTip = AppLib.lib.clsFuncs.CombineString(AppLib.lib.clsFuncs.PopulateMultilangual("/+lxt+Y6lIEUMpEfquovKZvOSEAM1C4noHBNjZojB8Me1WWkef6rdodXqFTg4FhknTI45l4zKunz3B31Fs9lK5zwLVUfn12TRQA7yqNRri4="), AppLib.lib.clsFuncs.PopulateMultilangual("A1tpdMGTAZOdE5mYVgp/C1Ags0iGOzCJVkG2e8zvZ0k="));
				//Check Edits
				this.chkAutoSynTime.Content = "";
				this.rbOffline.Content = clsFuncs.PopulateMultilangual("oicQ5cLwRvEy9Vl0dxFlUA==");
				this.rbOnline.Content = clsFuncs.PopulateMultilangual("472KPTZ6NvQb1fc113hqNw==");

				//Label  Online/Offline Option
				this.sMandatory12 = clsFuncs.PopulateMultilangual("EoaE8mGKfkXxO+sD2VLR8A==");
				// Only the first two option labels are shown here, on the IP and port labels. The
				// other four are kept in fields for code elsewhere in the class.
				this.sOptionLabel1 = clsFuncs.PopulateMultilangual("By78vM7Ko40QFYi3ysjkGQ==");
				this.sOptionLabel2 = clsFuncs.PopulateMultilangual("QZ5J2VJqPNAvwV8hUXkmZg==");
				this.sOptionLabel3 = clsFuncs.PopulateMultilangual("20tf0hX2ZRRdHNy+xOtlwA==");
				this.sOptionLabel4 = clsFuncs.PopulateMultilangual("cDiIa35vfkbubpZHe3rMgQ==");
				this.sOptionLabel5 = clsFuncs.PopulateMultilangual("HvJgP5N2kBxJIJP7HZEAvQ==");
				this.sOptionLabel6 = clsFuncs.PopulateMultilangual("zsFygwSJcxDF2RUOGJTJtA==");

				this.lblAutoSynTime.Text = clsFuncs.PopulateMultilangual("EA4hPDDRKpgZ+s4k0t5ko28PaVvWg/b03N8A8ewAtHw=");
				this.lblCommkey.Text = clsFuncs.PopulateMultilangual("lJfHrslgKiZLDVoq34MGvA==");
				this.lblCommunicationMode.Text = clsFuncs.PopulateMultilangual("n4cMBBq9jRWmuF/bojulkA==");
				this.lblDeviceName.Text = clsFuncs.PopulateMultilangual("X2ZsYUVBnFJII3BBZ8gSAw==");
				this.lblDeviceType.Text = clsFuncs.PopulateMultilangual("SCVloAeD3GTKUbgJqlMlOw==");
				this.lblIPAddress.Text = this.sOptionLabel1;
				this.lblPort.Text = this.sOptionLabel2;
				this.lblOnlineActivate.Text = clsFuncs.PopulateMultilangual("hWOGVE3EumEKbFK/QxTNPlS3PnEQmLKt6CfhDH1+p+v8oMV6uWeyS1HWTO15q9++");
				this.lblProductKey.Text = clsFuncs.PopulateMultilangual("kjHgzfXopkmY6iI/kjYORQ==");
				this.lblQConn.Text = clsFuncs.PopulateMultilangual("E4vxwy43dM8o9AvCvsdM7s/BUEAVcWsjGcuiNat5+tE=");
			}
			catch (Exception caught)
			{
				// Logged with the window and method names. No exception is passed on to the
				// constructor.
				clsFuncs.WriteErrorLog("wAddDevice", "", "PopulateMultilangual", caught.Message);
			}
		}
		/// <summary>
		/// Fills the device-type, baud-rate and serial-port drop-downs. Exceptions are swallowed,
		/// so a failure can leave later lists empty.
		/// </summary>
		protected void LoadDropdownlist()
		{
			try
			{
				//DeviceType -- Target Device
				List<DeviceType> list = null;
				// Software type V999 gets five device types and every other type gets four, each
				// with its own set of IDs.
				if (IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.V999)
				{
					list = new List<DeviceType>
					{
						new DeviceType
						{
							sID="Q3mvPUBDd5wv5KjqyVPUVw==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("BNF0L3guToO7gs3McSmE1u2shHJzlNSxeZIB/W4etjY=")
						},
						new DeviceType
						{
							sID="DaYfHrZ5UUIDEweJuPfCcA==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("nT1BihPnzLnYpbK3GDIi8jUA3yHF/eX7Pj9btAMUYm0=")
						},
						new DeviceType
						{
							sID="DS3omoGSFfd75/PDyWAGWA==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("iL5o+CNyjINya3EqBxDubA==")
						},
						new DeviceType
						{
							sID="JPPDTcursQ5/35eeW/C/cw==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("qcjzCFcZeq4B4Q2Ad3WIHA==")
						},
						new DeviceType
						{
							sID="JsEDzZLAAjETrf2Fe25Hsw==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("mi4MklDsuqMfMFdFPDXxtg==")
						}
					};
				}
				else
				{
					list = new List<DeviceType>
					{
						new DeviceType
						{
							sID="xEdwa/QzfUUSaLqTP1F3WQ==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("wP/jgRF75Pe+HYBnMaFE6i/p/9VNGtzdwaAd7OMgPrM=")
						},
						new DeviceType
						{
							sID="LsGMLBrwrUaJLRo/OQcemg==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("4W9VqgIN6NcSm8jo405dgcWlArKbMcNe8bKhg3YA8vE=")
						},
						new DeviceType
						{
							sID="cuCbmLxXCkKvXXT10P52VA==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("n9tv4g2Fwu0xjHedps92QA==")
						},
						new DeviceType
						{
							sID="ltQauDcxr0yYLYA7nAPiZA==",
							sDeviceType=AppLib.lib.clsFuncs.PopulateMultilangual("6Q0PqpA7BGK3zzIUyazS1g==")
						}
					};
				}

				this.cboDeviceType.Items.Clear();
				this.cboDeviceType.ItemsSource = list;
				// The combo shows sDeviceType, while EditValue returns the item's sID.
				// LoadDropdownCommunicationMode converts that EditValue with clsCommon.ToInt.
				this.cboDeviceType.DisplayMember = "sDeviceType";
				this.cboDeviceType.ValueMember = "sID";
				this.cboDeviceType.SelectedIndex = 0;

				//BaudRate
				this.cboBaudrate.Items.Clear();
				// Eight fixed rates are offered. The default, 115200, is set through both
				// SelectedItem and Text.
				this.cboBaudrate.Items.Add("4800");
				this.cboBaudrate.Items.Add("9600");
				this.cboBaudrate.Items.Add("19200");
				this.cboBaudrate.Items.Add("38400");
				this.cboBaudrate.Items.Add("43000");
				this.cboBaudrate.Items.Add("56000");
				this.cboBaudrate.Items.Add("57600");
				this.cboBaudrate.Items.Add("115200");
				this.cboBaudrate.SelectedItem = "115200";
				this.cboBaudrate.Text = "115200";

				//Serial port
				this.cboSerialPort.Items.Clear();
				// Adds 254 entries, from COM1 to COM254, with COM1 selected.
				for (int index = 1; index <= 254; index++)
				{
					this.cboSerialPort.Items.Add("COM" + index.ToString());
				}
				this.cboSerialPort.Text = "COM1";
				this.cboSerialPort.SelectedItem = "COM1";
			}
			catch
			{

			}
		}
		/// <summary>
		/// Rebuilds the communication-mode list for the current device-type value, then selects the
		/// item whose index is given by id. A null id is treated as index 0.
		/// </summary>
		protected void LoadDropdownCommunicationMode(object id)
		{
			try
			{
				int selectedId = clsCommon.ToInt(id ?? 0);
				List<CommunicationMode> list = new List<CommunicationMode>();
				list.Clear();
				list.Add(new CommunicationMode() { sID = "4KfqvtmRgH0n9JKVXdX/xg==", sName = clsFuncs.PopulateMultilangual("IjeGE+VSPsCidltbMerp180melniPzOQWM9Dn9MrqVY=") });
				list.Add(new CommunicationMode() { sID = "uZhoTgEoFmBi4kR48PNxEQ==", sName = clsFuncs.PopulateMultilangual("DaP5sRuK93O4A8NNbJ8Dnu/dG/LkWwUsLe0NoBGxfKA=") });

				// For device-type value 1, only the two base modes are offered.
				if (clsCommon.ToInt(cboDeviceType.EditValue) == 1)
				{
					// With a null id, this ToString call throws, so the catch block selects index
					// 0.
					if (id.ToString() == "LMaUBKJWHPXNOZW68vWcPA==")
					{
						selectedId = 0;
					}
				}
				else
				{
					// Every device-type value other than 1 gets this third mode. Values 2 and 3
					// stop here with three entries.
					list.Add(new CommunicationMode() { sID = "MOWSPeSmKJJGnvsDxE83uA==", sName = clsFuncs.PopulateMultilangual("4y8MOvsxHKofdzKngqi6lQ==") });
					// Values 0 and 4 get two more modes, for five entries in all. The second of
					// the two has " (RTU)" added to its name.
					if (clsCommon.ToInt(cboDeviceType.EditValue) == 0 || clsCommon.ToInt(cboDeviceType.EditValue) == 4)
					{
						list.Add(new CommunicationMode() { sID = "m3KCYLu9wEsHMx5vLml2ew==", sName = clsFuncs.PopulateMultilangual("jLaXlybKMGsTzFqtAaXxCiC3KXOFUSIfEtKDYGU43Wk=") });
						list.Add(new CommunicationMode() { sID = "3MWzpMl2hjL38hATTwdHxw==", sName = clsFuncs.PopulateMultilangual("ugiTbKzOME4EG8sWrdPDFfOCgOp8PjxIbMoM2aReaWE=") + " (RTU)" });
					}

					// Value 0 under software type V999 gets two further modes, for seven entries
					// in all, which is the largest list.
					if (clsCommon.ToInt(cboDeviceType.EditValue) == 0 && IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.V999)
					{
						list.Add(new CommunicationMode() { sID = "Z95LDW5TkVqw3EpujKOf7Q==", sName = clsFuncs.PopulateMultilangual("QUw2SqDYedBhFBkiQrWh+g==") });
						list.Add(new CommunicationMode() { sID = "zX9No3NgXX1P1CJ8jt5/tQ==", sName = clsFuncs.PopulateMultilangual("Ujw2sbuwKEWguwvzUwWn0A==") + " (RTU)" });
					}
				}

				// SelectedIndex is set only after ItemsSource is replaced, so the index refers to
				// the new list.
				this.cboCommunicationMode.ItemsSource = list;
				this.cboCommunicationMode.DisplayMember = "sName";
				this.cboCommunicationMode.ValueMember = "sID";
				this.cboCommunicationMode.SelectedIndex = selectedId;
			}
			catch
			{
				// Any failure while building the list falls back to selecting the first item.
				this.cboCommunicationMode.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// Resets the buttons and input fields to their starting values. Both constructors call it
		/// before the communication mode and any passed-in selection are applied.
		/// </summary>
		protected void LoadDefault()
		{
			btnOK.IsEnabled = true;
			// The ternary becomes a bool, so btnContinue is enabled only when bIsSelectionMode is
			// false. In selection mode, for example, 0 != 0 gives false.
			btnContinue.IsEnabled = ( bIsSelectionMode ? 0 : 1) != 0;
			btnCancel.IsEnabled = true;
			this.txtIP.Text = "";
			// The port box starts at 4370, while the IP, name and three key boxes start empty.
			this.txtPort.Text = "4370";
			this.txtDeviceName.Text = "";
			this.txtKey1.Text = "";
			this.txtKey2.Text = "";
			this.txtKey3.Text = "";
			chkPortForwarding.IsChecked = false;
		}


	}
}
