using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The SMTP account that the system's e-mails go out through, from the system settings
        /// SMTPUsername, SMTPPassword, SMTPServer, SMTPPort and SMTPSSLRequired ("1" when SSL is
        /// required); empty where a setting is not set.
        /// </summary>
        public static void GetSystemEventEmailSMTP(ref string sUsername, ref string sPassword, ref string sServer, ref string sPort, ref string sSSLRequired)
        {
            using (DataTable dt = GetAllSystemSettings())
            {
                sUsername = GetDataTableValue_Settings(dt, "SMTPUsername");
                sPassword = GetDataTableValue_Settings(dt, "SMTPPassword");
                sServer = GetDataTableValue_Settings(dt, "SMTPServer");
                sPort = GetDataTableValue_Settings(dt, "SMTPPort");
                sSSLRequired = GetDataTableValue_Settings(dt, "SMTPSSLRequired");
            }
        }

        /// <summary>The e-mail recipients of the system's events: ID, name and address, in that order.</summary>
        public static DataTable GetAllSystemEventEmailRecipient()
        {
            return GetAllSystemEmail();
        }

        /// <summary>The system users who get the push notifications of an event priority (UserID).</summary>
        public static DataTable GetAllSystemUserByPriority(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT UserID FROM systemeventpush WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Adds a system user to the push notification recipients of an event priority.</summary>
        public static bool InsertSystemEventAlarmPushNotification(string sPriority, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemeventpush (Priority, UserID) VALUES (@priority, @userid)",
                Params("@priority", clsCommon.ToInt(sPriority), "@userid", (sUserID ?? string.Empty).Trim()));
        }

        /// <summary>Removes every push notification recipient of an event priority.</summary>
        public static bool RemoveSystemEventAlarmPushNotification(string sPriority)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventpush WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The text of a numbered key in the chosen language; the key itself when no language has it.</summary>
        public static string PopulateMultilangual(int iKey)
        {
            return PopulateMultilangual(iKey.ToString());
        }

        /// <summary>The e-mail recipients (RecipientID) of the alarms of an event priority.</summary>
        public static DataTable GetSystemEventEmailRecipientByPriority(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT RecipientID FROM systemeventemail WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Adds an e-mail recipient to the alarms of an event priority.</summary>
        public static bool InsertSystemEventAlarmEmail(string sPriority, string sRecipientID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemeventemail (Priority, RecipientID) VALUES (@priority, @id)",
                Params("@priority", clsCommon.ToInt(sPriority), "@id", clsCommon.ToInt(sRecipientID)));
        }

        /// <summary>Removes every e-mail recipient of the alarms of an event priority.</summary>
        public static bool RemoveSystemEventAlarmEmail(string sPriority)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemeventemail WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>The alarm e-mail of an event priority: its title (EMAIL_TITLE) and its message, HTML-encoded (EMAIL_MSG); no row when none is stored.</summary>
        public static DataTable GetSystemEventPriorityEmailDetails(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT EMAIL_TITLE, EMAIL_MSG FROM systemeventpriorityemail WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }

        /// <summary>Stores the title and message (kept HTML-encoded) of the alarm e-mail of an event priority.</summary>
        public static bool UpdateSystemEventPriorityEmailDetails(string sPriority, string sTitle, string sMessage)
        {
            Dictionary<string, object> dictParams = Params("@priority", clsCommon.ToInt(sPriority), "@title", sTitle ?? string.Empty, "@msg", WebUtility.HtmlEncode(sMessage ?? string.Empty));
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM systemeventpriorityemail WHERE Priority = @priority", dictParams) == "0")
                return clsCommon.SQLUpdateCommand("INSERT INTO systemeventpriorityemail (Priority, EMAIL_TITLE, EMAIL_MSG) VALUES (@priority, @title, @msg)", dictParams);
            return clsCommon.SQLUpdateCommand("UPDATE systemeventpriorityemail SET EMAIL_TITLE = @title, EMAIL_MSG = @msg WHERE Priority = @priority", dictParams);
        }

        /// <summary>
        /// Puts the texts of a window's controls (the element and everything under it) into the
        /// chosen language: each text block's text and each control's text content or header is
        /// taken as a key.
        /// </summary>
        public static void PopulateMultilangual(object element)
        {
            switch (element)
            {
                case System.Windows.Controls.TextBlock textBlock when !string.IsNullOrEmpty(textBlock.Text):
                    textBlock.Text = PopulateMultilangual(textBlock.Text);
                    break;
                case System.Windows.Controls.HeaderedContentControl headered when headered.Header is string header && header.Length > 0:
                    headered.Header = PopulateMultilangual(header);
                    break;
                case System.Windows.Controls.ContentControl control when control.Content is string content && content.Length > 0:
                    control.Content = PopulateMultilangual(content);
                    break;
            }
            if (element is System.Windows.DependencyObject dependencyObject)
                foreach (object child in System.Windows.LogicalTreeHelper.GetChildren(dependencyObject))
                    PopulateMultilangual(child);
        }

        /// <summary>Puts the texts of a window's controls into the chosen language (PopulateMultilangual of the element).</summary>
        public static void TranslateControl(object element)
        {
            PopulateMultilangual(element);
        }

        /// <summary>
        /// A tree node whose header holds a check box (when hasCheckBox; checked as given, and
        /// enabled as given), the image and the text, with no menu to delete it.
        /// </summary>
        public static System.Windows.Controls.TreeViewItem CreateTreeViewRootItemNoDelete(string text, string imagePath, bool hasCheckBox, bool isChecked, bool isEnabled)
        {
            System.Windows.Controls.StackPanel header = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            if (hasCheckBox)
                header.Children.Add(new System.Windows.Controls.CheckBox { IsChecked = isChecked, IsEnabled = isEnabled, VerticalAlignment = System.Windows.VerticalAlignment.Center });
            header.Children.Add(new System.Windows.Controls.Image { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath)), Width = 16, Height = 16, Margin = new System.Windows.Thickness(5, 0, 5, 0) });
            header.Children.Add(new System.Windows.Controls.TextBlock { Text = text, VerticalAlignment = System.Windows.VerticalAlignment.Center });
            return new System.Windows.Controls.TreeViewItem { Header = header };
        }

        /// <summary>The check box in a tree node's header; null when it has none.</summary>
        public static System.Windows.Controls.CheckBox GetChildCheckBox(System.Windows.Controls.TreeViewItem node)
        {
            if (node?.Header is System.Windows.Controls.Panel header)
                foreach (object child in header.Children)
                    if (child is System.Windows.Controls.CheckBox checkBox)
                        return checkBox;
            return null;
        }

        /// <summary>Gives every node under the node the state of the node's own check box.</summary>
        public static void CheckAllchilds(System.Windows.Controls.TreeViewItem node)
        {
            bool? state = GetChildCheckBox(node)?.IsChecked;
            foreach (object item in node.Items)
            {
                if (item is System.Windows.Controls.TreeViewItem child)
                {
                    System.Windows.Controls.CheckBox checkBox = GetChildCheckBox(child);
                    if (checkBox != null) checkBox.IsChecked = state;
                    CheckAllchilds(child);
                }
            }
        }

        /// <summary>
        /// For a node whose check box is about to take the state isChecked (its callers run
        /// before the box toggles): each node above it is checked when all its children are,
        /// unchecked when none is, else indeterminate.
        /// </summary>
        public static void SetParentToIndeterminate(System.Windows.Controls.TreeViewItem node, bool isChecked)
        {
            System.Windows.Controls.TreeViewItem origin = node;
            for (System.Windows.Controls.TreeViewItem parent = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(node) as System.Windows.Controls.TreeViewItem ?? node.Parent as System.Windows.Controls.TreeViewItem;
                 parent != null;
                 parent = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(parent) as System.Windows.Controls.TreeViewItem ?? parent.Parent as System.Windows.Controls.TreeViewItem)
            {
                bool all = true, none = true;
                foreach (object item in parent.Items)
                {
                    bool? state = item == origin ? isChecked : GetChildCheckBox(item as System.Windows.Controls.TreeViewItem)?.IsChecked;
                    all &= state == true;
                    none &= state == false;
                }
                System.Windows.Controls.CheckBox checkBox = GetChildCheckBox(parent);
                if (checkBox != null) checkBox.IsChecked = all ? true : none ? (bool?)false : null;
            }
        }

        /// <summary>The content of the command queued for the application server under that ID.</summary>
        public static string GetCmdContentByID(string sCmdID)
        {
            return clsSQL.ClientCmd_GetCmdCommand(sCmdID);
        }

        /// <summary>
        /// The fields of the server's VMS activation reply, as it sends them comma-separated:
        /// product key, activation key, hardware ID, date, version.
        /// </summary>
        public static string[] GetVMSActivationDetails(string sContent)
        {
            return (sContent ?? string.Empty).Split(',');
        }

        /// <summary>
        /// Checks a VMS activation key against the product key and hardware ID: 0 when valid, -1
        /// for a trial key whose period has lapsed, else the reason it is refused (1 no product
        /// key, 2 a key not of three parts "xxx-xxx-xxx", 3 a key that can't be verified). No key
        /// can be verified here, so every key is refused.
        /// </summary>
        public static int VMS_IsValidActivationKey(string sProductKey, string sActivationKey, string sHardwareID, string sVersion, string sExpiredDate)
        {
            if (string.IsNullOrWhiteSpace(sProductKey))
                return ACTIVATION_NO_SERIAL;
            string[] arrKey = (sActivationKey ?? string.Empty).Split('-');
            if (arrKey.Length != 3 || Array.Exists(arrKey, s => s.Trim() == string.Empty))
                return ACTIVATION_BAD_KEY_FORM;
            return ACTIVATION_NOT_VERIFIED;
        }

        /// <summary>
        /// Activates the VMS online with the licence server. No licence server answers here, so
        /// the activation is refused: false, with the reason in iErrorCode.
        /// </summary>
        public static bool ActivateVMS(string sHardwareID, string sProductKey, ref int iErrorCode)
        {
            iErrorCode = string.IsNullOrWhiteSpace(sProductKey) ? ACTIVATION_NO_SERIAL : ACTIVATION_SERVER_REFUSED;
            return false;
        }

        /// <summary>
        /// Activates the VMS with a key entered by hand: only a key that VMS_IsValidActivationKey
        /// accepts activates it, so here none does; false, with the reason in iErrorCode.
        /// </summary>
        public static bool ActivateVMS_Offline(string sHardwareID, string sProductKey, string sActivationKey, ref int iErrorCode)
        {
            iErrorCode = VMS_IsValidActivationKey(sProductKey, sActivationKey, sHardwareID, string.Empty, string.Empty);
            return iErrorCode == 0;
        }
    }
}
