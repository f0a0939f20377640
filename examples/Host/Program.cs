// The host's part, and no more: builds Shared.Tools from the settings, then opens the screen or
// runs the print job named on the command line.
using System;
using System.Configuration;
using System.Windows.Forms;

namespace Host
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // AppSettings gives null for a key that is not in the config file, so a missing
            // Connection, LoginName or ApplicationName reaches Shared.Tools as null; the base
            // directory is the one value that is always set.
            var settings = ConfigurationManager.AppSettings;
            var tools = new Shared.Tools(settings["Connection"], settings["LoginName"], settings["ApplicationName"],
                AppDomain.CurrentDomain.BaseDirectory);
            // Each Msg call made by the screens and print classes writes the current status text
            // to the console, and a cleared status (Msg()) writes an empty line.
            tools.StatusChanged += (s, e) => Console.WriteLine(tools.StatusText);
            // With no arguments the switch gets "", which falls to the usage text and exit code 2.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "templates":
                    // Application.Run blocks until the form closes, and the exit code is then 0
                    // whatever the user did on the screen.
                    Application.Run(new CustomReportsInt.frmReportTemplate(ref tools));
                    return 0;
                case "rdlc-templates":
                    Application.Run(new CustomReportsInt.frmRptTemplateDetails(ref tools));
                    return 0;
                case "template-map":
                    Application.Run(new CustomReportsInt.frmReportTemplateMap(ref tools));
                    return 0;
                case "field-mapping":
                    Application.Run(new CustomReportsInt.frmFieldMapping(ref tools));
                    return 0;
                case "print":
                {
                    string path = "", err = "";
                    // args[1] must be present and a whole number, or the exception from int.Parse
                    // ends the process. A result of 1 means the print succeeded; any other value
                    // prints err and exits with 1.
                    if (new CustomReportsInt.TransPrint(ref tools, int.Parse(args[1])).TransmittalPrint(ref path, ref err) == 1) return 0;
                    Console.WriteLine(err);
                    return 1;
                }
                case "print-pdf":
                {
                    string path = "", err = "";
                    // Unlike "print", this passes the date argument and a new ReportViewer; on
                    // success path holds the written file, which is printed for the caller.
                    var viewer = new Microsoft.Reporting.WinForms.ReportViewer();
                    if (new CustomReportsInt.TransPrint(ref tools, int.Parse(args[1]), args[2], ref viewer).TransmittalPrint(ref path, ref err) != 1)
                    {
                        Console.WriteLine(err);
                        return 1;
                    }
                    Console.WriteLine(path);
                    return 0;
                }
                case "excel":
                {
                    string path = "", err = "";
                    // iShowExcel is set to 0 before PrintTrans runs, and the path printed on
                    // success comes from sSavedPath, not from the ref path argument.
                    var print = new CustomReportsInt.TransPrint(ref tools, int.Parse(args[1]), args[2]) { iShowExcel = 0 };
                    if (print.PrintTrans(false, ref path, ref err) != 1)
                    {
                        Console.WriteLine(err);
                        return 1;
                    }
                    Console.WriteLine(print.sSavedPath);
                    return 0;
                }
                case "custom-print":
                {
                    string err = "";
                    var viewer = new Microsoft.Reporting.WinForms.ReportViewer();
                    // Release mode needs both the login and the date, so five or more arguments;
                    // with only four, args[3] is dropped and blanks are passed.
                    bool release = args.Length > 4;
                    var print = new CustomReportsInt.cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools, ref viewer);
                    if (print.GetTransData(int.Parse(args[1]), int.Parse(args[2]), release ? args[3] : "", release ? args[4] : "", ref err) != 1)
                    {
                        Console.WriteLine(err);
                        return 1;
                    }
                    // Without release mode, a successful GetTransData ends here with 0 and no file
                    // is written.
                    if (!release) return 0;
                    string mime, encoding, extension; string[] streams; Microsoft.Reporting.WinForms.Warning[] warnings;
                    // For transaction 12 this gives "<application folder>\WRENCH TEMP\Release
                    // 12.pdf"; CreateDirectory makes the folder when it is missing, and
                    // WriteAllBytes overwrites an earlier file of that name.
                    string path = System.IO.Path.Combine(tools.ApplicationPath, "WRENCH TEMP", "Release " + args[1] + ".pdf");
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                    // Renders whatever GetTransData loaded into the viewer's local report; the out
                    // values are required by Render and are not used.
                    System.IO.File.WriteAllBytes(path, viewer.LocalReport.Render("PDF", "", out mime, out encoding, out extension, out streams, out warnings));
                    Console.WriteLine(path);
                    return 0;
                }
                default:
                    // Exit code 2 marks a bad command line, apart from the 1 of a failed job.
                    Console.WriteLine("usage: Host.exe templates|rdlc-templates|template-map|field-mapping | print TRANS_ID | print-pdf TRANS_ID DATE | excel TRANS_ID TYPE_CODE | custom-print TRANS_ID STATUS [RELEASE_LOGIN RELEASE_DATE]");
                    return 2;
            }
        }
    }
}
