namespace BRASARIX
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.lblStatus = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlFrame = new System.Windows.Forms.Panel();
            this.lblDate = new System.Windows.Forms.Label();
            this.arcScaleBackgroundLayer1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.arcScale3 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleEffectLayer1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleEffectLayerComponent();
            this.arcNeedle3 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent();
            this.arcNeedle1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent();
            this.arcNeedle2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent();
            this.arcScaleSpindleCap1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent();
            this.gaugeControl1 = new DevExpress.XtraGauges.Win.GaugeControl();
            this.circularGauge1 = new DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge();
            this.tmDateTime = new System.Windows.Forms.Timer(this.components);
            this.lblError = new System.Windows.Forms.Label();
            this.lblUserInfo = new System.Windows.Forms.Label();
            this.picProfile = new System.Windows.Forms.PictureBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblAmPm = new System.Windows.Forms.Label();
            this.lblMode1 = new System.Windows.Forms.Label();
            this.lblMode6 = new System.Windows.Forms.Label();
            this.lblMode2 = new System.Windows.Forms.Label();
            this.lblMode3 = new System.Windows.Forms.Label();
            this.lblMode4 = new System.Windows.Forms.Label();
            this.lblMode5 = new System.Windows.Forms.Label();
            this.cboLanguage = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.imgLanguages = new System.Windows.Forms.ImageList(this.components);
            this.lblKey5 = new System.Windows.Forms.Label();
            this.lblKey4 = new System.Windows.Forms.Label();
            this.lblKey3 = new System.Windows.Forms.Label();
            this.lblKey2 = new System.Windows.Forms.Label();
            this.lblKey6 = new System.Windows.Forms.Label();
            this.lblKey1 = new System.Windows.Forms.Label();
            this.btnAuditData = new DevExpress.XtraEditors.SimpleButton();
            this.lblTerminated = new System.Windows.Forms.Label();
            this.tlpModes = new System.Windows.Forms.TableLayoutPanel();
            this.tlpMessages = new System.Windows.Forms.TableLayoutPanel();
            this.pnlFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScale3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleEffectLayer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCap1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLanguage.Properties)).BeginInit();
            this.tlpModes.SuspendLayout();
            this.tlpMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font(this.Font.FontFamily, 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(75, 433);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(147, 16);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(19, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(130, 184);
            this.panel1.TabIndex = 5;
            // 
            // pnlFrame
            // 
            this.pnlFrame.BackColor = System.Drawing.Color.Transparent;
            this.pnlFrame.Controls.Add(this.panel1);
            this.pnlFrame.Location = new System.Drawing.Point(63, 212);
            this.pnlFrame.Name = "pnlFrame";
            this.pnlFrame.Size = new System.Drawing.Size(166, 213);
            this.pnlFrame.TabIndex = 7;
            this.pnlFrame.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFrame_Paint);
            // 
            // lblDate
            // 
            this.lblDate.Font = new System.Drawing.Font(this.Font.FontFamily, 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.Location = new System.Drawing.Point(250, 138);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(274, 35);
            this.lblDate.TabIndex = 10;
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // arcScaleBackgroundLayer1
            // 
            this.arcScaleBackgroundLayer1.ArcScale = this.arcScale3;
            this.arcScaleBackgroundLayer1.Name = "arcScaleBackgroundLayer1";
            this.arcScaleBackgroundLayer1.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("");
            this.arcScaleBackgroundLayer1.ShapeType = ((DevExpress.XtraGauges.Core.Model.BackgroundLayerShapeType)(37));
            this.arcScaleBackgroundLayer1.ZOrder = 1000;
            // 
            // arcScale3
            // 
            this.arcScale3.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("");
            this.arcScale3.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("");
            this.arcScale3.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("");
            this.arcScale3.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("");
            this.arcScale3.AppearanceTickmarkText.Font = new System.Drawing.Font(this.Font.FontFamily, 11F);
            this.arcScale3.AppearanceTickmarkText.TextBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("");
            this.arcScale3.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(125F, 125F);
            this.arcScale3.EndAngle = 270F;
            this.arcScale3.MajorTickCount = 13;
            this.arcScale3.MajorTickmark.FormatString = "";
            this.arcScale3.MajorTickmark.ShapeOffset = -4F;
            this.arcScale3.MajorTickmark.ShapeType = ((DevExpress.XtraGauges.Core.Model.TickmarkShapeType)(67));
            this.arcScale3.MajorTickmark.ShowFirst = false;
            this.arcScale3.MajorTickmark.TextOffset = -15F;
            this.arcScale3.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.LeftToRight;
            this.arcScale3.MaxValue = 12F;
            this.arcScale3.MinorTickCount = 0;
            this.arcScale3.MinorTickmark.ShapeOffset = -0.5F;
            this.arcScale3.MinorTickmark.ShapeType = ((DevExpress.XtraGauges.Core.Model.TickmarkShapeType)(41));
            this.arcScale3.Name = "arcScale3";
            this.arcScale3.RadiusX = 90F;
            this.arcScale3.RadiusY = 90F;
            this.arcScale3.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("");
            this.arcScale3.StartAngle = -90F;
            // 
            // arcScaleEffectLayer1
            // 
            this.arcScaleEffectLayer1.ArcScale = this.arcScale3;
            this.arcScaleEffectLayer1.Name = "arcScaleEffectLayer1";
            this.arcScaleEffectLayer1.ScaleCenterPos = new DevExpress.XtraGauges.Core.Base.PointF2D(0.5F, 1F);
            this.arcScaleEffectLayer1.Shader = new DevExpress.XtraGauges.Core.Drawing.GrayShader("");
            this.arcScaleEffectLayer1.ShapeType = ((DevExpress.XtraGauges.Core.Model.EffectLayerShapeType)(5));
            this.arcScaleEffectLayer1.Size = new System.Drawing.SizeF(210F, 105F);
            this.arcScaleEffectLayer1.ZOrder = -1000;
            // 
            // arcNeedle3
            // 
            this.arcNeedle3.ArcScale = this.arcScale3;
            this.arcNeedle3.EndOffset = 20F;
            this.arcNeedle3.Name = "arcNeedle3";
            this.arcNeedle3.Shader = new DevExpress.XtraGauges.Core.Drawing.GrayShader("");
            this.arcNeedle3.ShapeType = DevExpress.XtraGauges.Core.Model.NeedleShapeType.CircularFull_ClockHour;
            this.arcNeedle3.ZOrder = -50;
            // 
            // arcNeedle1
            // 
            this.arcNeedle1.ArcScale = this.arcScale3;
            this.arcNeedle1.Name = "arcNeedle1";
            this.arcNeedle1.Shader = new DevExpress.XtraGauges.Core.Drawing.GrayShader("");
            this.arcNeedle1.ShapeType = DevExpress.XtraGauges.Core.Model.NeedleShapeType.CircularFull_ClockMinute;
            this.arcNeedle1.ZOrder = -49;
            // 
            // arcNeedle2
            // 
            this.arcNeedle2.ArcScale = this.arcScale3;
            this.arcNeedle2.EndOffset = -10F;
            this.arcNeedle2.Name = "arcNeedle2";
            this.arcNeedle2.Shader = new DevExpress.XtraGauges.Core.Drawing.StyleShader("");
            this.arcNeedle2.ShapeType = DevExpress.XtraGauges.Core.Model.NeedleShapeType.CircularFull_ClockSecond;
            this.arcNeedle2.ZOrder = -101;
            // 
            // arcScaleSpindleCap1
            // 
            this.arcScaleSpindleCap1.ArcScale = this.arcScale3;
            this.arcScaleSpindleCap1.Name = "arcScaleSpindleCap1";
            this.arcScaleSpindleCap1.Shader = new DevExpress.XtraGauges.Core.Drawing.GrayShader("");
            this.arcScaleSpindleCap1.ShapeType = ((DevExpress.XtraGauges.Core.Model.SpindleCapShapeType)(13));
            this.arcScaleSpindleCap1.ZOrder = -100;
            // 
            // gaugeControl1
            // 
            this.gaugeControl1.AutoLayout = false;
            this.gaugeControl1.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gaugeControl1.Gauges.AddRange(new DevExpress.XtraGauges.Base.IGauge[] {
            this.circularGauge1});
            this.gaugeControl1.Location = new System.Drawing.Point(35, 23);
            this.gaugeControl1.LookAndFeel.SkinName = "";
            this.gaugeControl1.Name = "gaugeControl1";
            this.gaugeControl1.Size = new System.Drawing.Size(217, 172);
            this.gaugeControl1.TabIndex = 8;
            // 
            // circularGauge1
            // 
            this.circularGauge1.BackgroundLayers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent[] {
            this.arcScaleBackgroundLayer1});
            this.circularGauge1.Bounds = new System.Drawing.Rectangle(18, 9, 188, 152);
            this.circularGauge1.EffectLayers.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleEffectLayerComponent[] {
            this.arcScaleEffectLayer1});
            this.circularGauge1.Name = "circularGauge1";
            this.circularGauge1.Needles.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent[] {
            this.arcNeedle3,
            this.arcNeedle1,
            this.arcNeedle2});
            this.circularGauge1.Scales.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent[] {
            this.arcScale3});
            this.circularGauge1.SpindleCaps.AddRange(new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent[] {
            this.arcScaleSpindleCap1});
            // 
            // tmDateTime
            // 
            this.tmDateTime.Interval = 500;
            this.tmDateTime.Tick += new System.EventHandler(this.tmDateTime_Tick);
            // 
            // lblError
            // 
            this.lblError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblError.AutoSize = true;
            this.lblError.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(3, 0);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(192, 19);
            this.lblError.TabIndex = 14;
            this.lblError.Text = "";
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblError.Visible = false;
            // 
            // lblUserInfo
            // 
            this.lblUserInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblUserInfo.AutoSize = true;
            this.lblUserInfo.Font = new System.Drawing.Font(this.Font.FontFamily, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserInfo.Location = new System.Drawing.Point(3, 19);
            this.lblUserInfo.Name = "lblUserInfo";
            this.lblUserInfo.Size = new System.Drawing.Size(192, 16);
            this.lblUserInfo.TabIndex = 13;
            this.lblUserInfo.Text = "";
            this.lblUserInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picProfile
            // 
            this.picProfile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picProfile.Image = global::BRASARIX.Properties.Resources.profile_male;
            this.picProfile.Location = new System.Drawing.Point(317, 212);
            this.picProfile.Name = "picProfile";
            this.picProfile.Size = new System.Drawing.Size(166, 213);
            this.picProfile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picProfile.TabIndex = 11;
            this.picProfile.TabStop = false;
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Font = new System.Drawing.Font(this.Font.FontFamily, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTime.Location = new System.Drawing.Point(288, 75);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(195, 59);
            this.lblTime.TabIndex = 16;
            this.lblTime.Text = "";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAmPm
            // 
            this.lblAmPm.AutoSize = true;
            this.lblAmPm.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAmPm.Location = new System.Drawing.Point(467, 87);
            this.lblAmPm.Name = "lblAmPm";
            this.lblAmPm.Size = new System.Drawing.Size(0, 19);
            this.lblAmPm.TabIndex = 17;
            // 
            // lblMode1
            // 
            this.lblMode1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode1.Font = new System.Drawing.Font(this.Font.FontFamily, 10F, System.Drawing.FontStyle.Bold);
            this.lblMode1.Location = new System.Drawing.Point(3, 21);
            this.lblMode1.Name = "lblMode1";
            this.lblMode1.Size = new System.Drawing.Size(77, 49);
            this.lblMode1.TabIndex = 3;
            this.lblMode1.Text = "";
            this.lblMode1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode1.Click += new System.EventHandler(this.lblMode1_Click);
            // 
            // lblMode6
            // 
            this.lblMode6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode6.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.lblMode6.ForeColor = System.Drawing.Color.Blue;
            this.lblMode6.Location = new System.Drawing.Point(499, 21);
            this.lblMode6.Name = "lblMode6";
            this.lblMode6.Size = new System.Drawing.Size(106, 49);
            this.lblMode6.TabIndex = 8;
            this.lblMode6.Text = "";
            this.lblMode6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode6.Click += new System.EventHandler(this.lblMode6_Click);
            // 
            // lblMode2
            // 
            this.lblMode2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode2.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.lblMode2.Location = new System.Drawing.Point(86, 21);
            this.lblMode2.Name = "lblMode2";
            this.lblMode2.Size = new System.Drawing.Size(77, 49);
            this.lblMode2.TabIndex = 4;
            this.lblMode2.Text = "";
            this.lblMode2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode2.Click += new System.EventHandler(this.lblMode2_Click);
            // 
            // lblMode3
            // 
            this.lblMode3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode3.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.lblMode3.Location = new System.Drawing.Point(169, 21);
            this.lblMode3.Name = "lblMode3";
            this.lblMode3.Size = new System.Drawing.Size(104, 49);
            this.lblMode3.TabIndex = 5;
            this.lblMode3.Text = "";
            this.lblMode3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode3.Click += new System.EventHandler(this.lblMode3_Click);
            // 
            // lblMode4
            // 
            this.lblMode4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode4.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.lblMode4.Location = new System.Drawing.Point(279, 21);
            this.lblMode4.Name = "lblMode4";
            this.lblMode4.Size = new System.Drawing.Size(104, 49);
            this.lblMode4.TabIndex = 6;
            this.lblMode4.Text = "";
            this.lblMode4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode4.Click += new System.EventHandler(this.lblMode4_Click);
            // 
            // lblMode5
            // 
            this.lblMode5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode5.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.lblMode5.ForeColor = System.Drawing.Color.Blue;
            this.lblMode5.Location = new System.Drawing.Point(389, 21);
            this.lblMode5.Name = "lblMode5";
            this.lblMode5.Size = new System.Drawing.Size(104, 49);
            this.lblMode5.TabIndex = 7;
            this.lblMode5.Text = "";
            this.lblMode5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMode5.Click += new System.EventHandler(this.lblMode5_Click);
            // 
            // cboLanguage
            // 
            this.cboLanguage.Location = new System.Drawing.Point(632, 11);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboLanguage.Properties.SmallImages = this.imgLanguages;
            this.cboLanguage.Size = new System.Drawing.Size(160, 20);
            this.cboLanguage.TabIndex = 50;
            this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.cboLanguage_SelectedIndexChanged);
            this.cboLanguage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboLanguage_KeyDown);
            // 
            // imgLanguages
            // 
            this.imgLanguages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLanguages.ImageStream")));
            this.imgLanguages.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLanguages.Images.SetKeyName(0, "");
            this.imgLanguages.Images.SetKeyName(1, "");
            this.imgLanguages.Images.SetKeyName(2, "");
            this.imgLanguages.Images.SetKeyName(3, "");
            this.imgLanguages.Images.SetKeyName(4, "");
            this.imgLanguages.Images.SetKeyName(5, "");
            this.imgLanguages.Images.SetKeyName(6, "");
            this.imgLanguages.Images.SetKeyName(7, "");
            this.imgLanguages.Images.SetKeyName(8, "");
            this.imgLanguages.Images.SetKeyName(9, "");
            this.imgLanguages.Images.SetKeyName(10, "");
            this.imgLanguages.Images.SetKeyName(11, "");
            this.imgLanguages.Images.SetKeyName(12, "");
            this.imgLanguages.Images.SetKeyName(13, "");
            this.imgLanguages.Images.SetKeyName(14, "");
            this.imgLanguages.Images.SetKeyName(15, "");
            this.imgLanguages.Images.SetKeyName(16, "");
            this.imgLanguages.Images.SetKeyName(17, "");
            this.imgLanguages.Images.SetKeyName(18, "");
            // 
            // lblKey5
            // 
            this.lblKey5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey5.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey5.ForeColor = System.Drawing.Color.Blue;
            this.lblKey5.Location = new System.Drawing.Point(389, 0);
            this.lblKey5.Name = "lblKey5";
            this.lblKey5.Size = new System.Drawing.Size(104, 21);
            this.lblKey5.TabIndex = 31;
            this.lblKey5.Text = "";
            this.lblKey5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblKey4
            // 
            this.lblKey4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey4.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey4.Location = new System.Drawing.Point(279, 0);
            this.lblKey4.Name = "lblKey4";
            this.lblKey4.Size = new System.Drawing.Size(104, 21);
            this.lblKey4.TabIndex = 30;
            this.lblKey4.Text = "";
            this.lblKey4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblKey3
            // 
            this.lblKey3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey3.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey3.Location = new System.Drawing.Point(169, 0);
            this.lblKey3.Name = "lblKey3";
            this.lblKey3.Size = new System.Drawing.Size(104, 21);
            this.lblKey3.TabIndex = 29;
            this.lblKey3.Text = "";
            this.lblKey3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblKey2
            // 
            this.lblKey2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey2.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey2.Location = new System.Drawing.Point(86, 0);
            this.lblKey2.Name = "lblKey2";
            this.lblKey2.Size = new System.Drawing.Size(77, 21);
            this.lblKey2.TabIndex = 28;
            this.lblKey2.Text = "";
            this.lblKey2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblKey6
            // 
            this.lblKey6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey6.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey6.ForeColor = System.Drawing.Color.Blue;
            this.lblKey6.Location = new System.Drawing.Point(499, 0);
            this.lblKey6.Name = "lblKey6";
            this.lblKey6.Size = new System.Drawing.Size(106, 21);
            this.lblKey6.TabIndex = 27;
            this.lblKey6.Text = "";
            this.lblKey6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblKey1
            // 
            this.lblKey1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblKey1.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.lblKey1.Location = new System.Drawing.Point(3, 0);
            this.lblKey1.Name = "lblKey1";
            this.lblKey1.Size = new System.Drawing.Size(77, 21);
            this.lblKey1.TabIndex = 26;
            this.lblKey1.Text = "";
            this.lblKey1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnAuditData
            // 
            this.btnAuditData.Location = new System.Drawing.Point(632, 37);
            this.btnAuditData.Name = "btnAuditData";
            this.btnAuditData.Size = new System.Drawing.Size(160, 23);
            this.btnAuditData.TabIndex = 2;
            this.btnAuditData.Text = "";
            this.btnAuditData.Click += new System.EventHandler(this.btnAuditData_Click);
            // 
            // lblTerminated
            // 
            this.lblTerminated.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblTerminated.AutoSize = true;
            this.lblTerminated.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTerminated.ForeColor = System.Drawing.Color.Red;
            this.lblTerminated.Location = new System.Drawing.Point(3, 35);
            this.lblTerminated.Name = "lblTerminated";
            this.lblTerminated.Size = new System.Drawing.Size(192, 99);
            this.lblTerminated.TabIndex = 32;
            this.lblTerminated.Text = "";
            this.lblTerminated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTerminated.Visible = false;
            // 
            // tlpModes
            // 
            this.tlpModes.ColumnCount = 6;
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.68101F));
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.68101F));
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.1586F));
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.1586F));
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.16219F));
            this.tlpModes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.1586F));
            this.tlpModes.Controls.Add(this.lblKey1, 0, 0);
            this.tlpModes.Controls.Add(this.lblKey2, 1, 0);
            this.tlpModes.Controls.Add(this.lblKey3, 2, 0);
            this.tlpModes.Controls.Add(this.lblKey6, 5, 0);
            this.tlpModes.Controls.Add(this.lblMode6, 5, 1);
            this.tlpModes.Controls.Add(this.lblMode5, 4, 1);
            this.tlpModes.Controls.Add(this.lblKey5, 4, 0);
            this.tlpModes.Controls.Add(this.lblMode4, 3, 1);
            this.tlpModes.Controls.Add(this.lblKey4, 3, 0);
            this.tlpModes.Controls.Add(this.lblMode3, 2, 1);
            this.tlpModes.Controls.Add(this.lblMode1, 0, 1);
            this.tlpModes.Controls.Add(this.lblMode2, 1, 1);
            this.tlpModes.Location = new System.Drawing.Point(78, 474);
            this.tlpModes.Name = "tlpModes";
            this.tlpModes.RowCount = 2;
            this.tlpModes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpModes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tlpModes.Size = new System.Drawing.Size(608, 70);
            this.tlpModes.TabIndex = 51;
            // 
            // tlpMessages
            // 
            this.tlpMessages.ColumnCount = 1;
            this.tlpMessages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMessages.Controls.Add(this.lblTerminated, 0, 2);
            this.tlpMessages.Controls.Add(this.lblError, 0, 0);
            this.tlpMessages.Controls.Add(this.lblUserInfo, 0, 1);
            this.tlpMessages.Location = new System.Drawing.Point(548, 264);
            this.tlpMessages.Name = "tlpMessages";
            this.tlpMessages.RowCount = 3;
            this.tlpMessages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMessages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMessages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMessages.Size = new System.Drawing.Size(198, 134);
            this.tlpMessages.TabIndex = 53;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 568);
            this.Controls.Add(this.tlpMessages);
            this.Controls.Add(this.tlpModes);
            this.Controls.Add(this.btnAuditData);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblAmPm);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.picProfile);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.gaugeControl1);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pnlFrame);
            this.Cursor = System.Windows.Forms.Cursors.AppStarting;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Move += new System.EventHandler(this.Form1_Move);
            this.pnlFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScale3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleEffectLayer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcNeedle2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCap1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLanguage.Properties)).EndInit();
            this.tlpModes.ResumeLayout(false);
            this.tlpMessages.ResumeLayout(false);
            this.tlpMessages.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlFrame;
        private System.Windows.Forms.Label lblDate;
        private DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge circularGauge1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayer1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScale3;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleEffectLayerComponent arcScaleEffectLayer1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent arcNeedle3;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent arcNeedle1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleNeedleComponent arcNeedle2;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent arcScaleSpindleCap1;
        private DevExpress.XtraGauges.Win.GaugeControl gaugeControl1;
        private System.Windows.Forms.Timer tmDateTime;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Label lblUserInfo;
        private System.Windows.Forms.PictureBox picProfile;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblAmPm;
        private System.Windows.Forms.Label lblMode1;
        private System.Windows.Forms.Label lblMode6;
        private System.Windows.Forms.Label lblMode2;
        private System.Windows.Forms.Label lblMode3;
        private System.Windows.Forms.Label lblMode4;
        private System.Windows.Forms.Label lblMode5;
        private DevExpress.XtraEditors.ImageComboBoxEdit cboLanguage;
        private System.Windows.Forms.ImageList imgLanguages;
        private System.Windows.Forms.Label lblKey5;
        private System.Windows.Forms.Label lblKey4;
        private System.Windows.Forms.Label lblKey3;
        private System.Windows.Forms.Label lblKey2;
        private System.Windows.Forms.Label lblKey6;
        private System.Windows.Forms.Label lblKey1;
        private DevExpress.XtraEditors.SimpleButton btnAuditData;
        private System.Windows.Forms.Label lblTerminated;
        private System.Windows.Forms.TableLayoutPanel tlpModes;
        private System.Windows.Forms.TableLayoutPanel tlpMessages;
    }
}
