/*
 * Builds a one-page PDF report for a transmitter with PdfSharpCore. The layout image is stretched
 * over the whole page, and the product and diagram images, the model title and one label-and-value
 * line for each setting are drawn on top of it. The labels and the yes/no words come from fixed
 * tables with one column per language, picked by the language name passed in. Null values are left
 * out and the lines after them move up. Any exception raised while building or saving is caught
 * and returned as its message instead of being thrown.
 */
using System;
using System.Drawing;
using System.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace ReportPDF
{
    /// <summary>
    /// The configuration report of a transmitter: a one-page PDF.
    /// </summary>
    public class ReportPDF
    {
        #region STRUCTURES

        /// <summary>
        /// Every value arrives as ready-made text and is printed as given, apart from the units
        /// appended to some; a null string drops that row from the report.
        /// </summary>
        public struct Transmitter_Report_Struct
        {
            public string Model;
            public string Descriptor;
            public string outputUnits;
            public string inputUnits;
            public string ConfigurationDate;
            public string CurrErrorUp;
            public string CurrLimitDown;
            public string CurrLimitUp;
            public string CurrMax;
            public string CurrMin;
            public string CurrOffset;
            public bool NamurActive;
            public string FW_Version;
            public string HW_Version;
            public string TempMax;
            public string TempMin;
            public bool InvertOutput;
            public string TimeRefresh;
            public string SensorType;
            public string ResistanceOffset;
            public string NumberWires;
            /// <summary>
            /// The target file of document.Save; an existing file at that path is replaced.
            /// </summary>
            public string FilePath2Save;
        }

        #endregion STRUCTURES

        #region LABELS

        /// <summary>
        /// A name's position here is the column used in Labels, Yes and No: 0 for English, 1 for
        /// Portuguese and 2 for Spanish.
        /// </summary>
        private static readonly string[] Languages = { "ENGLISH", "PORTUGUÊS", "ESPAÑOL" };

        /// <summary>
        /// Row i labels values[i] in TransmitterHeadReport, so the 18 rows here and the 18 entries
        /// there must stay in the same order.
        /// </summary>
        private static readonly string[][] Labels =
        {
            new string[] { "Descriptor", "Descritor", "Descriptor" },
            new string[] { "Sensor type", "Tipo de sensor", "Tipo de sensor" },
            new string[] { "Temperature min.", "Temperatura mín.", "Temperatura mín." },
            new string[] { "Temperature max.", "Temperatura máx.", "Temperatura máx." },
            new string[] { "Resistance offset", "Offset de resistência", "Offset de resistencia" },
            new string[] { "Number of wires", "Número de fios", "Número de hilos" },
            new string[] { "Current min.", "Corrente mín.", "Corriente mín." },
            new string[] { "Current max.", "Corrente máx.", "Corriente máx." },
            new string[] { "Current offset", "Offset de corrente", "Offset de corriente" },
            new string[] { "Lower limit", "Limite inferior", "Límite inferior" },
            new string[] { "Upper limit", "Limite superior", "Límite superior" },
            new string[] { "Open circuit error", "Erro de circuito aberto", "Error de circuito abierto" },
            new string[] { "NAMUR NE43", "NAMUR NE43", "NAMUR NE43" },
            new string[] { "Invert output", "Inverter saída", "Invertir salida" },
            new string[] { "Refresh time", "Tempo de atualização", "Tiempo de actualización" },
            new string[] { "Firmware version", "Versão de firmware", "Versión de firmware" },
            new string[] { "Hardware version", "Versão de hardware", "Versión de hardware" },
            new string[] { "Configuration date", "Data da configuração", "Fecha de configuración" }
        };

        private static readonly string[] Yes = { "Yes", "Sim", "Sí" };
        private static readonly string[] No = { "No", "Não", "No" };

        #endregion LABELS

        /// <summary>
        /// Writes the report to FilePath2Save: the layout image as the page, the title, the product
        /// and diagram images and the configuration values. Returns null when written, else the error.
        /// </summary>
        public string TransmitterHeadReport(Transmitter_Report_Struct Transmitter, Image Layout, Image Product, Image Diagram, string language)
        {
            try
            {
                // PdfSharpCore needs an image source implementation before XImage.FromStream can
                // decode images. The setting is static, so it is made once for the process and
                // left alone if already set.
                if (ImageSource.ImageSourceImpl == null)
                    ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();

                // An unknown name gives an IndexOf result of -1, which Max turns into English.
                // Case does not matter: "español" upper-cases to "ESPAÑOL" and selects column 2. A
                // null language throws, and the exception comes back as the error message.
                int lang = Math.Max(0, Array.IndexOf(Languages, language.ToUpper()));

                // Worked example: a CurrMin of "4.00" with outputUnits "mA" becomes "4.00 mA".
                string[] values =
                {
                    Transmitter.Descriptor,
                    Transmitter.SensorType,
                    With_Units(Transmitter.TempMin, Transmitter.inputUnits),
                    With_Units(Transmitter.TempMax, Transmitter.inputUnits),
                    Transmitter.ResistanceOffset,
                    Transmitter.NumberWires,
                    With_Units(Transmitter.CurrMin, Transmitter.outputUnits),
                    With_Units(Transmitter.CurrMax, Transmitter.outputUnits),
                    With_Units(Transmitter.CurrOffset, Transmitter.outputUnits),
                    With_Units(Transmitter.CurrLimitDown, Transmitter.outputUnits),
                    With_Units(Transmitter.CurrLimitUp, Transmitter.outputUnits),
                    With_Units(Transmitter.CurrErrorUp, Transmitter.outputUnits),
                    Transmitter.NamurActive ? Yes[lang] : No[lang],
                    Transmitter.InvertOutput ? Yes[lang] : No[lang],
                    With_Units(Transmitter.TimeRefresh, "ms"),
                    Transmitter.FW_Version,
                    Transmitter.HW_Version,
                    Transmitter.ConfigurationDate
                };

                PdfDocument document = new PdfDocument();
                PdfPage page = document.AddPage();
                XGraphics graphics = XGraphics.FromPdfPage(page);

                // Drawn first and stretched to the full page, so everything drawn later lands on
                // top of it.
                Draw(graphics, Layout, 0, 0, page.Width, page.Height);
                // Both images are stretched into 140 by 120 boxes at x 400, whatever their own
                // proportions; the diagram's box starts 20 points below the product's box.
                Draw(graphics, Product, 400, 90, 140, 120);
                Draw(graphics, Diagram, 400, 230, 140, 120);

                graphics.DrawString(Transmitter.Model, new XFont("Arial", 16, XFontStyle.Bold), XBrushes.Black, 50, 70);

                XFont font = new XFont("Arial", 10);
                double y = 110;
                // Rows start at y 110 and step by 18, with labels at x 50 and values at x 200;
                // when all 18 rows are present the last one sits at y 416.
                for (int i = 0; i < values.Length; i++)
                {
                    // A skipped row does not advance y, so it leaves no blank gap.
                    if (values[i] == null)
                        continue;
                    graphics.DrawString(Labels[i][lang] + ":", font, XBrushes.Black, 50, y);
                    graphics.DrawString(values[i], font, XBrushes.Black, 200, y);
                    y += 18;
                }

                document.Save(Transmitter.FilePath2Save);
                return null;
            }
            catch (Exception erro)
            {
                // Callers test for null; any other return value is the exception's message, for
                // example when the save path cannot be written.
                return erro.Message;
            }
        }

        private string With_Units(string value, string units)
        {
            // A missing value stays null, so its row is dropped instead of printing the units on
            // their own.
            return value == null ? null : value + " " + units;
        }

        private void Draw(XGraphics graphics, Image image, double x, double y, double width, double height)
        {
            if (image == null)
                return;

            MemoryStream stream = new MemoryStream();
            // The System.Drawing image is copied to PNG bytes because XImage.FromStream reads an
            // encoded stream.
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            byte[] png = stream.ToArray();
            // FromStream takes a factory, so each call creates a fresh MemoryStream over the same
            // bytes, positioned at the start.
            graphics.DrawImage(XImage.FromStream(() => new MemoryStream(png)), x, y, width, height);
        }
    }
}
