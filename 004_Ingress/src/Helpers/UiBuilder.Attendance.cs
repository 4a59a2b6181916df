using System;
using DevExpress.Xpf.Editors;
using AppLib.lib;

namespace Ingress.Helpers
{
  // The time boxes (HH:mm) of the attendance schedule panels.
  internal partial class UiBuilder
  {
    /// <summary>The roster's tree entry shows its ID in its tooltip, after the given label.</summary>
    public static void SetRosterIdTip(System.Windows.Controls.TreeViewItem item, string id, string label)
    {
      if (item != null) item.ToolTip = label + ": " + id;
    }

    /// <summary>On focus the whole time is selected, so typing replaces it.</summary>
    public static void SelectAllTime(TextEdit txtEdit)
    {
      clsFuncs.TextEditSelectAll(txtEdit);
    }

    /// <summary>On leaving, a time the box holds is written again in the given format; an empty or unreadable box stays as it is.</summary>
    public static void ReformatTime(TextEdit txtEdit, string format)
    {
      if (txtEdit == null || txtEdit.Text.Trim() == string.Empty) return;
      DateTime time;
      if (DateTime.TryParse(clsFuncs.ProcessDateTimeFormat(txtEdit.Text.Trim(), true), out time))
        txtEdit.Text = time.ToString(format);
    }
  }
}
