using System.Data;
using AppLib.Data.model;
using AppLib.lib;
using Newtonsoft.Json;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The export options stored with a schedule (JSON); the defaults when the text is not readable.</summary>
        public static objExportOptions GetExportOptions(string stored)
        {
            try
            {
                return JsonConvert.DeserializeObject<objExportOptions>(stored ?? string.Empty) ?? new objExportOptions();
            }
            catch (JsonException)
            {
                return new objExportOptions();
            }
        }

        /// <summary>The export options to store with a schedule (JSON): those chosen, else the defaults of the format.</summary>
        public static string GetExportOptionValue(string options, string exportFormatIndex)
        {
            return string.IsNullOrWhiteSpace(options) ? JsonConvert.SerializeObject(new objExportOptions()) : options;
        }

        /// <summary>The kinds of export the export scheduler makes (ID, name).</summary>
        public static DataTable ExportScheduler_GetAllExportType()
        {
            return clsCommon.SQLDataTable("SELECT ExportTypeID, ExportTypeName FROM exporttype ORDER BY ExportTypeID");
        }
    }
}
