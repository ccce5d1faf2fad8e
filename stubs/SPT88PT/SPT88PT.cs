// Stand-in for the SPT-88PT device module (SPT88PT.dll), a part of the product that is not in this
// repository: a small control with the members the main window calls. It talks to the device through
// SPT88TC_Functions (the same SPT-88 frames), shows the descriptor, refresh time and temperature limits,
// and opens and saves them in a configuration file whose MODEL is SPT_88PT.
using System;
using System.Windows.Controls;
using System.Xml;
using SPT88TC;

namespace SPT88PT
{
    public enum Device_Models
    {
        NONE = 0x00,
        SPT_88PT = 0x02
    };

    public enum Func_Return
    {
        DEVICE_FOUND,
        DEVICE_NOT_FOUND,
        FILE_OPENED,
        FILE_SAVED,
        FILE_NOT_SAVED,
        MODEL_NOT_SUPPORTED
    };

    public class SPT88PT : UserControl
    {
        public delegate void FileOpened_Handler(string FileName);
        public event FileOpened_Handler FileNameChanged;

        public SPT88TC_Functions Functions = new SPT88TC_Functions();

        private static readonly string[] Field_Names = { "DESCRIPTOR", "TIMEREFRESH", "TEMPMIN", "TEMPMAX" };
        private static readonly string[] Label_Keys = { "TRANS_DESCRI", "REFRESH_TIME", "TEMP_MIN", "TEMP_MAX" };
        private Label[] Labels = new Label[Field_Names.Length];
        private TextBox[] Fields = new TextBox[Field_Names.Length];

        private Device_Models WorkingModel;
        private string FilePath;
        private string FileName;
        private bool FileSaved = true;

        public SPT88PT(Device_Models workingModel)
        {
            WorkingModel = workingModel;

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new System.Windows.GridLength(200) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new System.Windows.GridLength(200) });
            for (int i = 0; i < Field_Names.Length; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = System.Windows.GridLength.Auto });
                Labels[i] = new Label();
                Fields[i] = new TextBox { Margin = new System.Windows.Thickness(2) };
                Fields[i].TextChanged += (sender, e) => FileSaved = false;
                Grid.SetRow(Labels[i], i);
                Grid.SetRow(Fields[i], i);
                Grid.SetColumn(Fields[i], 1);
                grid.Children.Add(Labels[i]);
                grid.Children.Add(Fields[i]);
            }
            Content = new GroupBox { Header = WorkingModel.ToString().Replace('_', '-'), Content = grid, Margin = new System.Windows.Thickness(6) };
            Set_Strings2User();
        }

        /// <summary>
        /// Asks the device on the serial port for its model; when it is this one, reads its configuration.
        /// </summary>
        public Func_Return Search_Connect()
        {
            byte[] answer = Functions.Send_Command_to_Device(Functions.Get_Command_Info(SPT88TC_Functions.Command_Names.GET_DEVICE_INFO));
            if (answer.Length < 5 || ((answer[3] << 8) | answer[4]) != (int)WorkingModel)
                return Func_Return.DEVICE_NOT_FOUND;

            SPT88TC_Functions.Transmitter_struct transmitter = Functions.Get_Configurations_From_Device(WorkingModel.ToString());
            Fields[0].Text = transmitter.Descriptor;
            Fields[1].Text = transmitter.Refresh_Time.ToString();
            Fields[2].Text = transmitter.Temp_Min.ToString();
            Fields[3].Text = transmitter.Temp_Max.ToString();
            return Func_Return.DEVICE_FOUND;
        }

        public bool allConfigsSaved()
        {
            return FilePath == null || FileSaved;
        }

        public string GetFileName()
        {
            return FileName;
        }

        public Func_Return OpenConfiguration(string filePath, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            if (doc.DocumentElement["MODEL"].InnerText != WorkingModel.ToString())
                return Func_Return.MODEL_NOT_SUPPORTED;

            for (int i = 0; i < Field_Names.Length; i++)
                Fields[i].Text = doc.DocumentElement[Field_Names[i]].InnerText;

            FilePath = filePath;
            FileName = fileName;
            FileSaved = true;
            if (FileNameChanged != null)
                FileNameChanged(FileName);
            return Func_Return.FILE_OPENED;
        }

        public Func_Return Save_Configuration()
        {
            if (FilePath == null)
                return Func_Return.FILE_NOT_SAVED;

            XmlDocument doc = new XmlDocument();
            XmlNode Root = doc.AppendChild(doc.CreateElement("ROOT"));
            Root.AppendChild(doc.CreateElement("MODEL")).InnerText = WorkingModel.ToString();
            for (int i = 0; i < Field_Names.Length; i++)
                Root.AppendChild(doc.CreateElement(Field_Names[i])).InnerText = Fields[i].Text;
            doc.Save(FilePath);

            FileSaved = true;
            return Func_Return.FILE_SAVED;
        }

        public void Set_Language(string Language)
        {
            Functions.Set_Language_Selected(Language);
        }

        public void Set_Strings2User()
        {
            for (int i = 0; i < Label_Keys.Length; i++)
                Labels[i].Content = Functions.Get_Translation_Phrase(Label_Keys[i]);
        }
    }

    public class SPT88PT_Toolbar : ToolBar
    {
        private SPT88PT Transmitter;
        private Button btn_Save = new Button();

        public SPT88PT_Toolbar(SPT88PT transmitter)
        {
            Transmitter = transmitter;
            btn_Save.Click += (sender, e) => Transmitter.Save_Configuration();
            Items.Add(btn_Save);
            Set_Strings2User();
        }

        public void Set_Strings2User()
        {
            btn_Save.Content = Transmitter.Functions.Get_Translation_Phrase("SAVE_CONFIG");
            btn_Save.ToolTip = Transmitter.Functions.Get_Translation_Phrase("TOOLTIP_SAVE");
        }
    }
}
