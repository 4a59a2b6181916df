using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class cls_dbms
    {
        /// <summary>The pictures of one screen area (SQT) of the multimedia themes or advertisements (pic_multimedia_theme, pic_multimedia_advertisement).</summary>
        public static DataTable GetMultimediaAllData(int iSQT, string tableName)
        {
            if (tableName != "pic_multimedia_theme" && tableName != "pic_multimedia_advertisement")
                return new DataTable();
            return clsCommon.SQLDataTable("SELECT " + Function.MultimediaColumns + " FROM " + tableName + " p WHERE SQT = @sqt ORDER BY p.ImageId",
                new System.Collections.Generic.Dictionary<string, object> { { "@sqt", iSQT } });
        }
    }
}
