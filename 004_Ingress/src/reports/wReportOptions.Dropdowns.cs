/*
 * Fills the report-options window's dropdowns, then copies the user's choices into the shared
 * objReportOptions object. LoadDropdownlist loads the report list from Function.GetAllReportObject
 * into the objAllReports field and removes the reports the filter picks out. It then translates,
 * sorts and groups the remaining reports and fills the fixed choice lists and the database-backed
 * module list. LoadDropdownlistOrderBy and LoadDateControl fill the sort-order list and the
 * run-time text. InitObjectClass reads the controls back into objReportOptions, so it needs the
 * load methods to have run first, because it calls ToString on several SelectedItem values that
 * those methods set.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ingress.lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace Ingress.reports
{
	public partial class wReportOptions : DXWindow
	{
		/// <summary>
		/// Stores the caller's table in the dtData field. Only the reference is assigned, so later
		/// changes made by the caller to that table are seen through dtData.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadAddFromReport(DataTable dtData)
		{
			this.dtData = dtData;
		}

		/// <summary>
		/// Replaces the order-by choices with the given strings and preselects the first one. If no
		/// strings are passed, the list is left empty with nothing selected. Exceptions are
		/// swallowed, so a failure part-way leaves the list partly filled and shows no error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDropdownlistOrderBy(params string[] arrayOrder)
		{
			try
			{
				// Clearing first keeps repeated calls from piling up duplicate entries.
				this.cboOrderBy.Items.Clear();
				foreach (string item in arrayOrder)
				{
					this.cboOrderBy.Items.Add(item);
				}
				// Guards the arrayOrder[0] access, which would throw on an empty params array.
				if (arrayOrder.Length > 0)
				{
					((LookUpEditBase)this.cboOrderBy).SelectedItem = arrayOrder[0];
					((TextEditBase)this.cboOrderBy).Text = arrayOrder[0];
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds every dropdown in the window in one pass: reports, data range, repeat interval,
		/// access type, module, direction, operator and visitor report output. Each list except the
		/// report list ends with its first entry selected. On the report list, SelectedIndex is set
		/// to 0 after grouping.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDropdownlist()
		{
			// All loading sits in one try with an empty catch. If any step throws, every dropdown
			// after that step stays unfilled and the user sees no error.
			try
			{
				((LookUpEditBase)this.cboReportName).ItemsSource = null;
				// The bound source and the direct items are both reset, so nothing from an earlier
				// load stays in the report combo.
				this.cboReportName.Items.Clear();
				// objAllReports is reassigned from the call; the filtering below removes entries
				// from this same list in place.
				objAllReports = Function.GetAllReportObject();
				// This Where selects the reports to drop, not to keep: a true result marks the
				// report for removal. ToList runs the query to completion before the loop below
				// removes items, because changing objAllReports while its query is still being
				// enumerated would throw InvalidOperationException.
				List<ReportModel> list = objAllReports.Where(delegate(ReportModel c)
				{
					int result;
					// Reports 61 and 62 give 0 here, so they are never marked for removal.
					if (c.ReportID != 61 && c.ReportID != 62)
					{
						var navigationService = ViewModelBase.NavigationService;
						// With no navigation service, every report other than 61 and 62 is marked
						// for removal.
						if (navigationService == null)
						{
							result = 1;
						}
						else
						{
							// A report is kept when the user has the view_report permission for
							// its ID or is an admin. A null IsAdmin counts as false. Example: ID
							// 5, IsValidFormType false, IsAdmin null gives (0 | 0) == 0, so result
							// 1 and the report is removed; with IsAdmin true it gives (0 | 1) == 0
							// false, so result 0 and the report is kept.
							int num = navigationService.IsValidFormType(c.ReportID.ToString(), "view_report") ? 1 : 0;
							bool? flag = navigationService.IsAdmin;
							bool valueOrDefault = flag.GetValueOrDefault();
							result = ((num | (valueOrDefault ? 1 : 0)) == 0 ? 1 : 0);
						}
					}
					else
					{
						result = 0;
					}
					// The byte cast has no effect for 0 or 1; this is simply result != 0.
					return (byte)result != 0;
				}).Select(delegate(ReportModel c)
				{
					// Runs on each report the filter picked. For report 91 it replaces the text
					// "Delux" in the name with the translated word at index 1188.
					if (c.ReportID == 91)
					{
						c.ReportName = c.ReportName.Replace("Delux", clsFuncs.PopulateMultilangual((string)global::Language.return_words_sorted_by_idx(1188)));
					}
					return c;
				})
					.ToList();
				// The items in list are the same objects taken from objAllReports, so each one is
				// found and removed.
				foreach (ReportModel item in list)
				{
					objAllReports.Remove(item);
				}

				// Translates the name and type of each remaining report in place on the shared
				// objects.
				for (int i = 0; i < objAllReports.Count; i++)
				{
					objAllReports[i].ReportName = clsFuncs.PopulateMultilangual(objAllReports[i].ReportName);
					objAllReports[i].ReportType = clsFuncs.PopulateMultilangual(objAllReports[i].ReportType);
				}
				// Sorts by report type ID, then by report ID. Example: type 1/ID 10 comes before
				// type 2/ID 3. The query is deferred and runs when the collection view enumerates
				// it.
				IOrderedEnumerable<ReportModel> orderedEnumerable = from c in objAllReports
					orderby c.ReportTypeID, c.ReportID
					select c;

				// Wraps the sorted reports in their default collection view and adds a group on
				// one property, so the combo shows grouped entries. Display and value members come
				// from the UTF-8 strings below. SelectedIndex 0 then picks the first item of the
				// sorted view.
				ICollectionView itemsSource = (ICollectionView)CollectionViewSource.GetDefaultView(orderedEnumerable);
				itemsSource.GroupDescriptions.Add(new PropertyGroupDescription(Encoding.UTF8.GetString((byte[])(object)new byte[9]
				{
					125,
					181,
					142,
					132,
					227,
					204,
					195,
					190,
					253
				})));
				((LookUpEditBase)this.cboReportName).ItemsSource = itemsSource;
				((LookUpEditBase)this.cboReportName).DisplayMember = Encoding.UTF8.GetString((byte[])(object)new byte[20]
				{
					79,
					125,
					186,
					204,
					172,
					187,
					174,
					191,
					143,
					172,
					224,
					200,
					249,
					139,
					141,
					160,
					152,
					168,
					163,
					248
				});
				((LookUpEditBase)this.cboReportName).ValueMember = Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					218,
					234,
					237,
					133,
					157,
					159,
					172,
					244,
					228,
					202,
					219,
					166,
					225,
					234
				});
				((LookUpEditBase)this.cboReportName).SelectedIndex = 0;
				// Eight translated data-range choices. InitObjectClass saves the selected entry's
				// text, not its position, so the saved value depends on the current translation.
				this.cboData.Items.Clear();
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[8]
				{
					224,
					227,
					157,
					142,
					194,
					192,
					201,
					244
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[7]
				{
					129,
					154,
					193,
					132,
					163,
					189,
					252
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[5]
				{
					243,
					218,
					237,
					167,
					169
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[6]
				{
					129,
					149,
					197,
					218,
					219,
					253
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[6]
				{
					252,
					217,
					204,
					220,
					237,
					141
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[6]
				{
					143,
					155,
					199,
					219,
					219,
					238
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[6]
				{
					130,
					157,
					192,
					218,
					214,
					224
				})));
				this.cboData.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[9]
				{
					217,
					160,
					139,
					131,
					239,
					165,
					211,
					188,
					239
				})));
				((LookUpEditBase)this.cboData).SelectedIndex = 0;
				// Thirty-two translated repeat-interval choices built from byte strings, followed
				// by fourteen from key strings, for forty-six in all. Only the selected text is
				// saved (see InitObjectClass), so changing the order changes nothing stored, but
				// changing a translation does.
				this.cboEvery.Items.Clear();
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[3]
				{
					207,
					152,
					204
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					219,
					225,
					202,
					170,
					214,
					212,
					211,
					222,
					214,
					217,
					176,
					220,
					196,
					232
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					179,
					229,
					212,
					177,
					235,
					245,
					194,
					161,
					243,
					157,
					145,
					147,
					243,
					239,
					250,
					133,
					186,
					252
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					178,
					212,
					196,
					188,
					219,
					233,
					138,
					213,
					248,
					148,
					171,
					180,
					233,
					185,
					193,
					217
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					188,
					180,
					193,
					217,
					160,
					170,
					251,
					141,
					214,
					139,
					134,
					131,
					210,
					130,
					145,
					229,
					130,
					249
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[22]
				{
					159,
					188,
					243,
					192,
					242,
					210,
					191,
					247,
					153,
					169,
					237,
					208,
					233,
					174,
					226,
					206,
					234,
					237,
					135,
					238,
					192,
					227
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					245,
					187,
					130,
					209,
					219,
					134,
					205,
					171,
					172,
					170,
					167,
					137,
					238,
					235
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					253,
					225,
					202,
					165,
					248,
					204,
					167,
					197,
					166,
					156,
					251,
					165
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					224,
					199,
					231,
					173,
					217,
					159,
					186,
					212,
					209,
					247,
					251,
					221,
					140,
					214,
					180,
					184
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					172,
					218,
					230,
					213,
					161,
					156,
					139,
					197,
					244,
					220,
					130,
					248,
					165,
					183
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[10]
				{
					230,
					158,
					173,
					130,
					183,
					185,
					239,
					229,
					223,
					210
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[10]
				{
					194,
					138,
					131,
					250,
					156,
					240,
					156,
					208,
					166,
					251
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[10]
				{
					151,
					195,
					244,
					165,
					219,
					177,
					206,
					248,
					194,
					154
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					234,
					132,
					199,
					176,
					162,
					156,
					204,
					162,
					166,
					137,
					243,
					222
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					146,
					128,
					156,
					129,
					163,
					151,
					193,
					159,
					169,
					197,
					166,
					202
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					240,
					229,
					147,
					238,
					214,
					240,
					229,
					192,
					170,
					161,
					179,
					240,
					197,
					246,
					177,
					191
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					162,
					128,
					208,
					156,
					242,
					146,
					146,
					238,
					181,
					234,
					202,
					188,
					218,
					243,
					147,
					140
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					183,
					225,
					253,
					219,
					157,
					154,
					170,
					153,
					238,
					250,
					177,
					244,
					189,
					177,
					159,
					202
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					129,
					175,
					252,
					193,
					180,
					147,
					253,
					242,
					214,
					239,
					130,
					152,
					225,
					196,
					217,
					177
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					235,
					130,
					131,
					131,
					132,
					223,
					150,
					129,
					162,
					240,
					239,
					226,
					243,
					144
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					132,
					201,
					213,
					223,
					213,
					206,
					250,
					254,
					170,
					170,
					247,
					128,
					208,
					193
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					164,
					133,
					210,
					133,
					176,
					202,
					193,
					133,
					162,
					239,
					194,
					140,
					222,
					179
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					204,
					237,
					193,
					236,
					164,
					219,
					142,
					201,
					149,
					146,
					207,
					234,
					225,
					238,
					250,
					152,
					238,
					184
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					146,
					193,
					174,
					234,
					132,
					250,
					143,
					247,
					156,
					169,
					253,
					242
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					164,
					194,
					208,
					151,
					251,
					179,
					245,
					233,
					150,
					130,
					219,
					242,
					146,
					214
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					180,
					197,
					169,
					203,
					255,
					238,
					150,
					143,
					211,
					234,
					183,
					202,
					253,
					141
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					243,
					192,
					185,
					193,
					128,
					133,
					134,
					187,
					150,
					246,
					209,
					209
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					150,
					250,
					212,
					205,
					202,
					179,
					221,
					205,
					204,
					223,
					195,
					212
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					252,
					225,
					183,
					171,
					238,
					210,
					224,
					200,
					142,
					157,
					135,
					150,
					157,
					217
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					150,
					238,
					168,
					142,
					228,
					166,
					131,
					169,
					224,
					133,
					193,
					225,
					191,
					170,
					235,
					154,
					254,
					190
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					209,
					210,
					131,
					197,
					130,
					137,
					154,
					210,
					218,
					200,
					139,
					210,
					219,
					218,
					252,
					248,
					222,
					139
				})));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[16]
				{
					254,
					137,
					190,
					184,
					220,
					140,
					145,
					238,
					237,
					208,
					158,
					136,
					186,
					224,
					181,
					232
				})));
				// The remaining choices are passed as keys every_option_33 to every_option_46,
				// continuing the numbering after the thirty-two entries above.
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_33"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_34"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_35"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_36"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_37"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_38"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_39"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_40"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_41"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_42"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_43"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_44"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_45"));
				this.cboEvery.Items.Add(clsFuncs.PopulateMultilangual("every_option_46"));
				((LookUpEditBase)this.cboEvery).SelectedIndex = 0;
				// The access type offers the English and Chinese field values, with English
				// preselected both as the item and as the shown text.
				this.cboAccessType.Items.Clear();
				this.cboAccessType.Items.Add(English);
				this.cboAccessType.Items.Add(Chinese);
				((LookUpEditBase)this.cboAccessType).SelectedItem = English;
				((TextEditBase)this.cboAccessType).Text = English;
				// The module list starts with an empty entry, so "no module" is the default at
				// SelectedIndex 0. Because InitObjectClass reads DisplayText, that entry is saved
				// as "".
				this.cboModule.Items.Clear();
				List<ModuleName> list2 = new List<ModuleName>();
				list2.Add(new ModuleName
				{
					sModuleName = "",
					iModuleName = ""
				});
				// The using block disposes the module table after the loop. Column 0 becomes the
				// module id and column 1 the translated name.
				using (DataTable allModules = clsFuncs.GetAllModules())
				{
					// i <= Count - 1 is the same as i < Count. With zero rows, only the empty
					// entry remains.
					for (int i = 0; i <= allModules.Rows.Count - 1; i++)
					{
						list2.Add(new ModuleName
						{
							iModuleName = allModules.Rows[i][0].ToString(),
							sModuleName = clsFuncs.PopulateMultilangual(allModules.Rows[i][1].ToString())
						});
					}
				}
				((LookUpEditBase)this.cboModule).ItemsSource = list2;
				((LookUpEditBase)this.cboModule).DisplayMember = Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					112,
					168,
					208,
					206,
					253,
					152,
					139,
					134,
					224,
					133,
					196,
					165
				});
				((LookUpEditBase)this.cboModule).ValueMember = Encoding.UTF8.GetString((byte[])(object)new byte[11]
				{
					136,
					192,
					192,
					179,
					230,
					161,
					138,
					146,
					210,
					220,
					173
				});
				((LookUpEditBase)this.cboModule).SelectedIndex = 0;
				// The two translated direction choices; the first is preselected as both item and
				// text.
				string text = clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[8]
				{
					142,
					171,
					230,
					215,
					145,
					247,
					216,
					243
				}));
				string text2 = clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[12]
				{
					220,
					197,
					234,
					244,
					245,
					252,
					128,
					201,
					234,
					143,
					193,
					202
				}));
				this.cboDirection.Items.Clear();
				this.cboDirection.Items.Add(text);
				this.cboDirection.Items.Add(text2);
				((LookUpEditBase)this.cboDirection).SelectedItem = text;
				((TextEditBase)this.cboDirection).Text = text;
				// The operator choices are three fixed two-byte strings bound as ItemsSource, not
				// translated, with the first selected. InitObjectClass reads EditValue and falls
				// back to another fixed string when it is null.
				List<string> list3 = new List<string>
				{
					Encoding.UTF8.GetString((byte[])(object)new byte[2]
					{
						147,
						163
					}),
					Encoding.UTF8.GetString((byte[])(object)new byte[2]
					{
						168,
						182
					}),
					Encoding.UTF8.GetString((byte[])(object)new byte[2]
					{
						168,
						163
					})
				};
				((LookUpEditBase)this.cboOperator).ItemsSource = list3;
				((LookUpEditBase)this.cboOperator).SelectedIndex = 0;
				// Three translated choices for the visitor report output, with the first
				// preselected.
				this.cboVReportOutput.Items.Clear();
				this.cboVReportOutput.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[18]
				{
					177,
					192,
					244,
					194,
					177,
					205,
					218,
					167,
					217,
					243,
					195,
					234,
					236,
					190,
					161,
					250,
					159,
					242
				})));
				this.cboVReportOutput.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					134,
					151,
					173,
					236,
					216,
					182,
					225,
					238,
					225,
					157,
					181,
					233,
					211,
					188
				})));
				this.cboVReportOutput.Items.Add(clsFuncs.PopulateMultilangual(Encoding.UTF8.GetString((byte[])(object)new byte[14]
				{
					149,
					163,
					252,
					171,
					168,
					149,
					228,
					251,
					156,
					209,
					196,
					237,
					206,
					247
				})));
				((LookUpEditBase)this.cboVReportOutput).SelectedIndex = 0;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets txtRuntime.Text to one of two fixed 40-byte UTF-8 strings, chosen by the system
		/// time format.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDateControl()
		{
			// The 24-hour setting takes the first string; every other format value takes the
			// second.
			if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
			{
				this.txtRuntime.Text = Encoding.UTF8.GetString((byte[])(object)new byte[40]
				{
					12,
					154,
					184,
					239,
					225,
					239,
					166,
					128,
					128,
					195,
					238,
					155,
					215,
					187,
					191,
					201,
					216,
					165,
					128,
					128,
					226,
					215,
					178,
					179,
					136,
					155,
					136,
					137,
					132,
					139,
					133,
					140,
					129,
					142,
					130,
					134,
					128,
					247,
					228,
					253
				});
			}
			else
			{
				this.txtRuntime.Text = Encoding.UTF8.GetString((byte[])(object)new byte[40]
				{
					20,
					147,
					194,
					233,
					244,
					155,
					164,
					128,
					128,
					133,
					188,
					135,
					170,
					211,
					242,
					141,
					205,
					175,
					128,
					128,
					242,
					251,
					252,
					245,
					148,
					149,
					166,
					165,
					168,
					167,
					169,
					170,
					173,
					174,
					171,
					158,
					180,
					241,
					186,
					221
				});
			}
		}

		/// <summary>
		/// Copies the current control values into objReportOptions. This method has no try/catch,
		/// so a null SelectedItem on cboData, cboEvery, cboAccessType or cboDirection throws to the
		/// caller. LoadDropdownlist sets those selections, so it must run before this method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void InitObjectClass()
		{
			// With an empty iReportID, the schedule fields are blanked instead of read from the
			// controls. The option fields below are filled in both cases.
			if (iReportID == "")
			{
				objReportOptions.ReportName = "";
				objReportOptions.Data = "";
				objReportOptions.Desc = "";
				objReportOptions.Enabled = "";
				objReportOptions.Every = "";
				objReportOptions.Runtime = "";
				objReportOptions.StartRun = "";
			}
			else
			{
				// Text values are trimmed before saving, so input that is only spaces is stored as
				// an empty string.
				objReportOptions.ReportName = ((TextEditBase)this.cboReportName).Text.Trim();
				objReportOptions.Data = ((LookUpEditBase)this.cboData).SelectedItem.ToString();
				objReportOptions.Desc = ((TextEditBase)this.txtDesc).Text.Trim();
				// The enabled flag passes through the class's GetCheckBoxValue and GetYesNoDesc
				// helpers. Run time and start run come from the helper methods of this class.
				objReportOptions.Enabled = GetYesNoDesc(GetCheckBoxValue(this.cboEnabled));
				objReportOptions.Every = ((LookUpEditBase)this.cboEvery).SelectedItem.ToString();
				objReportOptions.Runtime = GetRunTime();
				objReportOptions.StartRun = GetStartRun();
			}
			// Designation comes from the cboDesignation control's ReturnSelectedString, not from a
			// selected item.
			objReportOptions.Opt_designation = cboDesignation.ReturnSelectedString;
			objReportOptions.Opt_access_type = ((LookUpEditBase)this.cboAccessType).SelectedItem.ToString();
			objReportOptions.Opt_clocking_count = GetYesNoDesc(this.chkClockingCount);
			objReportOptions.Opt_device = ((TextEditBase)this.txtDevice).Text.Trim();
			objReportOptions.Opt_direction = ((LookUpEditBase)this.cboDirection).SelectedItem.ToString();
			objReportOptions.Opt_door = ((TextEditBase)this.txtDoor).Text.Trim();
			objReportOptions.Opt_duty_user = GetYesNoDesc(this.chkUser);
			objReportOptions.Opt_event = ((TextEditBase)this.txtEvent).Text.Trim();
			objReportOptions.Opt_groupby = GetYesNoDesc(this.chkGroupBy);
			objReportOptions.Opt_groupbyroster = GetYesNoDesc(this.chkGroupByRoster);
			objReportOptions.Opt_in_out_clocking = GetYesNoDesc(this.chkInOutClocking);
			objReportOptions.Opt_incompletepair = GetYesNoDesc(this.chkIncompletePair);
			objReportOptions.Opt_detailedshort = GetYesNoDesc(this.chkDetailedShort);
			objReportOptions.Opt_leavetype = ((TextEditBase)this.txtLeaveType).Text.Trim();
			// The module is saved by its translated display name, not by its id value member.
			objReportOptions.Opt_module = ((BaseEdit)this.cboModule).DisplayText.Trim();
			objReportOptions.Opt_orderby = ((TextEditBase)this.cboOrderBy).Text.Trim();
			objReportOptions.Opt_ori_clocking = GetYesNoDesc(this.chkOriClocking);
			objReportOptions.Opt_rate_hour = GetYesNoDesc(this.chkRateHr);
			objReportOptions.Opt_remark = GetYesNoDesc(this.chkRemark);
			objReportOptions.Opt_roster = ((TextEditBase)this.txtGroupDutyRoster).Text.Trim();
			objReportOptions.Opt_sche_count = GetYesNoDesc(this.chkScheduleCount);
			objReportOptions.Opt_schedule = ((TextEditBase)this.txtSchedule).Text.Trim();
			objReportOptions.Opt_show_device_zone = GetYesNoDesc(this.chkShowDevice);
			objReportOptions.Opt_group_by_door = GetYesNoDesc(this.chkGroupByDoor);
			objReportOptions.Opt_show_all_users = GetYesNoDesc(this.chkShowAllUsers);
			objReportOptions.Opt_disable_page_break = GetYesNoDesc(this.chkDisablePageBreak);
			objReportOptions.Opt_detailed_summary = GetYesNoDesc(this.chkShowSummary);
			// User and department are both taken from the single txtUserDept box, so they always
			// hold the same text.
			objReportOptions.Opt_user = ((TextEditBase)this.txtUserDept).Text.Trim();
			objReportOptions.Opt_department = ((TextEditBase)this.txtUserDept).Text.Trim();
			objReportOptions.Opt_work_done_in_days = GetYesNoDesc(this.chkWorkDoneInDays);
			objReportOptions.Opt_work_ot_total = GetYesNoDesc(this.chkWorkOTTotal);
			objReportOptions.Opt_zone_type = ((TextEditBase)this.txtZoneType).Text.Trim();
			objReportOptions.Opt_tardiness_absent = GetYesNoDesc(this.chkAbsent);
			objReportOptions.Opt_tardiness_earlyout = GetYesNoDesc(this.chkEarlyOut);
			objReportOptions.Opt_tardiness_extenedbreak = GetYesNoDesc(this.chkExtendedBreak);
			objReportOptions.Opt_tardiness_latein = GetYesNoDesc(this.chkLateIn);
			objReportOptions.Opt_tardiness_mispunch = GetYesNoDesc(this.chkMissPunch);
			objReportOptions.Opt_tardiness_onleave = GetYesNoDesc(this.chkOnLeave);
			objReportOptions.Opt_tardiness_OT = GetYesNoDesc(this.chkOvertime);
			// reportOptions is just another reference to objReportOptions. The test yields 1 only
			// when IsChecked is true; false or null (indeterminate) yields 0.
			AppLib.Data.model.objReportOptions reportOptions = objReportOptions;
			bool? isChecked = rbAll.IsChecked;
			bool flag = true;
			reportOptions.Opt_tardiness_rball = GetYesNoDesc((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue ? 1 : 0);
			// Falls back to a fixed two-byte string when no operator value is set, so this field
			// is never null.
			objReportOptions.Opt_tardiness_cbooperator = (((object)((BaseEdit)this.cboOperator).EditValue) ?? ((object)Encoding.UTF8.GetString((byte[])(object)new byte[2]
			{
				172,
				167
			}))).ToString().Trim();
			// The total is stored as trimmed text, without any numeric check.
			objReportOptions.Opt_tardiness_total = ((TextEditBase)txtTotal).Text.Trim();
			// Same true-only test as above, for the health-screening "all" radio button.
			AppLib.Data.model.objReportOptions reportOptions2 = objReportOptions;
			isChecked = rbAllH.IsChecked;
			flag = true;
			reportOptions2.Opt_healthscreening_rball = GetYesNoDesc((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue ? 1 : 0);
			objReportOptions.Opt_healthscreening_temperature = GetYesNoDesc(this.chkTemperature);
			objReportOptions.Opt_healthscreening_mask = GetYesNoDesc(this.chkMask);
			objReportOptions.Opt_VMS_CompanyName = ((TextEditBase)this.txtVCompanyName).Text.Trim();
			objReportOptions.Opt_VMS_Email = ((TextEditBase)this.txtVEmail).Text.Trim();
			objReportOptions.Opt_VMS_IDCardLicense = ((TextEditBase)this.txtVIDCardLicense).Text.Trim();
			objReportOptions.Opt_VMS_Mobile = ((TextEditBase)this.txtVMobile).Text.Trim();
			objReportOptions.Opt_VMS_Name = ((TextEditBase)this.txtVName).Text.Trim();
			// Unlike the other combos, a missing selection here is saved as "" rather than
			// throwing.
			objReportOptions.Opt_VMS_ReportOutput = (((LookUpEditBase)this.cboVReportOutput).SelectedItem != null) ? ((LookUpEditBase)this.cboVReportOutput).SelectedItem.ToString() : "";
			// Export format and language come from helper methods of this class.
			objReportOptions.export_format = GetExportFormat();
			objReportOptions.export_language = GetExportLanguage();
		}
	}
}
