// Stand-in for DevExpress printing: DevExpress.XtraPrinting.Native.ExportOptionsControllers.ExportOptionsControllerBase,
// what lists the options of an export format as editor lines: one a browsable, writable option, an enum
// option offering its values (page modes only the available ones), a flag true and false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraPrinting.Native.Lines;

namespace DevExpress.XtraPrinting.Native.ExportOptionsControllers
{
    public class ExportOptionsControllerBase
    {
        /// <summary>
        /// Every kind of options gets this one controller, which ignores the options it is given;
        /// DevExpress returns a controller made for the options' format.
        /// </summary>
        public static ExportOptionsControllerBase GetControllerByOptions(ExportOptionsBase options)
        {
            return new ExportOptionsControllerBase();
        }

        /// <summary>
        /// hiddenOptions is ignored, so every writable, browsable option gets a line; DevExpress
        /// leaves out the option kinds listed there.
        /// </summary>
        public ILine[] GetExportLines(ExportOptionsBase options, ILineFactory lineFactory, AvailableExportModes exportModes, List<ExportOptionKind> hiddenOptions)
        {
            List<ILine> lines = new List<ILine>();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(options))
            {
                if (property.IsReadOnly || !property.IsBrowsable)
                    continue;
                object[] values = null;
                if (property.PropertyType.IsEnum)
                    values = (ModesOf(property.PropertyType, exportModes) ?? Enum.GetValues(property.PropertyType)).Cast<object>().ToArray();
                else if (property.PropertyType == typeof(bool))
                    values = new object[] { true, false };
                lines.Add(lineFactory.CreateLine(property, options, values));
            }
            return lines.ToArray();
        }

        private static IEnumerable ModesOf(Type modeType, AvailableExportModes modes)
        {
            if (modeType == typeof(RtfExportMode)) return modes.Rtf;
            if (modeType == typeof(DocxExportMode)) return modes.Docx;
            if (modeType == typeof(HtmlExportMode)) return modes.Html;
            if (modeType == typeof(ImageExportMode)) return modes.Image;
            if (modeType == typeof(XlsExportMode)) return modes.Xls;
            if (modeType == typeof(XlsxExportMode)) return modes.Xlsx;
            return null;
        }
    }
}
