/*
 * Checks that ReportPDF.TransmitterHeadReport returns null after writing a report and a non-null
 * result when it cannot write one. The written PDF is checked by reading its text with the
 * external pdftotext tool.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

namespace SPTDeviceManager.Tests
{
    public class ReportPDFTests
    {
        /// <summary>
        /// Fills a thermocouple report with every value given as a string, as the struct takes
        /// them; path is where the PDF is to be written.
        /// </summary>
        private ReportPDF.ReportPDF.Transmitter_Report_Struct Thermocouple_Report(string path)
        {
            ReportPDF.ReportPDF.Transmitter_Report_Struct report = new ReportPDF.ReportPDF.Transmitter_Report_Struct();
            report.Model = "SPT-88TC Termopar";
            report.Descriptor = "Caldeira 2";
            report.SensorType = "Termopar K";
            report.inputUnits = "ºC";
            report.outputUnits = "mA";
            report.TempMin = "-20";
            report.TempMax = "850";
            report.CurrMin = "4";
            report.CurrMax = "20";
            report.CurrOffset = "0";
            report.CurrLimitDown = "3.8";
            report.CurrLimitUp = "20.5";
            report.CurrErrorUp = "21.6";
            report.NamurActive = true;
            report.TimeRefresh = "1000";
            report.FW_Version = "1.2.3";
            report.HW_Version = "1.0.0";
            report.ConfigurationDate = "10-12-2026";
            report.FilePath2Save = path;
            return report;
        }

        [Fact]
        public void Report_Of_A_Thermocouple_Is_Written_In_The_Chosen_Language()
        {
            // GetTempFileName creates an empty file, and appending .pdf gives a separate name for
            // the report.
            string path = Path.GetTempFileName() + ".pdf";
            // One blank 60 × 40 bitmap is passed for all three image arguments.
            Bitmap image = new Bitmap(60, 40);

            string result = new ReportPDF.ReportPDF().TransmitterHeadReport(Thermocouple_Report(path), image, image, image, "PORTUGUÊS");

            Assert.Null(result);
            // The "-" argument makes pdftotext write the text to standard output.
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = pdftotext.StandardOutput.ReadToEnd();
            Assert.Contains("Caldeira 2", text);
            Assert.Contains("Corrente máx.", text);
            Assert.Contains("850 ºC", text);
            // NamurActive true is expected to appear as "Sim" in the Portuguese report.
            Assert.Contains("Sim", text);
            // For this thermocouple report the test expects the "Número de fios" label not to
            // appear.
            Assert.DoesNotContain("Número de fios", text);
        }

        [Fact]
        public void Report_That_Cannot_Be_Written_Gives_The_Error()
        {
            Bitmap image = new Bitmap(60, 40);
            // The directory does not exist, so the file cannot be created; the third image is null
            // here.
            string result = new ReportPDF.ReportPDF().TransmitterHeadReport(Thermocouple_Report("/nonexistent/report.pdf"), image, image, null, "ENGLISH");
            Assert.NotNull(result);
        }
    }
}
