/*
 * Shows one employee's audit records for the current day in a read-only grid. The constructor
 * builds the controls, replaces their captions with translated texts, and loads data only when
 * both the id and the name are non-empty. Load_DATA builds a query fragment from the escaped id
 * and asks Function.AuditData_Getlight for rows between today's midnight and 23:59:59. It then
 * adds one grid row per result, numbered from 1. Escape, Enter and the close button all close the
 * form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using AppLib.lib;
using AppLib;
using AppLib.Data;
using AppBootstrap;

namespace BRASARIX
{
    public class AuditData : XtraForm
    {
        private DataTable dataTable;
        private string employee_id = string.Empty;
        private string employee_name = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private LabelControl lblEmployee;
        private DataGridView dgvAudit;
        private SimpleButton btnClose;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colDateTime;
        private DataGridViewTextBoxColumn colDetail;
        private DataGridViewTextBoxColumn colCheckType;
        private DataGridViewTextBoxColumn colNote;

        public AuditData(string id, string name)
        {
            InitializeComponent();
            // AcceptButton makes Enter press btnClose, so Enter closes the form just as Escape
            // does.
            AcceptButton = btnClose;

            employee_id     = id;
            employee_name   = name;

            // UserLookAndFeel.Default is shared, so this skin also applies to other DevExpress
            // controls that use the default look and feel.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = StartupHelper.GetDefaultText();

            dataTable = new DataTable();
            dataTable.Columns.Clear();
            dataTable.Columns.Add(StringTable.Get(13544), typeof(int));
            dataTable.Columns.Add(StringTable.Get(13552), typeof(string));
            dataTable.Columns.Add(StringTable.Get(13572), typeof(DateTime));
            dataTable.Columns.Add(StringTable.Get(13592), typeof(int));
            dataTable.Columns.Add(StringTable.Get(13614), typeof(string));

            // Runs after InitializeComponent because it overwrites the placeholder texts the
            // designer assigned.
            PopulateMultilangual();
            // A null id or name is not equal to string.Empty, so it passes this check; Load_DATA
            // turns a null id into an empty string.
            if (employee_id != string.Empty && employee_name != string.Empty)
                Load_DATA();
        }

        protected void PopulateMultilangual()
        {
            Text = StartupHelper.PadCaptionForControl(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(13634)), this);
            // The label joins translated captions with separators from the table and the raw id
            // and name values.
            lblEmployee.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(13656)) + StringTable.Get(13674) + employee_id + StringTable.Get(13682) + AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(13692)) + StringTable.Get(13714) + employee_name;
            btnClose.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(13722)) + StringTable.Get(13736);
            colIndex.HeaderText = clsFuncs.PopulateMultilangual(StringTable.Get(13752));
            colDateTime.HeaderText = clsFuncs.PopulateMultilangual(StringTable.Get(13760));
            colDetail.HeaderText = clsFuncs.PopulateMultilangual(StringTable.Get(13780));
            colCheckType.HeaderText = clsFuncs.PopulateMultilangual(StringTable.Get(13800));
            colNote.HeaderText = clsFuncs.PopulateMultilangual(StringTable.Get(13822));
        }

        private void Load_DATA()
        {
            // Doubling single quotes keeps the id inside a quoted SQL literal, so ab'c becomes
            // ab''c.
            string strSQL = StringTable.Get(13842) + (employee_id ?? string.Empty).Replace("'", "''") + StringTable.Get(13878);

            DateTime date_time1 = DateTime.Now;
            DateTime date_time2 = DateTime.Now;

            // The range covers today from 00:00:00 to 23:59:59 local time, built from the date
            // parts of Now.
            date_time1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            date_time2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

            // The using block disposes the returned table once its values have been copied into
            // grid cells.
            using (DataTable dt2 = Function.AuditData_Getlight(date_time1.ToString(StringTable.Get(13884)), date_time2.ToString(StringTable.Get(13926)), strSQL))
            {
                // With no rows the grid is cleared; otherwise rows are appended without clearing
                // first.
                if (dt2.Rows.Count > 0)
                {
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        // Values must follow the grid's column order, and i + 1 numbers the first
                        // row 1.
                        dgvAudit.Rows.Add(new object[] {
                        i + 1,
                        dt2.Rows[i][StringTable.Get(13968)].ToString()+ StringTable.Get(13988)+ dt2.Rows[i][StringTable.Get(13998)].ToString(),
                        dt2.Rows[i][StringTable.Get(14024)].ToString(),
                        Function.CheckTypeDesc(dt2.Rows[i][StringTable.Get(14044)].ToString()),
                        dt2.Rows[i][StringTable.Get(14066)].ToString()
                        });
                    }
                }
                else
                    dgvAudit.Rows.Clear();

            }


        }

        /// <summary>
        /// KeyPreview, set in InitializeComponent, lets the form receive Escape even while the grid
        /// has focus.
        /// </summary>
        private void AuditData_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the label, the grid with its five read-only columns, and the button; the texts
        /// set here are later replaced by PopulateMultilangual.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditData));
            this.lblEmployee = new LabelControl();
            this.dgvAudit = new DataGridView();
            this.colIndex = new DataGridViewTextBoxColumn();
            this.colDateTime = new DataGridViewTextBoxColumn();
            this.colDetail = new DataGridViewTextBoxColumn();
            this.colCheckType = new DataGridViewTextBoxColumn();
            this.colNote = new DataGridViewTextBoxColumn();
            this.btnClose = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudit)).BeginInit();
            this.SuspendLayout();
            // 
            // lblEmployee
            // 
            this.lblEmployee.Location = new System.Drawing.Point(12, 12);
            this.lblEmployee.Name = StringTable.Get(14086);
            this.lblEmployee.Size = new System.Drawing.Size(204, 13);
            this.lblEmployee.TabIndex = 1;
            this.lblEmployee.Text = StringTable.Get(14112);
            // 
            // dgvAudit
            // 
            this.dgvAudit.AllowUserToAddRows = false;
            this.dgvAudit.AllowUserToDeleteRows = false;
            this.dgvAudit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvAudit.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAudit.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvAudit.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAudit.Columns.AddRange(new DataGridViewColumn[] {
            this.colIndex,
            this.colDateTime,
            this.colDetail,
            this.colCheckType,
            this.colNote});
            this.dgvAudit.Location = new System.Drawing.Point(13, 32);
            this.dgvAudit.Name = StringTable.Get(14194);
            this.dgvAudit.ReadOnly = true;
            this.dgvAudit.RowHeadersVisible = false;
            this.dgvAudit.RowTemplate.ReadOnly = true;
            this.dgvAudit.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dgvAudit.Size = new System.Drawing.Size(624, 300);
            this.dgvAudit.TabIndex = 2;
            // 
            // colIndex
            // 
            this.colIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colIndex.HeaderText = StringTable.Get(14224);
            this.colIndex.Name = StringTable.Get(14232);
            this.colIndex.ReadOnly = true;
            this.colIndex.Width = 45;
            // 
            // colDateTime
            // 
            this.colDateTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colDateTime.HeaderText = StringTable.Get(14240);
            this.colDateTime.Name = StringTable.Get(14260);
            this.colDateTime.ReadOnly = true;
            this.colDateTime.Width = 71;
            // 
            // colDetail
            // 
            this.colDetail.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colDetail.HeaderText = StringTable.Get(14280);
            this.colDetail.Name = StringTable.Get(14300);
            this.colDetail.ReadOnly = true;
            this.colDetail.Width = 75;
            // 
            // colCheckType
            // 
            this.colCheckType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colCheckType.HeaderText = StringTable.Get(14320);
            this.colCheckType.Name = StringTable.Get(14342);
            this.colCheckType.ReadOnly = true;
            this.colCheckType.Width = 85;
            // 
            // colNote
            // 
            this.colNote.HeaderText = StringTable.Get(14364);
            this.colNote.Name = StringTable.Get(14384);
            this.colNote.ReadOnly = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(562, 338);
            this.btnClose.Name = StringTable.Get(14404);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = StringTable.Get(14424);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // AuditData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(658, 372);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dgvAudit);
            this.Controls.Add(this.lblEmployee);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.Get(14438))));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(14494);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.Get(14516);
            this.KeyDown += new KeyEventHandler(this.AuditData_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
