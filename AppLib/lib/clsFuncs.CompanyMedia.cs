using System;
using System.Data;
using System.IO;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The sounds of the events (SoundID first, SoundFile the sound as Base64 text).</summary>
        public static DataTable GetAllEventSound()
        {
            return clsCommon.SQLDataTable("SELECT MediaID AS SoundID, Media AS SoundFile FROM systemmedia ORDER BY MediaID");
        }

        /// <summary>The company's watermark image (Watermark, Base64 text), how it is shown (DisplayWatermark) and whether it is on (WatermarkToggle).</summary>
        public static DataTable GetSystemCompanyWatermark()
        {
            return clsCommon.SQLDataTable("SELECT COALESCE(ImageFileSQLBase64, '') AS Watermark, DisplayWatermark, WatermarkToggle FROM companyinfo ORDER BY CompanyInfoID");
        }

        /// <summary>The company's watermark as an image for the reports, with how it is shown; null when there is none, its show box is unticked or it can't be read.</summary>
        public static System.Drawing.Image GetWatermarkImageFromDB_Image(ref string sDisplayWatermark)
        {
            using (DataTable dt = GetSystemCompanyWatermark())
            {
                if (dt.Rows.Count == 0 || dt.Rows[0]["Watermark"].ToString().Trim() == string.Empty || dt.Rows[0]["WatermarkToggle"].ToString() == "0")
                    return null;
                sDisplayWatermark = dt.Rows[0]["DisplayWatermark"].ToString();
                try
                {
                    using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(dt.Rows[0]["Watermark"].ToString().Trim())))
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                        return new System.Drawing.Bitmap(image);
                }
                catch (Exception ex)
                {
                    WriteErrorLog("AppLib", "clsFuncs", "GetWatermarkImageFromDB_Image", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>Renames a remark (by its ID).</summary>
        public static bool UpdateRemark(string sRemarkID, string sRemark)
        {
            return clsCommon.SQLUpdateCommand("UPDATE remark SET Remark = @remark WHERE RemarkID = @id", Params("@remark", (sRemark ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sRemarkID)));
        }

        /// <summary>Renames a holiday (by its ID).</summary>
        public static bool UpdateHolidayName(string sHolidayID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE holiday SET Name = @name WHERE HolidayID = @id", Params("@name", (sName ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sHolidayID)));
        }
    }
}
