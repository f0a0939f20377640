namespace Shared
{
    public class Enumerators
    {
        /// <summary>The database's REPORT_ID of each report.</summary>
        public enum ReportType { Transmittals = 1 }

        /// <summary>The OBJECT number of each kind of row in CUSTOM_OBJECT_CHAR_DETAILS_n.</summary>
        public enum CustomCharObjects { PROJECT = 1 }

        public class ReportExportFormat
        {
            public enum ExportFormat { PDF, Excel, Image }
        }
    }
}
