/*
 * Shows user statistics in a window that pages through eleven charts. Indexes 0 to 9 are pie
 * charts, built either from two counts (a subset and the rest of all users) or from a table, and
 * index 10 is a registration bar chart that can switch between yearly, monthly and one chosen
 * year. The constructor runs LoadData, which sets localized labels and caches counts and tables,
 * and then ShowChart draws the chart at chartIndex. The arrow images move chartIndex through
 * SetChartIndex and call ShowChart again, which records the drawn index in shownChart. Clicking a
 * pie slice or a bar stores its argument in selectedArgument and opens a modal wChartDetails
 * dialog, chosen from shownChart, that argument and, for the bar chart, the checked radio button.
 */
namespace Ingress {
    
    public partial class wTotalUserChart : DevExpress.Xpf.Core.DXWindow {
        
        /// <summary>
        /// Detail dialog built by OpenPieDetails or OpenBarDetails from the clicked point and then
        /// shown modally.
        /// </summary>
        private Ingress.wChartDetails chartDetails;
        /// <summary>
        /// Counts from one TotalUsersCount call in LoadData. Pie charts 4 to 9, and the two-slice
        /// department chart, show one of these counts against totalUsers minus that count.
        /// </summary>
        private int totalUsers;
        private int activeUsers;
        private int inactiveUsers;
        private int passwordUsers;
        private int cardUsers;
        private int fp9Users;
        private int fp10Users;
        private int palmUsers;
        private int faceUsers;
        private int departmentUsers;
        /// <summary>
        /// Index of the chart requested by the arrows: 0 to 9 are pies and 10 is the bar chart.
        /// Outside the constructor, only SetChartIndex assigns it.
        /// </summary>
        private int chartIndex;
        /// <summary>
        /// Localized chart headings filled by ApplyLanguage. ShowChart copies one into tblPieChart,
        /// and the detail dialogs receive them as their heading argument.
        /// </summary>
        private string titleTotalUsers;
        private string titleDepartment;
        private string titleDesignation;
        private string titleGroupRoster;
        private string titlePassword;
        private string titleCard;
        private string titleFp9;
        private string titleFp10;
        private string titlePalm;
        private string titleFace;
        private string titleRegistration;
        /// <summary>
        /// Index of the last chart that ShowChart finished drawing. It is set only after the switch
        /// completes without an exception, and it is passed to wChartDetails so the dialog is tied
        /// to the chart the clicked point came from.
        /// </summary>
        private int shownChart;
        /// <summary>
        /// Argument of the last clicked series point. OpenPieDetails compares it against localized
        /// labels to choose the detail series.
        /// </summary>
        private string selectedArgument;
        /// <summary>
        /// Registration counts per month and per year, loaded once in LoadData. The yearly table
        /// also supplies the items of the year combo box.
        /// </summary>
        private System.Data.DataTable monthlyTable;
        private System.Data.DataTable yearlyTable;
        /// <summary>
        /// Counts for the year chosen in cmbYear. They are fetched again on each selection change
        /// and each time ShowBarChart runs in specific-year mode, not cached.
        /// </summary>
        private System.Data.DataTable specificYearTable;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public wTotalUserChart() {
            R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
            // Counts start at zero and titles at empty strings. If LoadData fails part way and
            // swallows the exception, ShowChart still reads defined values and draws index 0 with
            // zeros.
            this.totalUsers = 0;
            this.activeUsers = 0;
            this.inactiveUsers = 0;
            this.passwordUsers = 0;
            this.cardUsers = 0;
            this.fp9Users = 0;
            this.fp10Users = 0;
            this.palmUsers = 0;
            this.faceUsers = 0;
            this.departmentUsers = 0;
            this.chartIndex = 0;
            this.titleTotalUsers = string.Empty;
            this.titleDepartment = string.Empty;
            this.titleDesignation = string.Empty;
            this.titleGroupRoster = string.Empty;
            this.titlePassword = string.Empty;
            this.titleCard = string.Empty;
            this.titleFp9 = string.Empty;
            this.titleFp10 = string.Empty;
            this.titlePalm = string.Empty;
            this.titleFace = string.Empty;
            this.titleRegistration = string.Empty;
            this.shownChart = 0;
            this.selectedArgument = string.Empty;
            // Empty tables keep the bar chart sources non-null until LoadData replaces them with
            // loaded data.
            this.monthlyTable = new System.Data.DataTable();
            this.yearlyTable = new System.Data.DataTable();
            this.specificYearTable = new System.Data.DataTable();
            // InitializeComponent must run first, because ApplyWindowTheme, LoadData and ShowChart
            // all use named controls such as cmbYear, pieChart and the arrow images. LoadData must
            // come before ShowChart because the chart reads the counts and localized titles that
            // LoadData sets.
            this.InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowTheme(this);
            this.LoadData();
            this.ShowChart();
        }
        
        /// <summary>
        /// Puts localized text on the window title, close button, axis title, radio buttons and
        /// arrow tooltips, and fills the title fields that ShowChart and the detail dialogs use
        /// later. It is called from LoadData, so the titles are ready before the first ShowChart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyLanguage() {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232854));
            this.btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232886));
            this.titleTotalUsers = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232900));
            this.titleDepartment = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232942));
            this.titleDesignation = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232966));
            this.titleGroupRoster = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(232992));
            this.titlePassword = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233026));
            this.titleCard = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233056));
            this.titleFp9 = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233082));
            this.titleFp10 = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233102));
            this.titlePalm = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233124));
            this.titleFace = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233146));
            this.axisTitle.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233168));
            this.rdYearly.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233192));
            this.rdMonthly.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233210));
            this.rdSpecificYear.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233228));
            this.titleRegistration = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233258));
            this.imgNextMonth.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233282));
            this.imgPreviousMonth.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233294));
            // For three specific language codes, the previous and next arrow images are replaced
            // with bitmaps from fixed URIs. In every other language, the images set in XAML stay.
            if (((AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233306)) 
                        || (AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233314))
                        || (AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233324)))) {
                this.imgPreviousMonth.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233334)));
                this.imgNextMonth.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233414)));
            }
        }
        
        /// <summary>
        /// Loads everything the charts need in one pass: localized text, the per-category user
        /// counts from one TotalUsersCount call, and the monthly and yearly registration tables.
        /// Any exception is swallowed, so a failure part way keeps the fields set so far, and the
        /// constructor still goes on to ShowChart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadData() {
            try {
                this.ApplyLanguage();
                // One call returns all counts, so the pies agree with each other. For example,
                // totalUsers 100 and cardUsers 40 give the card pie slices of 40 and 60.
                AppLib.Data.model.UserInfoPieChart info = AppLib.Data.Function.TotalUsersCount();
                this.totalUsers = info.userCount;
                this.activeUsers = info.activeCount;
                this.inactiveUsers = info.inactiveCount;
                this.departmentUsers = info.userDeptCount;
                this.passwordUsers = info.userPwdCount;
                this.cardUsers = info.userCardNoCount;
                this.fp9Users = info.userFP9Count;
                this.fp10Users = info.userFP10Count;
                this.palmUsers = info.userPalmCount;
                this.faceUsers = info.userFaceCount;
                // Both tables are read once here and reused on every bar chart redraw. Only the
                // specific-year table is queried again later.
                this.monthlyTable = AppLib.Data.Function.UsersMonthYearCount(AppLib.Data.ChartType.Monthly);
                this.yearlyTable = AppLib.Data.Function.UsersMonthYearCount(AppLib.Data.ChartType.Yearly);
                // Items are cleared before ItemsSource is bound to the yearly table. The display
                // member names the column whose value becomes cmbYear.Text, which is the year
                // string passed to UserSpecificYearCount.
                this.cmbYear.Items.Clear();
                this.cmbYear.ItemsSource = this.yearlyTable;
                this.cmbYear.DisplayMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233502);
                // Selecting the first year up front gives cmbYear non-empty text when the yearly
                // table has rows. ShowBarChart needs that text before it loads the specific-year
                // table.
                this.cmbYear.SelectedIndex = 0;
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Draws the chart at chartIndex: it sets the heading text, feeds one of the pie overloads
        /// or the bar chart, then records the index in shownChart. An index outside 0 to 10 matches
        /// no case, so only the arrows are updated, yet shownChart is still set to it. An exception
        /// skips that assignment, leaving shownChart at the previous chart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowChart() {
            try {
                // Reapplying the current index refreshes arrow visibility. This matters on the
                // first call from the constructor and after rdChartType_Checked, where no arrow
                // was clicked.
                this.SetChartIndex(this.chartIndex);
                switch (this.chartIndex) {
                    // Active against inactive users. These two counts come straight from
                    // TotalUsersCount and are not derived from totalUsers.
                    case 0:
                        this.tblPieChart.Text = this.titleTotalUsers;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233514)), this.activeUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233540)), this.inactiveUsers);
                        break;
                    case 1:
                        this.tblPieChart.Text = this.titleDepartment;
                        // When UserGroupChildCount is above zero, the department chart is a
                        // two-slice pie of departmentUsers against the rest: 100 total and 70 in
                        // departments give slices of 70 and 30. Otherwise it is bound to the
                        // per-department table from DepartmentCount.
                        if ((AppLib.Data.Function.UserGroupChildCount() > 0)) {
                            this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233570)), this.departmentUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233604)), (this.totalUsers - this.departmentUsers));
                        }
                        else {
                            this.ShowPieChart(AppLib.Data.Function.DepartmentCount());
                        }
                        break;
                    case 2:
                        this.tblPieChart.Text = this.titleDesignation;
                        this.ShowPieChart(AppLib.Data.Function.DesignationCount());
                        break;
                    case 3:
                        this.tblPieChart.Text = this.titleGroupRoster;
                        this.ShowPieChart(AppLib.Data.Function.GroupDutyRosterCount());
                        break;
                    case 4:
                        this.tblPieChart.Text = this.titlePassword;
                        // Cases 4 to 9 share one pattern: the feature's count against totalUsers
                        // minus that count. For example, totalUsers 100 and fp9Users 25 give
                        // slices of 25 and 75.
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233636)), this.passwordUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233666)), (this.totalUsers - this.passwordUsers));
                        break;
                    case 5:
                        this.tblPieChart.Text = this.titleCard;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233698)), this.cardUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233724)), (this.totalUsers - this.cardUsers));
                        break;
                    case 6:
                        this.tblPieChart.Text = this.titleFp9;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233756)), this.fp9Users, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233776)), (this.totalUsers - this.fp9Users));
                        break;
                    case 7:
                        this.tblPieChart.Text = this.titleFp10;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233808)), this.fp10Users, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233830)), (this.totalUsers - this.fp10Users));
                        break;
                    case 8:
                        this.tblPieChart.Text = this.titlePalm;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233862)), this.palmUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233884)), (this.totalUsers - this.palmUsers));
                        break;
                    case 9:
                        this.tblPieChart.Text = this.titleFace;
                        this.ShowPieChart(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233916)), this.faceUsers, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233938)), (this.totalUsers - this.faceUsers));
                        break;
                    // Index 10 is the only non-pie chart. ShowBarChart hides chartControl and
                    // shows chartControl2 instead.
                    case 10:
                        this.tblPieChart.Text = this.titleRegistration;
                        this.ShowBarChart();
                        break;
                }
                this.shownChart = this.chartIndex;
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Stores the new index and sets the arrows so paging stops at the ends: at 0 the previous
        /// arrow is hidden, at 10 the next arrow is hidden, and in between both show. Hidden
        /// elements receive no mouse input, so arrow clicks starting from 0 keep the index within 0
        /// to 10. Returns true unless changing visibility throws, in which case chartIndex keeps
        /// its old value and the caller skips ShowChart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SetChartIndex(int index) {
            try {
                if ((index == 10)) {
                    this.imgNextMonth.Visibility = System.Windows.Visibility.Hidden;
                    this.imgPreviousMonth.Visibility = System.Windows.Visibility.Visible;
                }
                else {
                    if ((index == 0)) {
                        this.imgPreviousMonth.Visibility = System.Windows.Visibility.Hidden;
                        this.imgNextMonth.Visibility = System.Windows.Visibility.Visible;
                    }
                    else {
                        this.imgPreviousMonth.Visibility = System.Windows.Visibility.Visible;
                        this.imgNextMonth.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                this.chartIndex = index;
                return true;
            }
            catch {
                return false;
            }
        }
        
        /// <summary>
        /// Fades pieTotalValue in, from opacity 0 to 1 over 2000 ms, each time a pie is drawn.
        /// BackEase in EaseIn mode first pulls the value slightly below its start before speeding
        /// to the end. The label therefore stays invisible for a moment and appears quickly near
        /// the end.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AnimateTotalLabel() {
            System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
            animation.From = 0;
            animation.To = 1;
            animation.Duration = new System.Windows.Duration(System.TimeSpan.FromMilliseconds(2000));
            System.Windows.Media.Animation.BackEase ease = new System.Windows.Media.Animation.BackEase();
            ease.EasingMode = System.Windows.Media.Animation.EasingMode.EaseIn;
            animation.EasingFunction = ease;
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Children.Add(animation);
            System.Windows.Media.Animation.Storyboard.SetTarget(animation, this.pieTotalValue);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
            storyboard.Begin();
        }
        
        /// <summary>
        /// Draws a two-slice pie from two labelled values. The bar chart and its legend radio group
        /// are hidden, so only the pie control is visible.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowPieChart(string firstLabel, int firstValue, string secondLabel, int secondValue) {
            this.chartControl.Visibility = System.Windows.Visibility.Visible;
            this.chartControl2.Visibility = System.Windows.Visibility.Collapsed;
            this.rdLegends.Visibility = System.Windows.Visibility.Collapsed;
            // DataSource is cleared before the manual points are added, so a table bound earlier
            // by the other overload cannot mix with or replace them.
            this.pieChart.DataSource = null;
            this.pieChart.Points.Clear();
            this.pieChart.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(firstLabel, firstValue));
            this.pieChart.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(secondLabel, secondValue));
            this.AnimateTotalLabel();
        }
        
        /// <summary>
        /// Binds the pie to a table in which each row becomes a slice, using the named argument and
        /// value columns. Clearing DataSource and Points first removes the two manual points left
        /// by the other overload.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowPieChart(System.Data.DataTable table) {
            this.chartControl.Visibility = System.Windows.Visibility.Visible;
            this.chartControl2.Visibility = System.Windows.Visibility.Collapsed;
            this.rdLegends.Visibility = System.Windows.Visibility.Collapsed;
            this.pieChart.DataSource = null;
            this.pieChart.Points.Clear();
            this.pieChart.DataSource = table;
            this.pieChart.ArgumentDataMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233970);
            this.pieChart.ValueDataMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233982);
            // A colour column is bound only for the department and designation tables (indexes 1
            // and 2). The group roster table at index 3 does not set one here.
            if (((this.chartIndex == 1) 
                        || (this.chartIndex == 2))) {
                this.pieChart.ColorDataMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(233996);
            }
            this.AnimateTotalLabel();
        }
        
        /// <summary>
        /// Shows the registration bar chart for whichever radio button is checked: the yearly
        /// table, the monthly table, or the table for the year in cmbYear. DataSource is reset to
        /// null first, so with no radio checked, or with empty cmbYear text in specific-year mode,
        /// the chart has no data. Each mode also sets its own crosshair label pattern from two
        /// localized parts and two fixed parts.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowBarChart() {
            this.chartControl.Visibility = System.Windows.Visibility.Collapsed;
            this.chartControl2.Visibility = System.Windows.Visibility.Visible;
            this.rdLegends.Visibility = System.Windows.Visibility.Visible;
            this.chartControl2.DataSource = null;
            // The year combo box is disabled here and enabled again only in the specific-year
            // branch, so it is usable only in that mode.
            this.cmbYear.IsEnabled = false;
            if ((this.rdYearly.IsChecked == true)) {
                this.chartControl2.DataSource = this.yearlyTable;
                this.seriesTemplate.CrosshairLabelPattern = (((AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234020)) 
                                + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234032)) 
                                + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234048))) 
                                + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234070));
            }
            if ((this.rdMonthly.IsChecked == true)) {
                // For two language codes, the table is first passed through
                // BarChartDateFormatLanguage before binding. Other languages bind the cached table
                // unchanged.
                if (((AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234088)) 
                            || (AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234102)))) {
                    this.chartControl2.DataSource = AppLib.Data.Function.BarChartDateFormatLanguage(this.monthlyTable);
                }
                else {
                    this.chartControl2.DataSource = this.monthlyTable;
                }
                this.seriesTemplate.CrosshairLabelPattern = (((AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234116)) 
                                + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234130)) 
                                + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234146))) 
                                + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234168));
            }
            if ((this.rdSpecificYear.IsChecked == true)) {
                this.cmbYear.IsEnabled = true;
                // The specific-year table is fetched fresh from the year text on every redraw,
                // unlike the monthly and yearly tables.
                if ((this.cmbYear.Text != string.Empty)) {
                    this.specificYearTable = AppLib.Data.Function.UserSpecificYearCount(this.cmbYear.Text);
                    if (((AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234186)) 
                                || (AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234200)))) {
                        this.chartControl2.DataSource = AppLib.Data.Function.BarChartDateFormatLanguage(this.specificYearTable);
                    }
                    else {
                        this.chartControl2.DataSource = this.specificYearTable;
                    }
                    this.seriesTemplate.CrosshairLabelPattern = (((AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234214))
                                    + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234228))
                                    + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234244)))
                                    + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234266));
                }
            }
        }
        
        /// <summary>
        /// Opens the detail dialog for a clicked pie slice. The label in selectedArgument is
        /// compared with localized labels from top to bottom, and the first equal one picks the
        /// ChartSeriesTitle. For the two labels shared by several charts, shownChart then picks
        /// which heading goes with it. Any exception is written to the error log with its message
        /// instead of reaching the mouse handler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenPieDetails() {
            try {
                if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234284)))) {
                    this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleTotalUsers, AppLib.Data.ChartSeriesTitle.TotalUsers);
                }
                else {
                    if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234310)))) {
                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleTotalUsers, AppLib.Data.ChartSeriesTitle.TotalActiveUsers);
                    }
                    else {
                        if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234340)))) {
                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleDepartment, AppLib.Data.ChartSeriesTitle.TotalUserWithDept);
                        }
                        else {
                            if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234374)))) {
                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleDesignation, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                            }
                            else {
                                // This label is shared by several two-slice pies, so shownChart
                                // picks the heading passed: department, password, card, fp9, fp10,
                                // palm or face. All of them use the same series title.
                                if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234394)))) {
                                    switch (this.shownChart) {
                                        case 1:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleDepartment, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 4:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titlePassword, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 5:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleCard, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 6:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleFp9, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 7:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleFp10, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 8:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titlePalm, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                        case 9:
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleFace, AppLib.Data.ChartSeriesTitle.TotalUserWithDesignation);
                                            break;
                                    }
                                }
                                else {
                                    // This branch and the four after it pass an empty heading
                                    // string, each with its own series title.
                                    if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234426)))) {
                                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalPwdUsers);
                                    }
                                    else {
                                        if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234456)))) {
                                            this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalCardNoUsers);
                                        }
                                        else {
                                            if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234482)))) {
                                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalFp9Users);
                                            }
                                            else {
                                                if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234502)))) {
                                                    this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalFp10Users);
                                                }
                                                else {
                                                    if ((this.selectedArgument == AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234524)))) {
                                                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalPalmUsers);
                                                    }
                                                    else {
                                                        // Every other label ends up here and is told apart
                                                        // by shownChart. The table-bound pies 1 to 3 pass
                                                        // their own headings, and chart 9 passes an empty
                                                        // one.
                                                        switch (this.shownChart) {
                                                            case 1:
                                                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleDepartment, AppLib.Data.ChartSeriesTitle.TotalFaceUsers);
                                                                break;
                                                            case 2:
                                                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleDesignation, AppLib.Data.ChartSeriesTitle.TotalFaceUsers);
                                                                break;
                                                            case 3:
                                                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleGroupRoster, AppLib.Data.ChartSeriesTitle.TotalFaceUsers);
                                                                break;
                                                            case 9:
                                                                this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, "", AppLib.Data.ChartSeriesTitle.TotalFaceUsers);
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // ShowDialog blocks until the detail window closes, so this window cannot be used
                // in the meantime.
                this.chartDetails.ShowDialog();
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234546), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234580), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234616), ex.Message);
            }
        }
        
        /// <summary>
        /// Opens the detail dialog for a clicked bar, but only while the bar chart (index 10) is
        /// the one drawn. The series title follows the checked radio button, and specific-year mode
        /// uses the same MonthlyUsers title as monthly mode. Exceptions are logged with their
        /// message.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenBarDetails() {
            try {
                if ((this.shownChart == 10)) {
                    if ((this.rdYearly.IsChecked == true)) {
                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleRegistration, AppLib.Data.ChartSeriesTitle.YearlyUsers);
                    }
                    if ((this.rdMonthly.IsChecked == true)) {
                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleRegistration, AppLib.Data.ChartSeriesTitle.MonthlyUsers);
                    }
                    if ((this.rdSpecificYear.IsChecked == true)) {
                        this.chartDetails = new Ingress.wChartDetails(this.shownChart, this.selectedArgument, this.titleRegistration, AppLib.Data.ChartSeriesTitle.MonthlyUsers);
                    }
                    this.chartDetails.ShowDialog();
                }
            }
            catch (System.Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234664), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234698), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234734), ex.Message);
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }
        
        /// <summary>
        /// Pages back one chart and shows a wait cursor during the redraw. From index 3 this sets 2
        /// and draws the designation pie. The arrow cursor is restored afterwards, since ShowChart
        /// swallows its own exceptions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void imgPreviousMonth_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            if (this.SetChartIndex((this.chartIndex - 1))) {
                this.ShowChart();
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        
        /// <summary>
        /// Pages forward one chart. From index 9 this sets 10, hides the next arrow and draws the
        /// bar chart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void imgNextMonth_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            if (this.SetChartIndex((this.chartIndex + 1))) {
                this.ShowChart();
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        
        /// <summary>
        /// Checking any of the yearly, monthly or specific-year radio buttons redraws the current
        /// chart. On the bar chart, this rebuilds it in the newly chosen mode.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdChartType_Checked(object sender, System.Windows.RoutedEventArgs e) {
            this.ShowChart();
        }
        
        /// <summary>
        /// Reloads the table for the year now shown in cmbYear and rebinds the bar chart. It
        /// applies the same language-specific date formatting and crosshair pattern as the
        /// specific-year branch of ShowBarChart.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void cmbYear_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e) {
            this.specificYearTable = AppLib.Data.Function.UserSpecificYearCount(this.cmbYear.Text);
            if (((AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234782)) 
                        || (AppLib.IngressLib.SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234796)))) {
                this.chartControl2.DataSource = AppLib.Data.Function.BarChartDateFormatLanguage(this.specificYearTable);
            }
            else {
                this.chartControl2.DataSource = this.specificYearTable;
            }
            this.seriesTemplate.CrosshairLabelPattern = (((AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234810)) 
                            + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234824))
                            + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234840)))
                            + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(234862));
        }
        
        /// <summary>
        /// Hit-tests the pie control at the mouse position. Releasing the button outside any slice
        /// does nothing. Otherwise the slice's argument is stored and OpenPieDetails runs.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PieChart_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            DevExpress.Xpf.Charts.ChartHitInfo hitInfo = this.chartControl.CalcHitInfo(e.GetPosition(this.chartControl));
            if (((hitInfo != null) 
                        && (hitInfo.SeriesPoint != null))) {
                DevExpress.Xpf.Charts.SeriesPoint point = hitInfo.SeriesPoint;
                // For two-slice pies, the argument is the label given to SeriesPoint. For
                // table-bound pies, it comes from the argument column. OpenPieDetails compares
                // this value against its labels.
                this.selectedArgument = point.Argument;
                this.OpenPieDetails();
            }
        }
        
        /// <summary>
        /// Works the same way as the pie handler but on chartControl2. The clicked bar's argument
        /// goes to OpenBarDetails, which passes it to the detail dialog.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BarChart_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            DevExpress.Xpf.Charts.ChartHitInfo hitInfo = this.chartControl2.CalcHitInfo(e.GetPosition(this.chartControl2));
            if (((hitInfo != null) 
                        && (hitInfo.SeriesPoint != null))) {
                DevExpress.Xpf.Charts.SeriesPoint point = hitInfo.SeriesPoint;
                this.selectedArgument = point.Argument;
                this.OpenBarDetails();
            }
        }
    }
}
