/*
 * Static helpers for a WPF screen built with DevExpress editors: they build text blocks, data
 * templates and menu items, set input masks on TextEdit boxes, tidy edited text, find the last
 * checked grid row and fill combo boxes with fixed choice lists. The class keeps no state of its
 * own, so each method acts only on the controls and values passed in, apart from the time-format
 * setting that the mask and time-text helpers read. The callers decide when each helper runs.
 */
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Ingress
{
	internal partial class Defines
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextBlock CreateTextBlock(string text, System.Windows.Media.Color color)
		{
			TextBlock textBlock = new TextBlock();
			textBlock.Text = text;
			textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
			textBlock.TextAlignment = System.Windows.TextAlignment.Center;
			textBlock.Foreground = new System.Windows.Media.SolidColorBrush(color);
			return textBlock;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.DataTemplate CreateHintTemplate(string hintText)
		{
			System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
			System.Windows.FrameworkElementFactory frameworkElementFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextProperty, hintText);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextWrappingProperty, System.Windows.TextWrapping.Wrap);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, System.Windows.TextAlignment.Justify);
			dataTemplate.VisualTree = frameworkElementFactory;
			return dataTemplate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.DataTemplate CreateColoredTextTemplate(string nodeText, System.Windows.Media.Color color)
		{
			System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
			System.Windows.FrameworkElementFactory frameworkElementFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextProperty, nodeText);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.ForegroundProperty, new System.Windows.Media.SolidColorBrush(color));
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextWrappingProperty, System.Windows.TextWrapping.Wrap);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, System.Windows.TextAlignment.Center);
			dataTemplate.VisualTree = frameworkElementFactory;
			return dataTemplate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.DataTemplate CreateSmallTextTemplate(string nodeText)
		{
			System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
			System.Windows.FrameworkElementFactory frameworkElementFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextProperty, nodeText);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.FontSizeProperty, 10.0);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.HeightProperty, 15.0);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextWrappingProperty, System.Windows.TextWrapping.Wrap);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, System.Windows.TextAlignment.Center);
			dataTemplate.VisualTree = frameworkElementFactory;
			return dataTemplate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.DataTemplate CreateSmallColoredTextTemplate(string nodeText, System.Windows.Media.Color color)
		{
			System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
			System.Windows.FrameworkElementFactory frameworkElementFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextProperty, nodeText);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.FontSizeProperty, 10.0);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.HeightProperty, 15.0);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextWrappingProperty, System.Windows.TextWrapping.Wrap);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, System.Windows.TextAlignment.Center);
			frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.ForegroundProperty, new System.Windows.Media.SolidColorBrush(color));
			dataTemplate.VisualTree = frameworkElementFactory;
			return dataTemplate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.DataTemplate CreateCheckEditTemplate(bool isChecked, System.Windows.Input.MouseButtonEventHandler handler)
		{
			System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
			dataTemplate.DataType = typeof(System.Windows.Controls.StackPanel);
			System.Windows.FrameworkElementFactory frameworkElementFactory = new System.Windows.FrameworkElementFactory(typeof(DevExpress.Xpf.Editors.CheckEdit));
			// Naming the element lets code look the CheckEdit up inside an instance of the
			// template.
			frameworkElementFactory.Name = "qm9nKYPICw2LjdTvPPE8";
			// A Preview event tunnels, so the handler sees the left click before the CheckEdit's
			// own mouse handling.
			frameworkElementFactory.AddHandler(System.Windows.UIElement.PreviewMouseLeftButtonDownEvent, handler);
			frameworkElementFactory.SetValue(DevExpress.Xpf.Editors.CheckEdit.IsCheckedProperty, isChecked);
			System.Windows.FrameworkElementFactory frameworkElementFactory2 = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
			frameworkElementFactory2.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
			frameworkElementFactory2.AppendChild(frameworkElementFactory);
			dataTemplate.VisualTree = frameworkElementFactory2;
			return dataTemplate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.Controls.TreeViewItem FindTreeViewItem(System.Windows.DependencyObject obj)
		{
			while ((object)obj != null && !((object)obj is System.Windows.Controls.TreeViewItem))
			{
				obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
			}
			return (object)obj as System.Windows.Controls.TreeViewItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetAttendanceTimeMasks(DevExpress.Xpf.Editors.TextEdit txtDailyEntryDateAttendanceTimeIn, DevExpress.Xpf.Editors.TextEdit txtDailyEntryDateAttendanceTimeOut)
		{
			// The 12-hour setting uses the lower-case hour pattern; every other value of the
			// setting falls to the upper-case pattern in the else branch.
			if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12)
			{
				txtDailyEntryDateAttendanceTimeIn.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
				txtDailyEntryDateAttendanceTimeIn.DisplayFormatString = "hh_mm_ss_tt";
				txtDailyEntryDateAttendanceTimeIn.Mask = "hh_mm_ss_tt";
				txtDailyEntryDateAttendanceTimeOut.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
				txtDailyEntryDateAttendanceTimeOut.DisplayFormatString = "hh_mm_ss_tt";
				txtDailyEntryDateAttendanceTimeOut.Mask = "hh_mm_ss_tt";
				txtDailyEntryDateAttendanceTimeIn.Text = "______________";
				txtDailyEntryDateAttendanceTimeOut.Text = "______________";
			}
			else
			{
				txtDailyEntryDateAttendanceTimeIn.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
				txtDailyEntryDateAttendanceTimeIn.DisplayFormatString = "HH_mm_ss_TT";
				txtDailyEntryDateAttendanceTimeIn.Mask = "HH_mm_ss_TT";
				txtDailyEntryDateAttendanceTimeOut.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
				txtDailyEntryDateAttendanceTimeOut.DisplayFormatString = "HH_mm_ss_TT";
				txtDailyEntryDateAttendanceTimeOut.Mask = "HH_mm_ss_TT";
				txtDailyEntryDateAttendanceTimeIn.Text = "__________";
				txtDailyEntryDateAttendanceTimeOut.Text = "__________";
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetDateTimeMask(DevExpress.Xpf.Editors.TextEdit txtEdit, string sMatch)
		{
			txtEdit.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
			txtEdit.Mask = sMatch;
			txtEdit.DisplayFormatString = sMatch;
			// Lets the editor accept a blank value instead of forcing the mask to be filled in.
			txtEdit.MaskIgnoreBlank = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetRegExMask(DevExpress.Xpf.Editors.TextEdit txtEdit, string sMatch)
		{
			txtEdit.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
			txtEdit.Mask = sMatch;
			txtEdit.DisplayFormatString = sMatch;
			txtEdit.MaskIgnoreBlank = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FixTimeDisplayText(object sender, string sMatch)
		{
			try
			{
				// Leaves at once unless the time-format value is 0 and sMatch equals one of the
				// four listed strings.
				if ((int)AppLib.IngressLib.SystemSettings.TimeFormat != 0 || (!(sMatch == "k0ii6uaxN7QUvWk0NV2") && !(sMatch == "ViwaK3K3YKLGSxS2UKz") && !(sMatch == "HALaxHShZy5HsPF8Zxy") && !(sMatch == "RWYaOHJwfzVXgiax23Z")))
				{
					return;
				}
				// A sender that is not a TextEdit gives null here; the exception that follows is
				// swallowed by the empty catch, and the text stays as it was.
				DevExpress.Xpf.Editors.TextEdit textEdit = sender as DevExpress.Xpf.Editors.TextEdit;
				string text = textEdit.DisplayText;
				if (sMatch == "_chkW_check" || sMatch == "_chkW_uncheck")
				{
					text = text.Replace("zwCa7Xe9irYB8ErHT0s", "tfKEwNxYgWphlCMUAV8");
					textEdit.Text = text;
				}
				else if (sMatch == "_chkO_check" || sMatch == "_chkO_uncheck")
				{
					text = text.Replace("ZWqCF8iQwjUV802yr70", "Y45GHNTPXuzZqZ1AwDi");
					textEdit.Text = text;
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ValidateHours(DevExpress.Xpf.Editors.TextEdit sender, string sMatch)
		{
			if (sender.Text.Trim() != string.Empty)
			{
				double num = AppLib.lib.clsCommon.ToDouble(sender.Text.Trim());
				if (num > 24.0)
				{
					sender.Text = "";
				}
				else if (num < 10.0 && sender.Text.Length == 5)
				{
					// For example, a five-character text such as "09.50" whose value is below 10
					// becomes "9.50".
					sender.Text = sender.Text.Remove(0, 1);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void NormalizeInteger(DevExpress.Xpf.Editors.TextEdit sender)
		{
			int num = 0;
			num = ((!string.IsNullOrEmpty(sender.Text.Trim())) ? AppLib.lib.clsCommon.ToInt(sender.Text.Trim()) : 0);
			sender.Text = ((num == 0 || string.IsNullOrEmpty(num.ToString())) ? string.Empty : num.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FixMaskedText(string sMatch, object sender)
		{
			try
			{
				if (sMatch == "_mtb100" || sMatch == "_mtb100_2")
				{
					// As in FixTimeDisplayText, a sender that is not a TextEdit ends in the
					// swallowed catch, with no change made.
					DevExpress.Xpf.Editors.TextEdit textEdit = sender as DevExpress.Xpf.Editors.TextEdit;
					string text = textEdit.Text;
					text = text.Replace("iTWpNxcwzHJJlGi4Gbw", "QgXDXZ8ftpyq6Hr4bhO");
					textEdit.Text = text;
				}
				else if (sMatch == "_mtbETC101" || sMatch == "_mtb101_2")
				{
					DevExpress.Xpf.Editors.TextEdit textEdit2 = sender as DevExpress.Xpf.Editors.TextEdit;
					string text2 = textEdit2.Text;
					text2 = text2.Replace("flqziGvHnatXfZA5uZ7", "XSnWkv9AJ1zrv9JNYgR");
					textEdit2.Text = text2;
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetLastCheckedRowHandle(DevExpress.Xpf.Grid.GridControl gridControl)
		{
			int result = -1;
			try
			{
				for (int i = 0; i < gridControl.VisibleRowCount; i++)
				{
					int num = gridControl.GetRowHandleByVisibleIndex(i);
					// Group rows carry no cell values, so they are skipped before the flag is
					// read.
					if (!gridControl.IsGroupRowHandle(num))
					{
						// A null cell converts to false; a value that cannot convert throws, and
						// the catch keeps whatever result was found up to that row.
						bool flag = Convert.ToBoolean(gridControl.GetCellValue(num, "a9fLYu9HEmb40J7VQex"));
						if (flag)
						{
							// Later matches overwrite earlier ones, so if visible rows 1 and 3 are
							// both checked, the handle of row 3 is returned.
							result = num;
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void PopulateDateSelections(List<SelectionDate> _dateCollection, DevExpress.Xpf.Editors.ComboBoxEdit cbo)
		{
			_dateCollection = new List<SelectionDate>();
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("CUhx3NL5nXuVC1H5jrT"),
				sValueSelection = "qEzKT1UwaCf1219GQIG"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("jjDbHkKol6vMIM0DmBt"),
				sValueSelection = "quN4etKR0BMO723GKFX"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("fKVWRMFma6W3Scle143"),
				sValueSelection = "p3ZPXZurUI3Nv1OAK6a"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("nhofERMSJhtgGD8QTWr"),
				sValueSelection = "YsLNo11550XrLwP3K6m"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("CMi2EmXNIGwdXa6pXOq"),
				sValueSelection = "T8mORfQDG2uYr6e2GWB"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("RKc63UaE7c8hbLc8g3M"),
				sValueSelection = "bKLwKIKNZwaR3qRIeVU"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("YsR3WXQrZrExuDaC8Ag"),
				sValueSelection = "ulKaegDg3vWXwXCFCqu"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("D6wfP9XXvE9NHfzCYv7"),
				sValueSelection = "w1KcU3XN02AsOH4TtFh"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("FAbB9735q4ld3pvxgRs"),
				sValueSelection = "RItbtg4XeZdSBcz7QUA"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("xLRsfCncU6NWqAyVE1V"),
				sValueSelection = "PhKM3i4DXBttqNDxxlg"
			});
			cbo.ItemsSource = _dateCollection;
			// These member names must match the SelectionDate property names; a renamed property
			// would break the binding without a compile error.
			cbo.ValueMember = "sValueSelection";
			cbo.DisplayMember = "sSelection";
			// Selecting index 0 makes the first entry the default choice right after filling.
			cbo.SelectedIndex = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void PopulatePeriodSelections(List<SelectionDate> _dateCollection, DevExpress.Xpf.Editors.ComboBoxEdit cbo)
		{
			_dateCollection = new List<SelectionDate>();
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("UNrvyPtt8s9m3lla4kj"),
				sValueSelection = "sKbiGCKToppkaHJpbA3"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("nFvQ6knSM4TRHI0uYOW"),
				sValueSelection = "eJqST2uewdXpHrXbXwo"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("EEU78nkhvEj7uuKBxKS"),
				sValueSelection = "JGAJKPKnoPfvKuiJlwM"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("WISsqVI3dz15JHY22gc"),
				sValueSelection = "eQPFhYfyjQA2U8t0OHq"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("ASstm05yROwWt7FyCs0"),
				sValueSelection = "yAlYm0R2VX2ZPhruMbS"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("PpWnEnm7BVmAGZD4p5I"),
				sValueSelection = "lHAmoGo6TJ5CfWuonNV"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("HrsgNmllPTSdAyZrFDQ"),
				sValueSelection = "cpQF3UjEu2G9yA7Acs3"
			});
			_dateCollection.Add(new SelectionDate
			{
				sSelection = AppLib.lib.clsFuncs.PopulateMultilangual("jobTCyldL7Ky7oGac34"),
				sValueSelection = "reKHq8PBvFhtCKt3PJE"
			});
			cbo.ItemsSource = _dateCollection;
			cbo.ValueMember = "sValueSelection";
			cbo.DisplayMember = "sSelection";
			cbo.SelectedIndex = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.Controls.MenuItem CreateMenuItem(string headerCode, System.Windows.RoutedEventHandler handler, bool enabled)
		{
			System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
			// The header is shown exactly as passed; no translation happens here.
			menuItem.Header = headerCode;
			// The handler is attached on each call, so calling twice with the same handler builds
			// two separate items.
			menuItem.Click += handler;
			menuItem.IsEnabled = enabled;
			return menuItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Windows.Controls.MenuItem CreateHeaderMenuItem(string headerCode, bool enabled)
		{
			System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
			menuItem.Header = headerCode;
			menuItem.IsEnabled = enabled;
			return menuItem;
		}
	}
}
