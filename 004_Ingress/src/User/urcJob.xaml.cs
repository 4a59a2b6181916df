/*
 * Shows one ObjJob record in a set of editors and lets the user remove it. The constructor keeps
 * the passed record, then fills the labels, sets up the salary editor and the two combo boxes, and
 * finally copies the record's fields into the editors. Both combo boxes hold fixed lists of Combo
 * items: the record's Industry and Specialization values are matched against each list's iValue,
 * and the stored item text is looked up by key through clsFuncs.PopulateMultilangual.
 * EnableController switches all editors between editable and locked together. The delete button
 * flags the record through isDelete and removes this control from its parent StackPanel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib.model;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for urcJob.xaml
    /// </summary>
    public partial class urcJob : UserControl
    {
        /// <summary>
        /// Holds the record this control shows. The constructor replaces the instance created here
        /// with the one passed in, and the delete handler sets isDelete on it.
        /// </summary>
        public ObjJob objJob  = new ObjJob();
        /// <summary>
        /// The three set-up calls run in a fixed order. InitCombo must run before PopulateData: the
        /// combo boxes need their item lists before a value can be matched to an entry, and
        /// InitCombo also clears each EditValue to null, which would wipe the record's values if it
        /// ran afterwards.
        /// </summary>
        public urcJob(ObjJob obj)
        {
            // Creates the named controls declared in the XAML. It must come first because every
            // later step writes to those controls, which are null until this call.
            InitializeComponent();
            // The record is stored before PopulateData reads from it. Until this line the field
            // still points at the default instance from its initializer.
            objJob = obj;

            SetMultilangual();
            InitCombo();
            PopulateData();
        }

        /// <summary>
        /// Sets each caption and the delete button text from the text returned for a fixed key.
        /// tblCompanyName is given the text for the JobTitle key. To add a caption, add its key to
        /// the lookup behind PopulateMultilangual as well as a line here.
        /// </summary>
        private void SetMultilangual()
        {
            tblCompanyName.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobTitle");
            tblSpecialization.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobSpecialization");
            tblRole.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobRole");
            tblIndustry.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobIndustry");
            tblPositionLevel.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobPositionLevel");
            tblJoinedDuration.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobJoinedDuration");
            tblMonthlySalary.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobMonthlySalary");
            tblReasonLeaving.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobReasonLeaving");
            tblBriefJobFunction.Text = clsFuncs.PopulateMultilangual("NoticeboardIGIJobBriefJobFunction");
            btnDelete.Content = clsFuncs.PopulateMultilangual("NoticeboardIGIDelete");
        }

        private void InitCombo()
        {
            // Numeric mask in .NET custom format style. The "#,000.00" part groups thousands,
            // shows at least three integer digits and always two decimals. For example, 1234.5
            // shows as "$ 1,234.50" and 7 shows as "$ 007.00".
            txtMonthlySalary.Mask = "$ #,000.00";
            txtMonthlySalary.MaskType = DevExpress.Xpf.Editors.MaskType.Numeric;
            txtMonthlySalary.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Optimistic;

            {
                // Each braced block scopes its own itemsSource variable, so the same name can be
                // reused for the second combo box. This list feeds the industry combo box.
                List<Combo> itemsSource = PopulateCbo();
                cboIndustry.ItemsSource = itemsSource;
                // These strings must match the Combo property names exactly. The binding is
                // resolved by name at run time, so renaming sDisplay or iValue would leave the
                // list blank or unselectable without a compile error.
                cboIndustry.DisplayMember = "sDisplay";
                cboIndustry.ValueMember = "iValue";
                // Starts with no selection. PopulateData sets the real value afterwards.
                cboIndustry.EditValue = null;
            }
            {
                // The specialization combo box gets its own list from PopulateCbo2. Its numbering
                // differs from the industry list, as noted there.
                List<Combo> itemsSource = PopulateCbo2();
                cboSpecialization.ItemsSource = itemsSource;
                cboSpecialization.DisplayMember = "sDisplay";
                cboSpecialization.ValueMember = "iValue";
                cboSpecialization.EditValue = null;
            }
        }

        /// <summary>
        /// Copies each field of objJob into its editor. The combo boxes receive the raw stored
        /// integers, and each integer selects the entry whose iValue is equal to it. The two lists
        /// are numbered differently, so the same number means different things in the two boxes.
        /// For example, 4 is AviationAerospace as an Industry but Agricultural as a Specialization.
        /// </summary>
        private void PopulateData()
        {
            txtCompanyName.Text = objJob.CompanyName;
            // Specialization is matched against the iValue numbers from PopulateCbo2, which the
            // combo box received in InitCombo.
            cboSpecialization.EditValue = objJob.Specialization;
            txtRole.Text = objJob.Role;
            cboIndustry.EditValue = objJob.Industry;
            txtPositionLevel.Text = objJob.PositionLevel;

            // datEdit1 shows the joined date and datEdit2 the leave date, each through its own
            // DisplayDate method.
            datEdit1.DisplayDate(objJob.JoinedDate);
            datEdit2.DisplayDate(objJob.LeaveDate);
            // The number is converted to text with ToString under the current culture. The numeric
            // mask set in InitCombo then controls how that text is displayed.
            txtMonthlySalary.Text = objJob.MonthlySalary.ToString();
            txtReasonLeaving.Text = objJob.ReasonLeaving;
            txtBriefJobFunction.Text = objJob.BriefJobFunction;
            // Hidden rather than Collapsed keeps the button's layout space when it is not shown,
            // so this control keeps the same size whether or not deletion is offered.
            btnDelete.Visibility = objJob.visibleDelete ? Visibility.Visible : Visibility.Hidden;
        }


        /// <summary>
        /// Locks or unlocks every editor at once. Each chained assignment first sets IsEnabled and
        /// then copies that same value into IsTabStop. A locked editor is therefore both greyed out
        /// and skipped when the user moves focus with Tab. The delete button only has IsEnabled
        /// changed, so its tab stop setting stays as it was.
        /// </summary>
        public void EnableController(bool isEnabled)
        {
            txtCompanyName.IsTabStop = txtCompanyName.IsEnabled = isEnabled;
            cboSpecialization.IsTabStop = cboSpecialization.IsEnabled = isEnabled;
            txtRole.IsTabStop = txtRole.IsEnabled = isEnabled;
            cboIndustry.IsTabStop = cboIndustry.IsEnabled = isEnabled;
            txtPositionLevel.IsTabStop = txtPositionLevel.IsEnabled = isEnabled;
            datEdit1.IsTabStop = datEdit1.IsEnabled = isEnabled;
            datEdit2.IsTabStop = datEdit2.IsEnabled = isEnabled;
            txtMonthlySalary.IsTabStop = txtMonthlySalary.IsEnabled = isEnabled;
            txtReasonLeaving.IsTabStop = txtReasonLeaving.IsEnabled = isEnabled;
            txtBriefJobFunction.IsTabStop = txtBriefJobFunction.IsEnabled = isEnabled;
            btnDelete.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Builds the industry list: 60 entries with iValue running from 0 to 59 without gaps.
        /// Entry 0 is blank and entry 59 is the Other entry. The iValue of each entry is the number
        /// stored in a record's Industry field. Inserting an entry in the middle renumbers every
        /// later entry, so records saved earlier would then show a different industry. Only the
        /// display text comes from the key lookup; the numbers are fixed here.
        /// </summary>
        private List<Combo> PopulateCbo()
        {
            List<Combo> itemsSource = new List<Combo>();
            // Entry 0 has an empty label. A record whose Industry is 0 therefore shows an empty
            // box instead of a named industry.
            itemsSource.Add(new Combo { iValue = 0, sDisplay = "" });
            // From here on, each label is the text returned for its key. The key string is passed
            // exactly as written.
            itemsSource.Add(new Combo { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAccountingAuditing") });
            itemsSource.Add(new Combo { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAdvertisingPublicRelations") });
            itemsSource.Add(new Combo { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAgricultural") });
            itemsSource.Add(new Combo { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAviationAerospace") });
            itemsSource.Add(new Combo { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBankingFinancialServices") });
            itemsSource.Add(new Combo { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBiotechnologyPharmaceutical") });
            itemsSource.Add(new Combo { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBuildingConstructionMaterials") });
            itemsSource.Add(new Combo { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBusinessConsultancy") });
            itemsSource.Add(new Combo { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICallCenterCustomerSupport") });
            itemsSource.Add(new Combo { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIChemicals") });
            itemsSource.Add(new Combo { iValue = 11, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICommercialReal Estate") });
            itemsSource.Add(new Combo { iValue = 12, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICommunications") });
            itemsSource.Add(new Combo { iValue = 13, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIComputerSoftware") });
            itemsSource.Add(new Combo { iValue = 14, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIConsumerMedia") });
            itemsSource.Add(new Combo { iValue = 15, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIDataAnalytics") });
            itemsSource.Add(new Combo { iValue = 16, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIDesignGraphic") });
            itemsSource.Add(new Combo { iValue = 17, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEducationTrainingLibrary") });
            itemsSource.Add(new Combo { iValue = 18, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIElectricalElectronicICTechnical") });
            itemsSource.Add(new Combo { iValue = 19, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEngineering") });
            itemsSource.Add(new Combo { iValue = 20, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEntertainment") });
            itemsSource.Add(new Combo { iValue = 21, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEnvironmentalSustainability") });
            itemsSource.Add(new Combo { iValue = 22, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFashion") });
            itemsSource.Add(new Combo { iValue = 23, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFoodBeverages") });
            itemsSource.Add(new Combo { iValue = 24, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFundingGrants") });
            itemsSource.Add(new Combo { iValue = 25, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIGeneralManagement") });
            itemsSource.Add(new Combo { iValue = 26, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIGovernmentLic") });
            itemsSource.Add(new Combo { iValue = 27, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIHotelHospitality") });
            itemsSource.Add(new Combo { iValue = 28, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIHumanResources") });
            itemsSource.Add(new Combo { iValue = 29, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIImportExportWholesale") });
            itemsSource.Add(new Combo { iValue = 30, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIIndustrialManufacturing") });
            itemsSource.Add(new Combo { iValue = 31, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInformationTechnology") });
            itemsSource.Add(new Combo { iValue = 32, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInstallationRepairMaintenance") });
            itemsSource.Add(new Combo { iValue = 33, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInstrumentationControl") });
            itemsSource.Add(new Combo { iValue = 34, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInsurance") });
            itemsSource.Add(new Combo { iValue = 35, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInteriorDesign") });
            itemsSource.Add(new Combo { iValue = 36, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInternetECommerce") });
            itemsSource.Add(new Combo { iValue = 37, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInvestment") });
            itemsSource.Add(new Combo { iValue = 38, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGILegalCorporateService") });
            itemsSource.Add(new Combo { iValue = 39, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGILogisticsSupplyChain") });
            itemsSource.Add(new Combo { iValue = 40, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIManagementConsultingGeneral") });
            itemsSource.Add(new Combo { iValue = 41, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMedicalHealthCare") });
            itemsSource.Add(new Combo { iValue = 42, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMerchandisingRetailConsumerProducts") });
            itemsSource.Add(new Combo { iValue = 43, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMessengerDeliveryServices") });
            itemsSource.Add(new Combo { iValue = 44, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMiningAndMetals") });
            itemsSource.Add(new Combo { iValue = 45, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOilGas") });
            itemsSource.Add(new Combo { iValue = 46, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOperationalManagement") });
            itemsSource.Add(new Combo { iValue = 47, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOrganizationDevelopment") });
            itemsSource.Add(new Combo { iValue = 48, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPackagingPrinting") });
            itemsSource.Add(new Combo { iValue = 49, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPaperForestProducts") });
            itemsSource.Add(new Combo { iValue = 50, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPoliticIdeology") });
            itemsSource.Add(new Combo { iValue = 51, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPostalCourierServices") });
            itemsSource.Add(new Combo { iValue = 52, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPowerGeneration") });
            itemsSource.Add(new Combo { iValue = 53, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIQualitySafetyEnvironment") });
            itemsSource.Add(new Combo { iValue = 54, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIRealEstate") });
            itemsSource.Add(new Combo { iValue = 55, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIReceptionistAdministrativeSecretarial") });
            itemsSource.Add(new Combo { iValue = 56, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIResearch") });
            itemsSource.Add(new Combo { iValue = 57, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIRestaurants") });
            itemsSource.Add(new Combo { iValue = 58, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGISales") });
            // Last industry entry. A new one added after it would take iValue 60 without changing
            // any existing number.
            itemsSource.Add(new Combo { iValue = 59, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOther") });

            return itemsSource;
        }


        /// <summary>
        /// Builds the specialization list: 65 entries with iValue running from 0 to 64. It shares
        /// many keys with PopulateCbo but adds others, such as Administration at 2. This shifts the
        /// numbers of the shared keys: AdvertisingPublicRelations is 2 in the industry list but 3
        /// here, and RealEstate is 54 there but 64 here. Values stored in Specialization are only
        /// meaningful against this list. Appending an entry keeps earlier numbers unchanged, while
        /// inserting one renumbers everything after it.
        /// </summary>
        private List<Combo> PopulateCbo2()
        {
            List<Combo> itemsSource = new List<Combo>();
            // As in the industry list, 0 is the blank entry shown for a record whose
            // Specialization is 0.
            itemsSource.Add(new Combo { iValue = 0, sDisplay = "" });
            itemsSource.Add(new Combo { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAccountingAuditing") });
            // Administration is not in the industry list. Its position here is why every later
            // shared key has a higher number than in PopulateCbo.
            itemsSource.Add(new Combo { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAdministration") });
            itemsSource.Add(new Combo { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAdvertisingPublicRelations") });
            itemsSource.Add(new Combo { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAgricultural") });
            itemsSource.Add(new Combo { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIArtCreativeDesign") });
            itemsSource.Add(new Combo { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIArts") });
            itemsSource.Add(new Combo { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIAviationAerospace") });
            itemsSource.Add(new Combo { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBankingFinancialServices") });
            itemsSource.Add(new Combo { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBiotechnologyPharmaceutical") });
            itemsSource.Add(new Combo { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBuildingConstructionMaterials") });
            itemsSource.Add(new Combo { iValue = 11, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIBusinessConsultancy") });
            itemsSource.Add(new Combo { iValue = 12, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICallCenterCustomerSupport") });
            itemsSource.Add(new Combo { iValue = 13, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIChemicals") });
            itemsSource.Add(new Combo { iValue = 14, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICommercialReal Estate") });
            itemsSource.Add(new Combo { iValue = 15, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGICommunications") });
            itemsSource.Add(new Combo { iValue = 16, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIComputerSoftware") });
            itemsSource.Add(new Combo { iValue = 17, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIConsumerMedia") });
            itemsSource.Add(new Combo { iValue = 18, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIDataAnalytics") });
            itemsSource.Add(new Combo { iValue = 19, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIDesignGraphic") });
            itemsSource.Add(new Combo { iValue = 20, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEducationTrainingLibrary") });
            itemsSource.Add(new Combo { iValue = 21, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIElectricalElectronicICTechnical") });
            itemsSource.Add(new Combo { iValue = 22, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEngineering") });
            itemsSource.Add(new Combo { iValue = 23, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEntertainment") });
            itemsSource.Add(new Combo { iValue = 24, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIEnvironmentalSustainability") });
            itemsSource.Add(new Combo { iValue = 25, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIExecutiveManagement") });
            itemsSource.Add(new Combo { iValue = 26, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFashion") });
            itemsSource.Add(new Combo { iValue = 27, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFoodBeverages") });
            itemsSource.Add(new Combo { iValue = 28, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIFundingGrants") });
            itemsSource.Add(new Combo { iValue = 29, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIGeneralManagement") });
            itemsSource.Add(new Combo { iValue = 30, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIGovernmentLic") });
            itemsSource.Add(new Combo { iValue = 31, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIHotelHospitality") });
            itemsSource.Add(new Combo { iValue = 32, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIHumanResources") });
            itemsSource.Add(new Combo { iValue = 33, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIImportExportWholesale") });
            itemsSource.Add(new Combo { iValue = 34, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIIndustrialManufacturing") });
            itemsSource.Add(new Combo { iValue = 35, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInformationTechnology") });
            itemsSource.Add(new Combo { iValue = 36, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInstallationRepairMaintenance") });
            itemsSource.Add(new Combo { iValue = 37, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInstrumentationControl") });
            itemsSource.Add(new Combo { iValue = 38, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInsurance") });
            itemsSource.Add(new Combo { iValue = 39, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInteriorDesign") });
            itemsSource.Add(new Combo { iValue = 40, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInternetECommerce") });
            // InternshipStudentIntern also appears only in this list and shifts the entries after
            // it by one more.
            itemsSource.Add(new Combo { iValue = 41, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInternshipStudentIntern") });
            itemsSource.Add(new Combo { iValue = 42, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIInvestment") });
            itemsSource.Add(new Combo { iValue = 43, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGILegalCorporateService") });
            itemsSource.Add(new Combo { iValue = 44, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGILogisticsSupplyChain") });
            itemsSource.Add(new Combo { iValue = 45, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIManagementConsultingGeneral") });
            itemsSource.Add(new Combo { iValue = 46, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMarketingMarketResearch") });
            itemsSource.Add(new Combo { iValue = 47, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMedicalHealthCare") });
            itemsSource.Add(new Combo { iValue = 48, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMerchandisingRetailConsumerProducts") });
            itemsSource.Add(new Combo { iValue = 49, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMessengerDeliveryServices") });
            itemsSource.Add(new Combo { iValue = 50, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMiningAndMetals") });
            itemsSource.Add(new Combo { iValue = 51, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIMiscellaneousOperations") });
            itemsSource.Add(new Combo { iValue = 52, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGINonProfitVolunteer") });
            itemsSource.Add(new Combo { iValue = 53, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOilGas") });
            itemsSource.Add(new Combo { iValue = 54, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOperationalManagement") });
            itemsSource.Add(new Combo { iValue = 55, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIOrganizationDevelopment") });
            itemsSource.Add(new Combo { iValue = 56, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPackagingPrinting") });
            itemsSource.Add(new Combo { iValue = 57, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPaperForestProducts") });
            itemsSource.Add(new Combo { iValue = 58, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPaymentCollection") });
            itemsSource.Add(new Combo { iValue = 59, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPoliticIdeology") });
            itemsSource.Add(new Combo { iValue = 60, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPostalCourierServices") });
            itemsSource.Add(new Combo { iValue = 61, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPowerGeneration") });
            itemsSource.Add(new Combo { iValue = 62, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIPurchasingBuyer") });
            itemsSource.Add(new Combo { iValue = 63, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIQualitySafetyEnvironment") });
            itemsSource.Add(new Combo { iValue = 64, sDisplay = clsFuncs.PopulateMultilangual("NoticeboardIGIRealEstate") });
            // The list ends at RealEstate (64). Unlike the industry list, it has no Other entry.
            return itemsSource;
        }

        #region Mouse event

        /// <summary>
        /// Removes this job entry from the form. The record is flagged first, so isDelete is
        /// already true on objJob by the time the control leaves the visual tree. The cast on the
        /// next line requires this control to sit directly in a StackPanel's Children. Any other
        /// parent makes the cast throw, and that happens after the flag has already been set.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Marks the record instead of discarding it, so code that still holds objJob can tell
            // that this job was deleted.
            objJob.isDelete = true;
            ((StackPanel)this.Parent).Children.Remove(this);
        }
      
        #endregion
    }
}
