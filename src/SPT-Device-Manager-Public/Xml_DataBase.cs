/*
 * Keeps the program's settings in SPT_Device_Manager_Settings.xml in the executable's folder, and
 * the translated texts in one SPT_Device_Manager_<LANGUAGE>.xml file per language. Each file
 * carries the program's product version under VERSION. The Create methods keep a file whose
 * version matches and otherwise delete it and rebuild it with defaults, so they have to run before
 * any getter loads the files. Getters and setters reload the settings file on every call and
 * setters save it at once, so nothing is cached between calls. Lookups walk fixed element names,
 * and a missing element mostly surfaces as a NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Transmitter_Config
{
    /// <summary>
    /// The settings database of the device manager: an XML file beside the program (languages,
    /// device tree, product links, driver states, serial port name, commands) and one language file per language.
    /// </summary>
    class Xml_DataBase
    {
        #region XML_FILE_PATHS

        private string appPath;
        private string Settings_File_path;
        private string AssemblyVersion;

        #endregion XML_FILE_PATHS

        public Xml_DataBase()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The product version is the stamp File_Is_Current compares against, so a new program
            // version rebuilds every file on the next Create call.
            AssemblyVersion = FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;

            appPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            Settings_File_path = appPath + "\\" + "SPT_Device_Manager_Settings.xml";
        }

        #region CREATE_FILES

        /// <summary>
        /// True only when the file exists and its VERSION text equals AssemblyVersion. An outdated
        /// or unstamped file is deleted, so saved choices such as LANG_CHOSEN, the driver states
        /// and the port name revert to the defaults when it is rebuilt. A file that is not
        /// well-formed XML makes Load throw and is left in place.
        /// </summary>
        private bool File_Is_Current(string FileName)
        {
            if (File.Exists(FileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);
                XmlNode Version_node = doc.DocumentElement["VERSION"];
                if (Version_node != null && Version_node.InnerText == AssemblyVersion)
                    return true;
                File.Delete(FileName);
            }
            return false;
        }

        private XmlNode Add_Node(XmlDocument doc, XmlNode parent, string name, string text)
        {
            XmlNode node = doc.CreateElement(name);
            node.InnerText = text;
            parent.AppendChild(node);
            return node;
        }

        /// <summary>
        /// Every file starts the same way: a UTF-16 declaration, then a ROOT element with VERSION
        /// as its first child, which File_Is_Current reads.
        /// </summary>
        private XmlNode Create_Document(XmlDocument doc)
        {
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-16", null));
            XmlNode Root = doc.CreateElement("ROOT");
            doc.AppendChild(Root);
            Add_Node(doc, Root, "VERSION", AssemblyVersion);
            return Root;
        }

        public void Create_XML_Settings_File()
        {
            if (File_Is_Current(Settings_File_path))
                return;

            XmlDocument doc = new XmlDocument();
            XmlNode Root = Create_Document(doc);

            #region LANGUAGE

            XmlNode languages_node = Add_Node(doc, Root, "LANGUAGES", "");
            Add_Node(doc, languages_node, "LANGUAGE_1", "ENGLISH");
            Add_Node(doc, languages_node, "LANGUAGE_2", "PORTUGUÊS");
            Add_Node(doc, languages_node, "LANGUAGE_3", "ESPAÑOL");
            // Stored in upper case because it becomes part of a language file name: "ENGLISH" maps
            // to SPT_Device_Manager_ENGLISH.xml.
            Add_Node(doc, Root, "LANG_CHOSEN", "ENGLISH");

            #endregion LANGUAGE

            #region DEVICES

            // The element names here are the family and group keys that the device getters put
            // into their XPath, while each MODEL holds a display name and an icon file, for
            // example "SPT-88PT" and "SPT-88PT.png".
            XmlNode families_node = Add_Node(doc, Root, "DEVICE_FAMILIES", "");
            XmlNode family_node = Add_Node(doc, families_node, "TEMPERATURE_TRANSMITTERS", "");
            XmlNode group_node = Add_Node(doc, family_node, "HEAD_TRANSMITTERS", "");
            Add_Node(doc, group_node, "ICON", "Head_Transmitters.png");
            foreach (string model in new string[] { "SPT-88PT", "SPT-88TC" })
            {
                XmlNode model_node = Add_Node(doc, group_node, "MODEL", "");
                Add_Node(doc, model_node, "NAME", model);
                Add_Node(doc, model_node, "ICON", model + ".png");
            }

            #endregion DEVICES

            #region PRODUCT_LINKS

            // the maker's product pages are not known here: an empty link opens nothing
            XmlNode links_node = Add_Node(doc, Root, "PRODUCT_LINKS", "");
            // Keyed by model name with '-' replaced by '_', which is the form GetProductLink looks
            // up.
            Add_Node(doc, links_node, "SPT_88PT", "");
            Add_Node(doc, links_node, "SPT_88TC", "");

            #endregion PRODUCT_LINKS

            #region DRIVERS

            XmlNode drivers_node = Add_Node(doc, Root, "DRIVERS", "");
            // Stored as "TRUE" or "FALSE", the spelling Get_Driver_State compares with.
            Add_Node(doc, drivers_node, "FTDI", "FALSE");
            Add_Node(doc, drivers_node, "MICROCHIP", "FALSE");

            #endregion DRIVERS

            XmlNode serial_node = Add_Node(doc, Root, "SERIAL_PORT", "");
            // Only the port name is kept here, and Copy_Serial_Port_Name overwrites it from the
            // serial port's own settings file.
            Add_Node(doc, serial_node, "NAME", "COM1");

            #region COMMANDS

            XmlNode commands_node = Add_Node(doc, Root, "COMMANDS", "");
            XmlNode GetDeviceInfo_node = Add_Node(doc, commands_node, "GET_DEVICE_INFO", "");
            // Bytes are written as two-digit hex fields separated by ';' and parsed by
            // Get_Command_Info; the element name must equal the matching Command_Names member.
            Add_Node(doc, GetDeviceInfo_node, "COMMAND", "3A;01;00;3B");
            Add_Node(doc, GetDeviceInfo_node, "TIMEOUT", "2000");
            Add_Node(doc, GetDeviceInfo_node, "RETRIES", "3");

            #endregion COMMANDS

            doc.Save(Settings_File_path);
        }

        /// <summary>
        /// Phrases come in pairs of key and text: even indexes become element names and odd indexes
        /// their text, so the array length must be even and each key must be a valid XML name.
        /// </summary>
        private void Create_Language_File(string Language, string[] phrases)
        {
            string FileName = Language_File_path(Language);
            if (File_Is_Current(FileName))
                return;

            XmlDocument doc = new XmlDocument();
            XmlNode Root = Create_Document(doc);
            for (int i = 0; i < phrases.Length; i += 2)
                Add_Node(doc, Root, phrases[i], phrases[i + 1]);
            doc.Save(FileName);
        }

        /// <summary>
        /// Every language file should carry the same keys, because Get_Translation_Phrase returns
        /// an empty string for any key the chosen file lacks.
        /// </summary>
        public void Create_English_Language()
        {
            Create_Language_File("ENGLISH", new string[] {
                "FILE", "File",
                "OPEN_CONFIG", "Open",
                "TOOLTIP_OPEN", "Click to open a saved configuration",
                "CLOSE", "Exit",
                "TOOLS", "Tools",
                "SEARCH_CONNECT", "Search and Connect",
                "TOOLTIP_SEARCH_CONNECT", "Click to search for a connected transmitter and read its configuration",
                "SERIAL_CONFIG", "Serial Port",
                "THEMES", "Themes",
                "LANGUAGE", "Language",
                "HELP", "Help",
                "ABOUT", "About",
                "TRANS_MODEL", "Transmitter Models",
                "PRODUCT_LIST", "Products",
                "GOTOPRODUCT", "Click to configure this product",
                "DEVICE_NOT_RECOGNIZED", "No device recognized. Please verify that your device is connected correctly.",
                "INVALID_FILE", "This file is not a valid configuration file.",
                "UNSAVED_QUESTION", "Do you want to save the changes made to",
                "TEMPERATURE_TRANSMITTERS", "Temperature Transmitters",
                "HEAD_TRANSMITTERS", "Head Transmitters" });
        }

        public void Create_Portugese_Language()
        {
            Create_Language_File("PORTUGUÊS", new string[] {
                "FILE", "Ficheiro",
                "OPEN_CONFIG", "Abrir",
                "TOOLTIP_OPEN", "Clique para abrir uma configuração guardada",
                "CLOSE", "Sair",
                "TOOLS", "Ferramentas",
                "SEARCH_CONNECT", "Procurar e Ligar",
                "TOOLTIP_SEARCH_CONNECT", "Clique para procurar um transmissor ligado e ler a sua configuração",
                "SERIAL_CONFIG", "Porta Série",
                "THEMES", "Temas",
                "LANGUAGE", "Idioma",
                "HELP", "Ajuda",
                "ABOUT", "Acerca de",
                "TRANS_MODEL", "Modelos de Transmissores",
                "PRODUCT_LIST", "Produtos",
                "GOTOPRODUCT", "Clique para configurar este produto",
                "DEVICE_NOT_RECOGNIZED", "Nenhum dispositivo reconhecido. Verifique se o dispositivo está bem ligado.",
                "INVALID_FILE", "Este ficheiro não é um ficheiro de configuração válido.",
                "UNSAVED_QUESTION", "Deseja guardar as alterações feitas em",
                "TEMPERATURE_TRANSMITTERS", "Transmissores de Temperatura",
                "HEAD_TRANSMITTERS", "Transmissores de Cabeça" });
        }

        public void Create_Spanish_Language()
        {
            Create_Language_File("ESPAÑOL", new string[] {
                "FILE", "Archivo",
                "OPEN_CONFIG", "Abrir",
                "TOOLTIP_OPEN", "Haga clic para abrir una configuración guardada",
                "CLOSE", "Salir",
                "TOOLS", "Herramientas",
                "SEARCH_CONNECT", "Buscar y Conectar",
                "TOOLTIP_SEARCH_CONNECT", "Haga clic para buscar un transmisor conectado y leer su configuración",
                "SERIAL_CONFIG", "Puerto Serie",
                "THEMES", "Temas",
                "LANGUAGE", "Idioma",
                "HELP", "Ayuda",
                "ABOUT", "Acerca de",
                "TRANS_MODEL", "Modelos de Transmisores",
                "PRODUCT_LIST", "Productos",
                "GOTOPRODUCT", "Haga clic para configurar este producto",
                "DEVICE_NOT_RECOGNIZED", "Ningún dispositivo reconocido. Verifique que el dispositivo está bien conectado.",
                "INVALID_FILE", "Este archivo no es un archivo de configuración válido.",
                "UNSAVED_QUESTION", "¿Desea guardar los cambios hechos en",
                "TEMPERATURE_TRANSMITTERS", "Transmisores de Temperatura",
                "HEAD_TRANSMITTERS", "Transmisores de Cabezal" });
        }

        #endregion CREATE_FILES

        #region LANGUAGE

        private string Language_File_path(string Language)
        {
            // Upper-cases the name, so "español" and "ESPAÑOL" both map to
            // SPT_Device_Manager_ESPAÑOL.xml.
            return appPath + "\\" + "SPT_Device_Manager_" + Language.ToUpper() + ".xml";
        }

        public string Language_Selected
        {
            // Reads the settings file from disk on every access.
            get { return Load_Settings().DocumentElement["LANG_CHOSEN"].InnerText; }
        }

        public void Set_Language_Selected(string Language)
        {
            XmlDocument doc = Load_Settings();
            // Saved in upper case, matching Language_File_path and the names listed under
            // LANGUAGES.
            doc.DocumentElement["LANG_CHOSEN"].InnerText = Language.ToUpper();
            doc.Save(Settings_File_path);
        }

        public string[] Get_Languages_Availables()
        {
            // Returns the texts of LANGUAGE_1 to LANGUAGE_3 in file order, not their element
            // names.
            return Select_Texts("LANGUAGES/*", false);
        }

        public string Get_Translation_Phrase(string word2Translate)
        {
            XmlDocument doc = new XmlDocument();
            // Loads both the settings file, through Language_Selected, and the language file on
            // every call; a language whose file was never created makes Load throw.
            doc.Load(Language_File_path(Language_Selected));
            XmlNode node = doc.DocumentElement[word2Translate];
            // A key absent from the file gives an empty string rather than null.
            return node == null ? "" : node.InnerText;
        }

        #endregion LANGUAGE

        #region DEVICES

        /// <summary>
        /// A fresh parse on each call, so the next getter sees a value a setter has saved without
        /// any cache to refresh.
        /// </summary>
        private XmlDocument Load_Settings()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Settings_File_path);
            return doc;
        }

        /// <summary>
        /// The texts (or the element names) of the settings nodes an XPath selects.
        /// </summary>
        private string[] Select_Texts(string xpath, bool names)
        {
            List<string> texts = new List<string>();
            // The XPath is relative to ROOT, and names chooses element names over texts. With the
            // default file, Get_Device_Groups("TEMPERATURE_TRANSMITTERS") selects the family's
            // children and returns { "HEAD_TRANSMITTERS" }.
            foreach (XmlNode node in Load_Settings().DocumentElement.SelectNodes(xpath))
                texts.Add(names ? node.Name : node.InnerText);
            return texts.ToArray();
        }

        public string[] Get_Device_Families()
        {
            return Select_Texts("DEVICE_FAMILIES/*", true);
        }

        public string[] Get_Device_Groups(string Family)
        {
            // Family is inserted into the XPath as it is, so it must be an element name such as
            // those Get_Device_Families returns.
            return Select_Texts("DEVICE_FAMILIES/" + Family + "/*", true);
        }

        public string Get_Device_Groups_ICONS(string Family, string Group)
        {
            // Takes the first match; a group with no ICON gives an empty array, and [0] then
            // throws IndexOutOfRangeException.
            return Select_Texts("DEVICE_FAMILIES/" + Family + "/" + Group + "/ICON", false)[0];
        }

        public string[] Get_Device_Models(string Family, string Group)
        {
            // Models and icons come back in document order, so with one NAME and one ICON per
            // MODEL, index i here matches index i of Get_Device_Icons.
            return Select_Texts("DEVICE_FAMILIES/" + Family + "/" + Group + "/MODEL/NAME", false);
        }

        public string[] Get_Device_Icons(string Family, string Group)
        {
            return Select_Texts("DEVICE_FAMILIES/" + Family + "/" + Group + "/MODEL/ICON", false);
        }

        public string GetProductLink(string Product)
        {
            // The model name is turned into the element name, so "SPT-88TC" becomes "SPT_88TC"; an
            // unknown model and an empty link both give null.
            XmlNode node = Load_Settings().DocumentElement["PRODUCT_LINKS"][Product.Replace('-', '_')];
            if (node == null || node.InnerText == "")
                return null;
            return node.InnerText;
        }

        #endregion DEVICES

        #region DRIVERS

        private bool Get_Driver_State(string Driver)
        {
            // Only the exact text "TRUE" counts as installed.
            return Load_Settings().DocumentElement["DRIVERS"][Driver].InnerText == "TRUE";
        }

        private void Set_Driver_State(string Driver, bool Installed)
        {
            XmlDocument doc = Load_Settings();
            // bool.ToString gives "True" or "False", and upper-casing it yields the "TRUE" or
            // "FALSE" that Get_Driver_State expects.
            doc.DocumentElement["DRIVERS"][Driver].InnerText = Installed.ToString().ToUpper();
            doc.Save(Settings_File_path);
        }

        public bool GetFTDIDriverState()
        {
            return Get_Driver_State("FTDI");
        }

        public void SetFTDIDriverState(bool Installed)
        {
            Set_Driver_State("FTDI", Installed);
        }

        public bool GetMICROCHIPDriverState()
        {
            return Get_Driver_State("MICROCHIP");
        }

        public void SetMicrochipDriverState(bool Installed)
        {
            Set_Driver_State("MICROCHIP", Installed);
        }

        #endregion DRIVERS

        #region SERIAL_PORT_AND_COMMANDS

        /// <summary>
        /// Copies the port name of the serial port settings into this database.
        /// </summary>
        public void Copy_Serial_Port_Name()
        {
            // Only the form's Read_Settings_File is used. It writes Serial_Port_Settings.xml with
            // its defaults when that file does not exist yet, so this call can create that file.
            My_Serial_Port.My_Serial_Port_conf Serial_Port = new My_Serial_Port.My_Serial_Port_conf();

            XmlDocument doc = Load_Settings();
            // Only the port name is copied; the baud rate and the other settings stay in the
            // serial port's own file.
            doc.DocumentElement["SERIAL_PORT"]["NAME"].InnerText = Serial_Port.Read_Settings_File().Name;
            doc.Save(Settings_File_path);
        }

        /// <summary>
        /// The serial port name this database holds; the serial port settings themselves are left as they are.
        /// </summary>
        public string Get_Serial_Port_Configs()
        {
            return Load_Settings().DocumentElement["SERIAL_PORT"]["NAME"].InnerText;
        }

        public Command_struct Get_Command_Info(Command_Names Name)
        {
            Command_struct tmp = new Command_struct();
            // Name.ToString() gives the element name, for example GET_DEVICE_INFO; a command with
            // no element here makes the lookups below throw NullReferenceException.
            XmlNode node = Load_Settings().DocumentElement["COMMANDS"][Name.ToString()];

            string[] bytes = node["COMMAND"].InnerText.Split(';');
            tmp.Command_bytes = new byte[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                tmp.Command_bytes[i] = Convert.ToByte(bytes[i], 16);
            // Timeout and Retries are stored as decimal text, unlike the hex command bytes.
            tmp.Timeout = Convert.ToInt32(node["TIMEOUT"].InnerText);
            tmp.Retries = Convert.ToInt32(node["RETRIES"].InnerText);

            return tmp;
        }

        #endregion SERIAL_PORT_AND_COMMANDS
    }
}
