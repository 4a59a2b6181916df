/*
 * The body of ActiveLicense. Every field, persons included, is a string, and the server's answer
 * is reduced to a success flag.
 */
namespace AppLib.Data.api
{
    /// <summary>The company details sent with a licence activation request.</summary>
    public class AdmsLicense
    {
        public string snFile { get; set; }
        public string activeType { get; set; }
        public string continents { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string name { get; set; }
        public string industry { get; set; }
        public string persons { get; set; }
        public string contacts { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string productsSuppliers { get; set; }
    }
}
