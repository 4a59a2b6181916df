/*
 * Switches the ribbon window's theme and runs remote door commands, with the failure and alarm
 * feedback they produce. Each theme menu handler passes a theme name to SetWindowTheme, which
 * applies it to the window, stores it in SystemSettings and swaps the submenu glyph.
 * RemoteOpenDoor and RemoteCloseDoor go through CommandDevice, which checks the door and then runs
 * ThreadConnectDevice on a BackgroundWorker. That method either forwards the command to the server
 * or connects to the door's devices in turn until one accepts it. Failures become synthetic events
 * pushed into the monitoring grid, maps and visual map popups. RemoteStopAlarm aborts
 * floating-window alarm threads, sends stop-alarm messages to the server and silences the current
 * alert sound once no alarm threads remain.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System.Windows.Media.Animation;

using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.UI;

using zkemkeeper;
using System.Windows.Threading;
using System.Windows.Interop;
using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.IngressLib;

using DevExpress.Data;
using DevExpress.XtraReports.UI;
using System.Net.Mail;
using AppLib.model;
using System.Xml.Linq;
using VideoOS.Platform.SDK;


namespace Ingress
{
  public partial class MainWindow : DXRibbonWindow
  {
    #region Ribbon actions
    /// <summary>
    /// Each theme menu item maps to one theme name constant; the Office365 item applies the
    /// Office2019Colorful theme.
    /// </summary>
    private void menuThemeAquamarine_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.AquamarineName);
    }

    private void menuThemeLightGray_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.LightGrayName);
    }

    private void menuThemeMoneyTwins_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.MoneyTwinsName);
    }

    private void menuThemeLightGrayRedWine_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.LightGrayRedWineName);
    }

    private void menuThemeTouchlined_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.TouchlinedName);
    }

    private void menuThemeOffice365_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.Office2019ColorfulName);
    }

    private void menuThemesDarkBlue_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.DarkBlueName);
    }

    private void menuThemesDarkBlueDarkAccent_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.DarkBlueDarkAccentName);
    }

    private void menuThemesBlueGreyDarkAccent_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetWindowTheme(Theme.BlueGreyDarkAccentName);
    }

    /// <summary>
    /// Any exception, including one from a null theme at Trim, is logged and swallowed, and the
    /// finally block restores the arrow cursor.
    /// </summary>
    protected void SetWindowTheme(string theme)
    {
      try
      {
        Cursor = System.Windows.Input.Cursors.Wait;

        // The Metropolis themes and BlackCoffee are not offered here, so a stored one of these
        // names is replaced by Office2019Colorful before it is applied.
        if (theme.Trim().Equals(Theme.MetropolisLightName, StringComparison.InvariantCultureIgnoreCase) || theme.Trim().Equals(Theme.MetropolisDarkName, StringComparison.InvariantCultureIgnoreCase) || theme.Trim().Equals(Theme.MetropolisBlueName, StringComparison.InvariantCultureIgnoreCase) || theme.Trim().Equals(Theme.BlackCoffeeName, StringComparison.InvariantCultureIgnoreCase))
        {
          theme = Theme.Office2019ColorfulName;
        }

        // An empty name falls back to Office2019Colorful. The switch below still sees the empty
        // string, so the glyph is left unchanged in that case.
        if (theme != "")
        {
          ThemeManager.SetThemeName(this, theme);
          SystemSettings.ThemeName = theme;
        }
        else
        {
          ThemeManager.SetThemeName(this, Theme.Office2019ColorfulName);
          SystemSettings.ThemeName = Theme.Office2019ColorfulName;
        }

        // Only the nine themes offered by the menu have a glyph; any other name keeps the current
        // image.
        switch (theme)
        {
          case Theme.Office2019ColorfulName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_Office365.png", UriKind.Relative));
            break;
          case Theme.AquamarineName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_Aquamarine.png", UriKind.Relative));
            break;
          case Theme.LightGrayName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_LightGray.png", UriKind.Relative));
            break;
          case Theme.LightGrayRedWineName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_LightGrayRedWine.png", UriKind.Relative));
            break;
          case Theme.MoneyTwinsName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_MoneyTwins.png", UriKind.Relative));
            break;
          case Theme.TouchlinedName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_Touch_Lined.png", UriKind.Relative));
            break;
          case Theme.DarkBlueName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_DarkBlue.png", UriKind.Relative));
            break;
          case Theme.DarkBlueDarkAccentName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_DarkBlueDarkAccent.png", UriKind.Relative));
            break;
          case Theme.BlueGreyDarkAccentName:
            subMenuTheme.Glyph = new BitmapImage(new Uri("Images/clm_BlueGreyDarkAccent.png", UriKind.Relative));
            break;
        }
      }

      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog("Main", "Set Window Theme", "Error occurred while setting the window theme", ex.Message);
      }
      finally
      {
        Cursor = System.Windows.Input.Cursors.Arrow;
      }
    }
    #endregion

    protected void ShowToolBar(bool show)
    {
      // Collapsed, rather than Hidden, also frees the toolbar's layout space.
      Tool.Visibility = show == true ? Visibility.Visible : Visibility.Collapsed;
    }

    public static void RemoteOpenDoor(string idDoor)
    {
      CommandDevice(idDoor, "OPEN");
    }

    public static void RemoteCloseDoor(string idDoor)
    {
      CommandDevice(idDoor, "CLOSE");
    }

    /// <summary>
    /// Returns silently while a server configuration change is pending, and does nothing for a null
    /// or empty door id. An unknown door only shows a warning box.
    /// </summary>
    protected static void CommandDevice(string idDoor, string command)
    {
      if (IsServerConfigurationChange())
      {
        return;
      }

      try
      {
        if ((idDoor != null) && (idDoor != ""))
        {
          if (clsFuncs.IsValidDoor(idDoor) == false)
          {
            ShowMessageBox(clsFuncs.PopulateMultilangual("Device Not Exist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
          }

          // The device work runs on a worker thread, so the UI thread is not blocked while devices
          // are connected. Failures are reported from that thread through
          // ShowRealTimeEvent_MainWindow.
          using (BackgroundWorker bw = new BackgroundWorker())
          {
            bw.DoWork += (sender, e) =>
            {
              ThreadConnectDevice(idDoor, command);
            };
              bw.RunWorkerAsync();
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Controller doors are handled entirely by the server. Other doors are tried device by device,
    /// and the first device that connects, passes activation and runs the command ends the loop.
    /// </summary>
    protected static void ThreadConnectDevice(string idDoor, string command)
    {
      try
      {
        if (clsFuncs.IsControllerDoor(idDoor))
        {
          if (command == "OPEN")
          {
            // send notification to server
            SendCommandToServer(Client.Client_RemoteOpenDoor(idDoor));
          }
          else if (command == "CLOSE")
          {
            // send notification to server
            SendCommandToServer(Client.Client_RemoteCloseDoor(idDoor));
          }
        }
        else
        {
          using (DataTable dt = clsFuncs.GetAllDeviceUnderDoor(idDoor))
          {
            // Failure messages are raised only when the failing device is the last row. For
            // example, with two devices where the first fails to connect and the second opens, the
            // user sees no failure. If both fail, one message is shown. A last row skipped by the
            // delFlag, devID or useMode checks raises no message.
            for (int i = 0; i <= dt.Rows.Count - 1; i++)
            {
              using (DataTable dtt = clsFuncs.GetConnectDeviceBasicInfo(dt.Rows[i][0].ToString()))
              {
                // Only rows that are not flagged deleted, have a device id and are in use mode 1
                // are contacted.
                if ((dtt.Rows.Count > 0) && (dtt.Rows[0]["delFlag"].ToString() == "0") && (dtt.Rows[0]["devID"].ToString() != ""))
                {
                  if (dtt.Rows[0]["useMode"].ToString() == "1")
                  {
                    bool isConnected = false;
                    CZKEMClass axCZKEM1 = new CZKEMClass();

                    axCZKEM1.SetCommPassword(clsCommon.ToInt(dtt.Rows[0]["commTimeout"].ToString()));

                    // Any commtype other than 0, 1, 3 or 4 leaves isConnected false, so it is
                    // treated as a connection failure.
                    switch (clsCommon.ToInt(dtt.Rows[0]["commtype"].ToString()))
                    {
                      case 0: //TCP/IP
              string devip = clsFuncs.ResolveDeviceIPAddress(dtt.Rows[0]["strIP"].ToString(), dtt.Rows[0]["swDNS"].ToString());

                        // For DHCP devices an unanswered ping skips the device before Connect_Net
                        // is attempted.
                        if (dtt.Rows[0]["useDHCP"].ToString() == "1")
                        {
                          if (clsFuncs.IsDeviceConnected_ping(devip) == false)
                          {
                            if (i == dt.Rows.Count - 1)
                            {
                              ShowRemoteDoorOpenCloseFailMsg(idDoor, command, 0);
                            }
                            continue;
                          }
                        }

                        isConnected = axCZKEM1.Connect_Net(devip, clsCommon.ToInt(dtt.Rows[0]["swPort"].ToString()));
                        break;
                      case 1: //COM
                        isConnected = axCZKEM1.Connect_Com(clsCommon.ToInt(clsFuncs.GetDeviceComPortBySerialPort(dtt.Rows[0]["strComPort"].ToString()).ToString().Replace("COM", string.Empty)), clsCommon.ToInt(dtt.Rows[0]["iBaudRate"].ToString()), clsCommon.ToInt(dtt.Rows[0]["iComAddress"].ToString()));
                        break;
                      case 3:
                        int ikey = 0, cPort = 0;
                        // Case 3 connects over the USB-to-COM port found by
                        // GetZkem_USBCommPortInfo. If none is found, isConnected stays false.
                        if (clsCommon.GetZkem_USBCommPortInfo(ref cPort, ref ikey) == true)
                        {
                          isConnected = axCZKEM1.Connect_Com(ikey, clsCommon.ToInt(dtt.Rows[0]["iComAddress"].ToString()), cPort);
                        }
                        break;
                      case 4: //USB                            
                        isConnected = axCZKEM1.Connect_USB(clsCommon.ToInt(dtt.Rows[0]["USBNumber"].ToString()));
                        break;
                    }

                    if (isConnected)
                    {
                      string devSN = string.Empty;
                      axCZKEM1.GetSerialNumber(1, out devSN);

                      // The serial number read from the connected device must match the activation
                      // record for this device id before any command is sent.
                      if (clsFuncs.IsDeviceActivationValid(clsCommon.ToInt(dt.Rows[i]["iddevice"].ToString()), devSN) == true)
                      {
                        if (command == "OPEN")
                        {
                          // Open and close both use ACUnlock, with different second arguments. The
                          // server is notified only after the device call.
                          axCZKEM1.ACUnlock(1, 5 * 1000);

                          // send notification to server
                          SendCommandToServer(Client.Client_RemoteOpenDoor(idDoor));

                          axCZKEM1.Disconnect();
                        }
                        else if (command == "CLOSE")
                        {
                          axCZKEM1.ACUnlock(1, 2);

                          // send notification to server
                          SendCommandToServer(Client.Client_RemoteCloseDoor(idDoor));

                          axCZKEM1.Disconnect();
                        }
                        else
                        {
                          if (i == dt.Rows.Count - 1)
                          {
                            ShowRemoteDoorOpenCloseFailMsg(idDoor, command, 0);
                          }
                          continue;
                        }
                        // Leaves the device loop, so the remaining devices under the door are not
                        // contacted.
                        break;
                      }
                      else
                      {
                        if (i == dt.Rows.Count - 1)
                        {
                          ShowRemoteDoorOpenCloseFailMsg_ActivateDevice(idDoor, 0);
                        }
                        continue;
                      }
                    }
                    else
                    {
                      if (i == dt.Rows.Count - 1)
                      {
                        ShowRemoteDoorOpenCloseFailMsg(idDoor, command, 0);
                      }

                      // Logged for every device that fails to connect, not only the last.
                      clsFuncs.WriteErrorLog_("Door", "Connect failed when remotely open / close door", "", "Device IP address / serial port: " + clsFuncs.GetIPAddressDisplay(dtt.Rows[0]["strIP"].ToString(), dtt.Rows[0]["strComPort"].ToString()));
                     }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception, such as a missing column or a device call error, aborts the loop and
        // reports a failure regardless of which device was being tried.
        ShowRemoteDoorOpenCloseFailMsg(idDoor, command, 0);

        clsFuncs.WriteErrorLog_("Door", "Connect failed when remotely open / close door: ", "", ex.Message);
      }
    }

    protected static void ShowRemoteDoorOpenCloseFailMsg(string idDoor, string command, int controllerFlag)
    {
      // Event type 9999 marks an open or close failure and 9998 marks an inactive device. Both go
      // through the same real-time event path.
      var description = command == "OPEN" ? clsFuncs.PopulateMultilangual("Remote Door Open Failed") : clsFuncs.PopulateMultilangual("Remote Door Close Failed");
      ShowRealTimeEvent_MainWindow(description, idDoor, controllerFlag, "9999");
    }

    protected static void ShowRemoteDoorOpenCloseFailMsg_ActivateDevice(string idDoor, int controllerFlag)
    {
      var description = clsFuncs.PopulateMultilangual("Device Not Activated");
      ShowRealTimeEvent_MainWindow(description, idDoor, controllerFlag, "9998");
    }

    protected static void ShowRealTimeEvent_MainWindow(string description, string doorid, int iControllerFlag, string sEventType)
    {
      // Builds a synthetic event with no device, user or card data, door number 1 and the
      // localized description as its language code.
      var data = new AppLib.model.EventLog()
      {
        ori_eventtime = clsCommon.GetCurrentDateTime(),
        eventtime = clsCommon.ToDateTimeFormatByCalendarType(DateTime.Now),
        devicename = "",
        serialno = "",
        doorname = clsFuncs.GetDoorNameByDoorId(doorid),
        langCode = description,
        description = description,
        userid = "",
        username = "",
        cardnum = "",
        iddoor = doorid,
        controllerflag = iControllerFlag,
        eventType = sEventType,
        inoutstate = "",
        bit6 = "",
        verifycode = "",
        doorno = "1"
      };

      EventProcessManager.ProcessRealTimeAlarm(data.eventType, iControllerFlag.ToString());

      pnlMonitoring.RealTimeRefreshGrid(data, 0);

      // In the Integriti module's environment monitoring view, the group map is refreshed when no
      // node is selected (selectedNodeID 0), and otherwise the node map.
      if (SystemSettings.ModuleName == AppLib.GlobalConstants.ModuleIntegriti)
      {
        if (currentMonitorView == AppLib.GlobalConstants.REALTIME_ENVIMONITORING)
        {
          if (selectedNodeID == 0)
          {
            objMonitorManagement.mapGp.RealTimeRefreshGrid(data, 0);
          }
          else
          {
            objMonitorManagement.map.RealTimeRefreshGrid(data, 0);
          }
        }
      }


      // Popups are iterated under a lock because this method runs on the BackgroundWorker thread
      // while the list is shared with other code.
      lock (gTempListOfVisualMapForm)
      {
        foreach (Door.PopupVisualMap pw in gTempListOfVisualMapForm)
        {
          pw.RealTimeRefreshGrid(data, 0);
        }
      }

    }

    /// <summary>
    /// A null or empty door id stops every alarm; otherwise only that door's alarm is stopped.
    /// </summary>
    public static void RemoteStopAlarm(string idDoor)
    {
      if (IsServerConfigurationChange())
      {
        return;
      }

      try
      {
        string sCommClient = string.Empty;
        if (string.IsNullOrEmpty(idDoor))
        {
          lock (gTempThreadListOfFloatingWindow)
          {
            // Every stop message ends with ServerSplitChar, so they can be concatenated. For
            // threads named 12 and 15 the text is both messages joined by separators; the final
            // character is trimmed before sending.
            foreach(Thread t in gTempThreadListOfFloatingWindow)
            {
              t.Abort();
              sCommClient += GetStopAlarmSendServerMsg(t.Name);
            }
            gTempThreadListOfFloatingWindow.Clear();
          }

          if (sCommClient != string.Empty)
          {
            SendCommandToServer(clsCommon.RemoveLastChar(sCommClient, 1));
          }

          foreach (Door.PopupVisualMap pw in gTempListOfVisualMapForm)
          {
            pw.StopAlarm("");
          }
        }
        else
        {
          string visualmapid = clsFuncs.GetVisualMapIDByDoorID(idDoor).ToString();
          if ((visualmapid != "-1") && (visualmapid != string.Empty))
          {
            lock (gTempThreadListOfFloatingWindow)
            {
              foreach (Thread t in gTempThreadListOfFloatingWindow)
              {
                // Alarm threads are named by door id. Breaking right after Remove keeps the
                // foreach from continuing over the modified list.
                if (t.Name == idDoor)
                {
                  t.Abort();
                  sCommClient = GetStopAlarmSendServerMsg(idDoor);
                  gTempThreadListOfFloatingWindow.Remove(t);
                  break;
                }
              }

              // A stop message is still sent when no alarm thread exists for the door.
              if (sCommClient == string.Empty)
              {
                sCommClient = GetStopAlarmSendServerMsg(idDoor);
              }
            }
          }
          else
          {
            // Doors without a visual map (id -1 or empty) only get the server message. The popup
            // loop below then matches a popup only if its IdVisualMap has that same value.
            sCommClient = GetStopAlarmSendServerMsg(idDoor);
          }

          SendCommandToServer(clsCommon.RemoveLastChar(sCommClient, 1));

          foreach (Door.PopupVisualMap pw in gTempListOfVisualMapForm)
          {
            if (pw.IdVisualMap == visualmapid)
            {
              pw.StopAlarm(idDoor);
              break;
            }
          }
        }

        // The alert sound and its priority are reset only once no alarm threads remain, so
        // stopping one door keeps the sound going for the others.
        if (gTempThreadListOfFloatingWindow.Count == 0)
        {
          SystemSettings.SoundPriority = 0;
          gAlertSound_Current.Stop();
        }
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog("remote door reset alarm", "main", "Error occurred while stopping the alarm", ex.Message);
      }
    }

    /// <summary>
    /// Reports whether iddoor appears in the table's first column. A null table or a bad row makes
    /// it return false.
    /// </summary>
    protected static bool CheckAlarmDoorUnderVisualMap(DataTable dt, string iddoor)
    {
      try
      {
        for (int i = 0; i <= dt.Rows.Count - 1; i++)
        {
          if (dt.Rows[i][0].ToString() == iddoor)
          {
            return true;
          }
        }

        return false;
      }
      catch
      {
        return false;
      }
    }

    protected static string GetStopAlarmSendServerMsg(string idDoor)
    {
      // The trailing ServerSplitChar lets callers concatenate several messages and then strip the
      // last separator.
      return Client.Client_StopAlarm(SystemSettings.SystemUserID, idDoor) + ServerSplitChar;
    }
  }
}
