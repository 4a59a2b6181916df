namespace Ingress.User
{
    /// <summary>
    /// کلاس تعیین شده برای لیست های کشویی که با قابل انتخاب بودن آنها نیز تعریف میگردد
    /// </summary>
    public class ComboBoxItemCustomEnable
    {
        /// <summary>
        /// متن مربوط به لیست کشویی
        /// </summary>
        public string sText { get; set; }
        /// <summary>
        /// مقدار مربوط به لیست کشویی
        /// </summary>
        public string sValue { get; set; }
        /// <summary>
        /// وضعیت قابل انتخاب بودن لیست کشویی
        /// </summary>
        public bool bIsChecked { get; set; }
    }
}
