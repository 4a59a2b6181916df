/*
 * Builds the detail panel for a selected template and keeps the toolbar buttons and the panel's
 * editability in step with the selected tree node. CallTemplateDetailPanel picks one panel type
 * from a status string, stores the new instance in the field for that type, and shows it as the
 * only child of stackPanel1. ShowTreeNodeBarItem and ReloadDetailsEnabled both read the shared
 * static mySelectedItem, whose Tag is cast to an object array. Element 0 separates two kinds of
 * node, and element 3 selects the template type. ReloadDetailsEnabled calls into the field that
 * CallTemplateDetailPanel filled, so the panel for that type must be built first.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AppLib.IngressLib;
using System.Windows.Markup;
using AppLib.Data;
using System.Xaml;
using DevExpress.Xpf.Grid;
using Ingress.Attendance.Payroll;
using DevExpress.Xpf.Core;

namespace Ingress.Attendance
{
	public partial class winTemplate : DXWindow, IComponentConnector
	{
		/// <summary>
		/// Compares sStatusCurrent with thirteen looked-up strings in a fixed order. The first
		/// match decides which panel is created and loaded for iTemplateID. A null status, or one
		/// that matches none of the thirteen, gets the USA payroll panel.
		/// </summary>
		public void CallTemplateDetailPanel(int iTemplateID, string sStatusCurrent)
		{
			// The wait cursor covers both building the panel and its ShowPanelByDoubleClick load.
			// The arrow cursor is set back only after the new panel has been added.
			base.Cursor = global::System.Windows.Input.Cursors.Wait;
			// Clearing first keeps exactly one panel in stackPanel1. The new instance then
			// replaces whatever the matching field held before.
			this.stackPanel1.Children.Clear();
			string text;
			// Copying into text lets a null status skip every string comparison and go straight to
			// the USA panel in the outer else.
			if ((text = sStatusCurrent) != null)
			{
				// The first two matches both build pnlTemplateDetails2. It is the only panel here
				// that also receives the status string; the payroll panels get just the template
				// ID.
				if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766748)))	
				{
					if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766766)))	
					{
						// From here on, each further match builds one specific payroll panel. For
						// example, a status equal to the fourth lookup builds
						// pnlTemplatePayrollWc7.
						if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766784)))	
						{
							if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766802)))	
							{
								if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766826)))	
								{
									if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766850)))	
									{
										if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766882)))	
										{
											if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766920)))	
											{
												if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766950)))	
												{
													if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1766976)))	
													{
														if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767006)))	
														{
															if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767034)))	
															{
																if (!(text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767064)))	
																{
																	// This branch is reached when the status is non-null
																	// but equals none of the thirteen lookups. It gives
																	// the same panel as the null case.
																	this.ucPayrollUSA = new pnlTemplatePayrollUSA();
																	this.ucPayrollUSA.ShowPanelByDoubleClick(iTemplateID);
																	this.stackPanel1.Children.Add(this.ucPayrollUSA);
																}
																else
																{
																	this.ucPayrollVip = new pnlTemplatePayrollVip();
																	this.ucPayrollVip.ShowPanelByDoubleClick(iTemplateID);
																	this.stackPanel1.Children.Add(this.ucPayrollVip);
																}
															}
															else
															{
																this.ucPayrollPastel = new pnlTemplatePayrollPastel();
																this.ucPayrollPastel.ShowPanelByDoubleClick(iTemplateID);
																this.stackPanel1.Children.Add(this.ucPayrollPastel);
															}
														}
														else
														{
															this.ucPayrollDatev = new pnlTemplatePayrollDatev();
															this.ucPayrollDatev.ShowPanelByDoubleClick(iTemplateID);
															this.stackPanel1.Children.Add(this.ucPayrollDatev);
														}
													}
													else
													{
														this.ucPayrollReckon = new pnlTemplatePayrollReckon();
														this.ucPayrollReckon.ShowPanelByDoubleClick(iTemplateID);
														this.stackPanel1.Children.Add(this.ucPayrollReckon);
													}
												}
												else
												{
													this.ucPayrollMyob = new pnlTemplatePayrollMyob();
													this.ucPayrollMyob.ShowPanelByDoubleClick(iTemplateID);
													this.stackPanel1.Children.Add(this.ucPayrollMyob);
												}
											}
											else
											{
												this.ucPayrollUnipay = new pnlTemplatePayrollUnipay();
												this.ucPayrollUnipay.ShowPanelByDoubleClick(iTemplateID);
												this.stackPanel1.Children.Add(this.ucPayrollUnipay);
											}
										}
										else
										{
											this.ucPayrollGarlero = new pnlTemplatePayrollGarlero();
											this.ucPayrollGarlero.ShowPanelByDoubleClick(iTemplateID);
											this.stackPanel1.Children.Add(this.ucPayrollGarlero);
										}
									}
									else
									{
										// The fully qualified name resolves to the same Payroll
										// namespace that is already imported.
										this.ucPayrollMillion = new global::Ingress.Attendance.Payroll.pnlTemplatePayrollMillion();
										this.ucPayrollMillion.ShowPanelByDoubleClick(iTemplateID);
										this.stackPanel1.Children.Add(this.ucPayrollMillion);
									}
								}
								else
								{
									this.ucPayrollSQL = new pnlTemplatePayrollSQL();
									this.ucPayrollSQL.ShowPanelByDoubleClick(iTemplateID);
									this.stackPanel1.Children.Add(this.ucPayrollSQL);
								}
							}
							else
							{
								this.ucPayrollWc7 = new pnlTemplatePayrollWc7();
								this.ucPayrollWc7.ShowPanelByDoubleClick(iTemplateID);
								this.stackPanel1.Children.Add(this.ucPayrollWc7);
							}
						}
						else
						{
							this.ucPayroll = new pnlTemplatePayroll();
							this.ucPayroll.ShowPanelByDoubleClick(iTemplateID);
							this.stackPanel1.Children.Add(this.ucPayroll);
						}
					}
					else
					{
						this.ucTemplateDetails = new pnlTemplateDetails2();
						// pnlTemplateDetails2 is handed sStatusCurrent so it can tell which of the
						// two matching statuses it is showing.
						this.ucTemplateDetails.ShowPanelByDoubleClick(iTemplateID, sStatusCurrent);
						this.stackPanel1.Children.Add(this.ucTemplateDetails);
					}
				}
				else
				{
					this.ucTemplateDetails = new pnlTemplateDetails2();
					this.ucTemplateDetails.ShowPanelByDoubleClick(iTemplateID, sStatusCurrent);
					this.stackPanel1.Children.Add(this.ucTemplateDetails);
				}
			}
			else
			{
				// A null status builds the USA payroll panel, the same result as an unmatched
				// status.
				this.ucPayrollUSA = new pnlTemplatePayrollUSA();
				this.ucPayrollUSA.ShowPanelByDoubleClick(iTemplateID);
				this.stackPanel1.Children.Add(this.ucPayrollUSA);
			}
			base.Cursor = global::System.Windows.Input.Cursors.Arrow;
		}

		/// <summary>
		/// Enables or disables the four toolbar buttons for the tree node in mySelectedItem. Each
		/// enabled state comes from a UserPrivilege flag, except where a branch forces it off. Tag
		/// must be an object array with at least four elements; otherwise the cast or the index
		/// throws.
		/// </summary>
		public void ShowTreeNodeBarItem()
		{
			// When element 0 differs from this lookup, the node is treated as an existing
			// template. Add is then off, and edit and remove follow the privileges for its type.
			if (((object[])winTemplate.mySelectedItem.Tag)[0].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767088))
			{
				string a = ((object[])winTemplate.mySelectedItem.Tag)[3].ToString();
				if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767094))
				{
					// Adding is never offered on this kind of node. Scheduler export, delete and
					// edit each follow their own privilege flags for template details.
					this.btnAddTemplate.IsEnabled = false;
					this.btnAddtoScheduler.IsEnabled = UserPrivilege.Attendance.ExportSchedular;
					this.btnRemoveTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Delete;
					this.btnEdit.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Edit;
				}
				else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767112))
				{
					// This has the same shape as the branch above, but delete and edit use the
					// template-summary privileges.
					this.btnAddTemplate.IsEnabled = false;
					this.btnAddtoScheduler.IsEnabled = UserPrivilege.Attendance.ExportSchedular;
					this.btnRemoveTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Delete;
					this.btnEdit.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Edit;
				}
				else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767130)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767148)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767172)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767196)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767228)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767266)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767290)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767320)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767346)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767376)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767404)
					|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767434))
				{
					// The twelve values in this group share the payroll privileges. Scheduler
					// export is always turned off for them.
					this.btnAddTemplate.IsEnabled = false;
					this.btnAddtoScheduler.IsEnabled = false;
					this.btnRemoveTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Delete;
					this.btnEdit.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit;
				}
				// If element 3 matches none of the listed values, no button is changed and each
				// keeps its previous state.
				return;
			}
			// Element 0 matched, so only Add can be enabled here, gated by the Add privilege for
			// the type in element 3. Remove, scheduler and edit are forced off.
			string a2 = ((object[])winTemplate.mySelectedItem.Tag)[3].ToString();
			if (a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767458))
			{
				this.btnAddTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Add;
				this.btnRemoveTemplate.IsEnabled = false;
				this.btnAddtoScheduler.IsEnabled = false;
				this.btnEdit.IsEnabled = false;
			}
			else if (a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767476))
			{
				this.btnAddTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Add;
				this.btnRemoveTemplate.IsEnabled = false;
				this.btnAddtoScheduler.IsEnabled = false;
				this.btnEdit.IsEnabled = false;
			}
			else if (a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767494)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767512)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767536)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767560)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767592)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767630)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767654)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767684)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767710)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767740)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767768)
				|| a2 == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767798))
			{
				// The same twelve-value payroll group appears here, now gating only the payroll
				// Add privilege.
				this.btnAddTemplate.IsEnabled = UserPrivilege.Attendance.TemplateConfiguration_Payroll_Add;
				this.btnRemoveTemplate.IsEnabled = false;
				this.btnAddtoScheduler.IsEnabled = false;
				this.btnEdit.IsEnabled = false;
			}
		}

		/// <summary>
		/// Passes isEnabled to the EnabledController of the panel field that matches element 3 of
		/// the selected node's Tag. A value matching none of the fourteen lookups does nothing.
		/// </summary>
		protected void ReloadDetailsEnabled(bool isEnabled)
		{
			// The type is read from the current selection, not passed in. The selection must
			// therefore still match the panel that CallTemplateDetailPanel last built.
			string a = ((object[])winTemplate.mySelectedItem.Tag)[3].ToString();
			if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767822))
			{
				// In this file, each panel field is assigned only in CallTemplateDetailPanel. The
				// panel for this type must have been built there before this call can reach it.
				this.ucPayroll.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767840))
			{
				this.ucPayrollWc7.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767864))
			{
				this.ucPayrollSQL.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767888))
			{
				this.ucPayrollMillion.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767920))
			{
				this.ucPayrollGarlero.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767958))
			{
				// The USA panel has its own explicit value here, unlike its fallback role in
				// CallTemplateDetailPanel.
				this.ucPayrollUSA.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1767982))
			{
				this.ucPayrollUnipay.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768012))
			{
				this.ucPayrollMyob.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768038))
			{
				this.ucPayrollReckon.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768068))
			{
				this.ucPayrollDatev.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768096))
			{
				this.ucPayrollPastel.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768126))
			{
				this.ucPayrollVip.EnabledController(isEnabled);
			}
			else if (a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768150)
				|| a == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1768168))
			{
				// Two separate values both route to ucTemplateDetails, the single
				// pnlTemplateDetails2 field.
				this.ucTemplateDetails.EnabledController(isEnabled);
			}
		}
	}
}
