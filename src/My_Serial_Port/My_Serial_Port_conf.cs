/*
 * Holds one SerialPort and a borderless, non-top-level settings form for it, with the settings
 * kept in Serial_Port_Settings.xml in the executable's folder. Reading that file creates it with
 * defaults when it is missing. The form fills its controls from the file on Load and, on Save,
 * writes the edited values back and applies them to the port through Reload_Serial_Configs. Only
 * Reload_Serial_Configs copies the file's values onto the port, so it has to run before Open for
 * them to take effect. Open starts a background thread that polls the port and raises
 * ReceivedMessage with each batch of bytes, and Close stops that thread by closing the port it
 * polls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace My_Serial_Port
{
    /// <summary>
    /// The serial port every device command goes through, and the form that edits its settings.
    /// The settings live in one XML file beside the program, shared by every instance.
    /// </summary>
    public class My_Serial_Port_conf : Form
    {
        #region STRUCTURES

        /// <summary>
        /// One record of the settings file, with one field per element; the text fields hold enum
        /// names or numbers exactly as written in the XML, and Reload_Serial_Configs parses them.
        /// </summary>
        public struct Serial_Settings
        {
            public string Name;
            public int Baudrate;
            public int DataBits;
            public string Parity;
            public string StopBits;
            public int ReadTimeout;
            public int WriteTimeout;
            public string Handshaking;
            public string RTS_Enable;
            public string DTR_Enable;
            public string DataMode;
        }

        #endregion STRUCTURES

        #region EVENTS

        /// <summary>
        /// Raised on the reader thread, not the UI thread, so a handler that touches controls has
        /// to marshal the call to them itself.
        /// </summary>
        public delegate void ReceivedMessage_Serial(string message);
        public event ReceivedMessage_Serial ReceivedMessage;

        #endregion EVENTS

        #region VARS

        private SerialPort Port = new SerialPort();
        /// <summary>
        /// Set by each successful Open; Close joins it, so Close returns only after Read_Port has
        /// left its loop.
        /// </summary>
        private Thread Reader;
        private string Settings_File_path;

        private ComboBox cmb_Name = new ComboBox();
        private ComboBox cmb_Baudrate = new ComboBox();
        private ComboBox cmb_DataBits = new ComboBox();
        private ComboBox cmb_Parity = new ComboBox();
        private ComboBox cmb_StopBits = new ComboBox();
        private ComboBox cmb_Handshake = new ComboBox();
        private NumericUpDown num_ReadTimeout = new NumericUpDown();
        private NumericUpDown num_WriteTimeout = new NumericUpDown();
        private Button btn_Save = new Button();

        #endregion VARS

        #region INIT

        public My_Serial_Port_conf()
        {
            // The path follows the running executable's folder, not the working directory, so
            // every instance reads and writes the same file.
            string appPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            Settings_File_path = appPath + "\\" + "Serial_Port_Settings.xml";

            InitializeComponent();
        }

        /// <summary>
        /// Builds the layout in code: Add_Row puts each label and control in the next row, so the
        /// eight settings fill rows 0 to 7 and the Save button goes in column 1 of row 8 below
        /// them. The combo lists hold fixed baud, data and stop values plus the Parity and
        /// Handshake enum names, which is the form Enum.Parse reads back later.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);

            cmb_Baudrate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            cmb_DataBits.Items.AddRange(new object[] { "7", "8" });
            cmb_Parity.Items.AddRange(Enum.GetNames(typeof(Parity)));
            cmb_StopBits.Items.AddRange(new object[] { "1", "2" });
            cmb_Handshake.Items.AddRange(Enum.GetNames(typeof(Handshake)));
            num_ReadTimeout.Maximum = num_WriteTimeout.Maximum = 60000;

            Add_Row(table, "Port", cmb_Name);
            Add_Row(table, "Baud rate", cmb_Baudrate);
            Add_Row(table, "Data bits", cmb_DataBits);
            Add_Row(table, "Parity", cmb_Parity);
            Add_Row(table, "Stop bits", cmb_StopBits);
            Add_Row(table, "Handshake", cmb_Handshake);
            Add_Row(table, "Read timeout (ms)", num_ReadTimeout);
            Add_Row(table, "Write timeout (ms)", num_WriteTimeout);

            btn_Save.Text = "Save";
            btn_Save.Click += new EventHandler(btn_Save_Click);
            table.Controls.Add(btn_Save, 1, 8);

            Controls.Add(table);
            Text = "Serial Port";
            Width = 320;
            Height = 320;
            // a hosted form (WindowsFormsHost) must not be a top-level window
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Load += new EventHandler(My_Serial_Port_conf_Load);
        }

        private void Add_Row(TableLayoutPanel table, string label, Control control)
        {
            Label lbl = new Label();
            lbl.Text = label;
            lbl.AutoSize = true;
            lbl.Anchor = AnchorStyles.Left;
            control.Width = 150;
            // RowCount starts at 0 and serves as the index of the next free row; it is incremented
            // only after both adds, so a label and its control share a row.
            table.Controls.Add(lbl, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }

        private void My_Serial_Port_conf_Load(object sender, EventArgs e)
        {
            // Read first, so a missing file is created with the defaults before anything is shown.
            Serial_Settings settings = Read_Settings_File();

            // A saved name that is absent from the system's port list still shows as the combo's
            // text.
            cmb_Name.Items.AddRange(SerialPort.GetPortNames());
            cmb_Name.Text = settings.Name;
            cmb_Baudrate.Text = settings.Baudrate.ToString();
            cmb_DataBits.Text = settings.DataBits.ToString();
            // Parsing and printing the name normalises its case to the enum's own spelling, so
            // "none" becomes "None", which matches a list item; text that is not a Parity name
            // throws here.
            cmb_Parity.Text = ((Parity)Enum.Parse(typeof(Parity), settings.Parity, true)).ToString();
            cmb_StopBits.Text = settings.StopBits;
            cmb_Handshake.Text = settings.Handshaking;
            // NumericUpDown throws for values outside Minimum 0 and Maximum 60000, so a timeout
            // outside that range in the file stops the Load.
            num_ReadTimeout.Value = settings.ReadTimeout;
            num_WriteTimeout.Value = settings.WriteTimeout;
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            // The file is read again rather than the settings being built from scratch, so
            // RTS_ENABLE, DTR_ENABLE and DATAMODE, which the form does not edit, are written back
            // unchanged.
            Serial_Settings settings = Read_Settings_File();

            settings.Name = cmb_Name.Text;
            // Typed text that is not a whole number throws FormatException before anything is
            // written.
            settings.Baudrate = Convert.ToInt32(cmb_Baudrate.Text);
            settings.DataBits = Convert.ToInt32(cmb_DataBits.Text);
            settings.Parity = cmb_Parity.Text;
            settings.StopBits = cmb_StopBits.Text;
            settings.Handshaking = cmb_Handshake.Text;
            settings.ReadTimeout = (int)num_ReadTimeout.Value;
            settings.WriteTimeout = (int)num_WriteTimeout.Value;

            // The values are written before they are applied, so the file holds them even if
            // applying them to the port throws, for example when PortName is changed while the
            // port is open.
            Write_Settings_file(settings);
            Reload_Serial_Configs(settings);
        }

        #endregion INIT

        #region SETTINGS_FILE

        /// <summary>
        /// Returns the file's values, or writes and returns the defaults when the file is absent.
        /// Elements the switch does not know are ignored, and a missing element leaves its field at
        /// the struct default: null for strings and 0 for numbers.
        /// </summary>
        public Serial_Settings Read_Settings_File()
        {
            Serial_Settings settings = new Serial_Settings();

            if (!File.Exists(Settings_File_path))
            {
                settings.Name = "COM1";
                settings.Baudrate = 1200;
                settings.DataBits = 8;
                settings.Parity = "None";
                settings.StopBits = "2";
                settings.ReadTimeout = 1000;
                settings.WriteTimeout = 1000;
                settings.Handshaking = "None";
                settings.RTS_Enable = "";
                settings.DTR_Enable = "";
                settings.DataMode = "";
                Write_Settings_file(settings);
                return settings;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(Settings_File_path);

            // Each child of the root is cast to XmlElement, so the root may contain only elements;
            // a comment or text node among them throws InvalidCastException.
            foreach (XmlElement node in doc.DocumentElement)
            {
                switch (node.Name)
                {
                    case "NAME": settings.Name = node.InnerText; break;
                    case "BAUDRATE": settings.Baudrate = Convert.ToInt32(node.InnerText); break;
                    case "DATABITS": settings.DataBits = Convert.ToInt32(node.InnerText); break;
                    case "PARITY": settings.Parity = node.InnerText; break;
                    case "STOP_BITS": settings.StopBits = node.InnerText; break;
                    case "READTIMEOUT": settings.ReadTimeout = Convert.ToInt32(node.InnerText); break;
                    case "WRITETIMEOUT": settings.WriteTimeout = Convert.ToInt32(node.InnerText); break;
                    case "HANDSHAKE": settings.Handshaking = node.InnerText; break;
                    case "RTS_ENABLE": settings.RTS_Enable = node.InnerText; break;
                    case "DTR_ENABLE": settings.DTR_Enable = node.InnerText; break;
                    case "DATAMODE": settings.DataMode = node.InnerText; break;
                }
            }

            return settings;
        }

        /// <summary>
        /// Rebuilds the whole file from the struct each time, replacing whatever was there;
        /// Read_Settings_File matches the elements by name, so their order does not matter to it.
        /// </summary>
        public void Write_Settings_file(Serial_Settings settings)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlNode Root = doc.CreateElement("SERIAL_PORT");
            doc.AppendChild(Root);

            Add_Node(doc, Root, "NAME", settings.Name);
            Add_Node(doc, Root, "BAUDRATE", settings.Baudrate.ToString());
            Add_Node(doc, Root, "DATABITS", settings.DataBits.ToString());
            Add_Node(doc, Root, "PARITY", settings.Parity);
            Add_Node(doc, Root, "STOP_BITS", settings.StopBits);
            Add_Node(doc, Root, "READTIMEOUT", settings.ReadTimeout.ToString());
            Add_Node(doc, Root, "WRITETIMEOUT", settings.WriteTimeout.ToString());
            Add_Node(doc, Root, "HANDSHAKE", settings.Handshaking);
            Add_Node(doc, Root, "RTS_ENABLE", settings.RTS_Enable);
            Add_Node(doc, Root, "DTR_ENABLE", settings.DTR_Enable);
            Add_Node(doc, Root, "DATAMODE", settings.DataMode);

            doc.Save(Settings_File_path);
        }

        private void Add_Node(XmlDocument doc, XmlNode Root, string name, string value)
        {
            XmlNode node = doc.CreateElement(name);
            node.InnerText = value;
            Root.AppendChild(node);
        }

        #endregion SETTINGS_FILE

        #region PORT

        /// <summary>
        /// The three enums are parsed by name regardless of case, and Enum.Parse also accepts a
        /// numeric string, so the StopBits text "2" becomes StopBits.Two and "1" becomes
        /// StopBits.One.
        /// </summary>
        public void Reload_Serial_Configs(Serial_Settings settings)
        {
            Port.PortName = settings.Name;
            Port.BaudRate = settings.Baudrate;
            Port.DataBits = settings.DataBits;
            Port.Parity = (Parity)Enum.Parse(typeof(Parity), settings.Parity, true);
            Port.StopBits = (StopBits)Enum.Parse(typeof(StopBits), settings.StopBits, true);
            Port.ReadTimeout = settings.ReadTimeout;
            Port.WriteTimeout = settings.WriteTimeout;
            Port.Handshake = (Handshake)Enum.Parse(typeof(Handshake), settings.Handshaking, true);
            // Only the exact text "TRUE" enables a line; the default empty string, or "true",
            // leaves it off.
            Port.RtsEnable = settings.RTS_Enable == "TRUE";
            Port.DtrEnable = settings.DTR_Enable == "TRUE";
        }

        /// <summary>
        /// If Port.Open throws, no reader thread is started and IsOpen stays false.
        /// </summary>
        public void Open()
        {
            try
            {
                Port.Open();
                Reader = new Thread(Read_Port);
                // A background thread does not keep the process alive once the application's
                // foreground threads have ended.
                Reader.IsBackground = true;
                Reader.Start();
            }
            catch
            {
                // the caller sees the port is not open
            }
        }

        /// <summary>
        /// Declared with new, so it hides Form.Close: a call made through a Form reference reaches
        /// the form's own Close, not this one.
        /// </summary>
        public new void Close()
        {
            Port.Close();
            // Closing the port ends Read_Port's loop, and the reader thread is then joined. The
            // join is skipped on the reader thread itself, for example when a ReceivedMessage
            // handler calls Close, because a thread cannot wait for its own end.
            if (Reader != null && Reader != Thread.CurrentThread)
                Reader.Join();
        }

        public bool IsOpen()
        {
            return Port.IsOpen;
        }

        /// <summary>
        /// Nothing is written when the port is closed; when it is open, Write blocks for up to
        /// WriteTimeout and then throws TimeoutException to the caller.
        /// </summary>
        public void SendMessage(byte[] buffer, int offset, int count)
        {
            if (Port.IsOpen)
                Port.Write(buffer, offset, count);
        }

        /// <summary>
        /// SerialPort throws InvalidOperationException here when the port is not open.
        /// </summary>
        public void ClearInBuffer()
        {
            Port.DiscardInBuffer();
        }

        /// <summary>
        /// Reads the port until it is closed; the bytes reach ReceivedMessage as one char per byte.
        /// </summary>
        private void Read_Port()
        {
            // The IsOpen check is the loop's only exit, so the thread runs until the port is
            // closed.
            while (Port.IsOpen)
            {
                try
                {
                    // When the buffer is empty the thread sleeps 5 ms before checking again, which
                    // bounds the delay between a byte arriving and its event.
                    int count = Port.BytesToRead;
                    if (count == 0)
                    {
                        Thread.Sleep(5);
                        continue;
                    }

                    byte[] buffer = new byte[count];
                    // Read may return fewer bytes than requested, so the count it returns, not the
                    // buffer size, decides how many bytes go into the message.
                    count = Port.Read(buffer, 0, count);

                    string message = "";
                    // Each byte becomes the char with the same code, so 0x41 0x42 gives "AB" and
                    // bytes above 0x7F map to the Latin-1 characters of the same value; no text
                    // encoding is applied. One device reply may arrive split across several
                    // events.
                    for (int i = 0; i < count; i++)
                        message += (char)buffer[i];

                    // Raised once for each read, carrying whatever bytes had arrived by then.
                    if (ReceivedMessage != null)
                        ReceivedMessage(message);
                }
                catch
                {
                    // the port was closed while reading, a read failed or a subscriber threw: read on while the port is open
                    Thread.Sleep(5);
                }
            }
        }

        #endregion PORT
    }
}
