/*
 * Builds the main window of a WPF tool for configuring devices. The constructor fills a toolbar,
 * the File, Tools and Help menus, a home grid of model buttons and a three-level model tree
 * (family, group, model) from DB lookups. It also creates a configuration control and a toolbar
 * for each of two models and stacks them, hidden, in the same cells of grid_Controls. Tree
 * selection, home-grid clicks, opening an XML configuration and device search all lead through
 * HideProgramControls and then show one model's pair or the home grid. Set_Languages rewrites
 * texts in place by position, so later code depends on the creation order used here. Static
 * helpers convert System.Drawing bitmaps to WPF image sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.IO;
using System.Diagnostics;
using System.Threading;

using SPT88TC;
using SPT88PT;

using System.Windows.Interop;

namespace Transmitter_Config
{
    /// <summary>
    /// Lógica interna para MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Milliseconds before a tooltip opens. Add_ToolTip sets it on each control through
        /// ToolTipService.SetInitialShowDelay.
        /// </summary>
        private const int ToolTip_delay = 300; //define o atraso da exibição do Tip
        /// <summary>
        /// Milliseconds a tooltip stays open, so 5000 is five seconds. Add_ToolTip applies it per
        /// control through ToolTipService.SetShowDuration.
        /// </summary>
        private const int ToolTip_duration = 5000; //define a durção da exibição do Tip
        /// <summary>
        /// Side length in device-independent pixels of menu icons and tree node icons. Tree icons
        /// get this size only when their image path is not empty.
        /// </summary>
        private const int MENU_ICON_SIZE = 18;


        
        private Xml_DataBase DB;
        private Functions General_Functions;
        private SPT88PT.SPT88PT SPT88PTTransmitterConf;
        private SPT88PT.SPT88PT_Toolbar SPT88PTTransmitterToolbar;
        private SPT88TC.SPT88TC SPT88TCTransmitterConf;
        private SPT88TC.SPT88TC_Toolbar SPT88TCTransmitterToolbar;
        /// <summary>
        /// Directory of the running executable, without a trailing separator. Every icon path is
        /// built as appPath + IconsPath + file name, so icons resolve next to the executable
        /// whatever the working directory is.
        /// </summary>
        String appPath;

        /// <summary>
        /// The menu items are kept as fields so that Set_Strings2User can rewrite their headers
        /// when the language changes.
        /// </summary>
        MenuItem Menu_Serial_Port_Config = new MenuItem();
        MenuItem Menu_Search_Connect = new MenuItem();
        MenuItem Menu_Send_Config = new MenuItem();
        MenuItem Menu_Read_Config = new MenuItem();
        /// <summary>
        /// Its IsEnabled flag is switched by Model_Item_Selected and Model_Item_Unselected.
        /// </summary>
        MenuItem Menu_Calibration = new MenuItem();
        MenuItem Menu_Themes = new MenuItem();

        MenuItem subMenu_Open = new MenuItem();
        MenuItem subMenu_Save = new MenuItem();
        MenuItem subMenu_SaveAs = new MenuItem();
        MenuItem subMenu_Close = new MenuItem();

        MenuItem About = new MenuItem();
        Separator Menu_Separator = new Separator();

        /// <summary>
        /// Each theme item replaces the application resource dictionary with one theme file in its
        /// Click handler.
        /// </summary>
        MenuItem Menu_BureauBlack = new MenuItem();
        MenuItem Menu_BureauBlue = new MenuItem();
        MenuItem Menu_ExpressionDark = new MenuItem();
        MenuItem Menu_ExpressionLight = new MenuItem();
        MenuItem Menu_ShinyBlue = new MenuItem();
        MenuItem Menu_ShinyRed = new MenuItem();
        MenuItem Menu_WhistlerBlue = new MenuItem();
        
        MenuItem Menu_Languages = new MenuItem();

        /// <summary>
        /// The home grid gets one button per entry, filled row by row. Each entry also names its
        /// icon file (entry + ".png"). With '-' turned into '_', it becomes the button Name, which
        /// ButtonHomeGrid_Click searches for among the tree's model labels.
        /// </summary>
        string[] iconNames = { "SPT-88PT", "SPT-88TC" };


        /// <summary>
        /// These buttons are appended to toolBar_Global in a fixed order: open button at index 0,
        /// separator at 1, search button at 2. Set_Strings2User reads them back by those indexes.
        /// </summary>
        Button btn_Open_tool = new Button();
        Button btn_SearchConnect_tool = new Button();

        private System.Timers.Timer tmr_splash = new System.Timers.Timer(50);

        /// <summary>
        /// Base window title. TransmitterUniversalConf_FileOpened appends the open file name to it,
        /// and FileOpenOrUnsaved uses it as the prompt caption.
        /// </summary>
        string AppTitle = "SPT Device Manager";
        /// <summary>
        /// Its IsBusy flag is raised and cleared by Show_BusyIndicator and by the worker handlers
        /// below.
        /// </summary>
        Microsoft.Windows.Controls.BusyIndicator busy = new Microsoft.Windows.Controls.BusyIndicator();
        BackgroundWorker bw = new BackgroundWorker();

        /// <summary>
        /// Starts with a backslash because Path.GetDirectoryName returns appPath without a trailing
        /// separator, so plain concatenation gives a valid path.
        /// </summary>
        String IconsPath = @"\images\Icons\";
        /// <summary>
        /// Passed to the WPF SplashScreen constructor, which loads it as an assembly resource name,
        /// not as a file under IconsPath.
        /// </summary>
        String SplashScreenName = "SplashScreen.png";
        /// <summary>
        /// These icon files are looked up under appPath + IconsPath. Add_Toolbar_Button and
        /// AddMenuItem check File.Exists first, so a missing file leaves an empty icon instead of
        /// throwing.
        /// </summary>
        String SearcAndConnectIconFile = "SearchAndConnect.png";
        String OpenConfigurationIconFile = "Open.png";
        String CloseApplicationIconFile = "Close.png";
        String SerailPortIconFile = "SerialPort.png";
        String DictionaryIconFile = "Dictionary.png";
        String AboutIconFile = "About.png";



        /// <summary>
        /// The order of steps matters. DB's settings and language files are created before any
        /// Get_Translation_Phrase call. The toolbar is filled before Set_Strings2User indexes it.
        /// The device controls are assigned last, and Set_Languages dereferences all four device
        /// fields, so they must exist before it first runs.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // MainModule.FileName is the full path of the executable. GetDirectoryName keeps only
            // its folder, e.g. "C:\App\tool.exe" gives "C:\App".
            appPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            DB = new Xml_DataBase();
            General_Functions = new Functions();
            // These creation calls run before the first Get_Translation_Phrase lookup below, which
            // reads phrases for the toolbar and menus.
            DB.Create_XML_Settings_File();
            DB.Create_English_Language();
            DB.Create_Portugese_Language();
            DB.Create_Spanish_Language();


            // The home grid is built before the toolbar, and each button gets a translated tooltip
            // as it is built.
            createIconsHomeScreen(iconNames);


            //Insere o click handler no botão dinâmico
            btn_Open_tool.Click += new RoutedEventHandler(btn_Open_tool_Click);
            // Open button first, so it lands at toolbar index 0, which Set_Strings2User relies on.
            Add_Toolbar_Button(btn_Open_tool, DB.Get_Translation_Phrase("OPEN_CONFIG"), OpenConfigurationIconFile);
            Add_ToolTip(btn_Open_tool, DB.Get_Translation_Phrase("TOOLTIP_OPEN"));

            // The separator takes toolbar index 1, which pushes the search button to index 2.
            Separator sep_model2tools = new Separator();
            toolBar_Global.Items.Add(sep_model2tools);



            btn_SearchConnect_tool.Click += new RoutedEventHandler(btn_SearchConnect_tool_Click);
            Add_Toolbar_Button(btn_SearchConnect_tool, DB.Get_Translation_Phrase("SEARCH_CONNECT"), SearcAndConnectIconFile);
            Add_ToolTip(btn_SearchConnect_tool, DB.Get_Translation_Phrase("TOOLTIP_SEARCH_CONNECT"));


            // With autoClose true the splash fades out over the two-second TimeSpan. Thread.Sleep
            // holds this constructor, which runs on the UI thread, for the same two seconds before
            // the rest of the window is built.
            SplashScreen splash = new SplashScreen(SplashScreenName);
            splash.Show(true);
            splash.Close(new TimeSpan(0,0,2));
            Thread.Sleep(2000); 


            // The tree is built in three levels. Families and groups show translated names. Model
            // nodes show the raw model string, because TreeView_Model_SelectedItemChanged and
            // SearchAndSelectTreeViewItem compare that label with enum names.
            grpBox_Trans_Models.Header = DB.Get_Translation_Phrase("TRANS_MODEL");
            String[] Device_Families = DB.Get_Device_Families();
            TreeViewItem Device_Family;
            TreeViewItem Device_Group;
            // Set_Strings2User later reaches families and groups as TreeView_Model.Items[i] and
            // Items[j] in this same array order, so the tree must not be reordered.
            for (int i = 0; i < Device_Families.Length; i++)
            {
                // Family nodes pass an empty image path, so their Image gets no source and no
                // size.
                Device_Family = addTreeviewItem(this.TreeView_Model, "", DB.Get_Translation_Phrase(Device_Families[i]));
                String[] Device_Groups = DB.Get_Device_Groups(Device_Families[i]);

                for (int j = 0; j < Device_Groups.Length; j++)
                {
                    Device_Group = addTreeviewItem(Device_Family, DB.Get_Device_Groups_ICONS(Device_Families[i], Device_Groups[j]), DB.Get_Translation_Phrase(Device_Groups[j]));
                    String[] Device_Models = DB.Get_Device_Models(Device_Families[i], Device_Groups[j]);
                    // Device_Icons is read with the same index k as Device_Models, so it needs at
                    // least as many entries, or the loop throws IndexOutOfRangeException.
                    String[] Device_Icons = DB.Get_Device_Icons(Device_Families[i], Device_Groups[j]);
                    for (int k = 0; k < Device_Models.Length; k++)
                    {
                        addTreeviewItem(Device_Group, Device_Icons[k], Device_Models[k]);
                    }
                        
                }
            }
            

            // File menu order: Open, separator, Close. AddMenuItem receives full paths here,
            // unlike the other helpers, which prepend appPath themselves.
            Menu_File.Header = DB.Get_Translation_Phrase("FILE");
            AddMenuItem(subMenu_Open, DB.Get_Translation_Phrase("OPEN_CONFIG"), this.appPath + IconsPath + OpenConfigurationIconFile);
            subMenu_Open.Click += new RoutedEventHandler(subMenu_Open_Click);
            Menu_File.Items.Add(subMenu_Open);
            Menu_File.Items.Add(Menu_Separator);
   
            AddMenuItem(subMenu_Close, DB.Get_Translation_Phrase("CLOSE"), this.appPath + IconsPath + CloseApplicationIconFile);
            subMenu_Close.Click += new RoutedEventHandler(subMenu_Close_Click);
            Menu_File.Items.Add(subMenu_Close);


            // Tools menu order: Search and Connect, separator, serial port settings, separator,
            // then Themes and Languages once they are filled.
            AddMenuItem(Menu_Search_Connect, DB.Get_Translation_Phrase("SEARCH_CONNECT"), this.appPath + IconsPath + SearcAndConnectIconFile);
            Menu_Search_Connect.Click += new RoutedEventHandler(Menu_Search_Connect_Click);
            Menu_Search_Connect.IsEnabled = true;
            Menu_Tools.Items.Add(Menu_Search_Connect);

            Separator Separator1 = new Separator();
            Menu_Tools.Items.Add(Separator1);


            AddMenuItem(Menu_Serial_Port_Config, DB.Get_Translation_Phrase("SERIAL_CONFIG"), this.appPath + IconsPath + SerailPortIconFile);
            Menu_Serial_Port_Config.Click += new RoutedEventHandler(Menu_Serial_Port_Config_Click);
            Menu_Tools.Items.Add(Menu_Serial_Port_Config);

            Separator Separator2 = new Separator();
            Menu_Tools.Items.Add(Separator2);



            Menu_Tools.Header = DB.Get_Translation_Phrase("TOOLS");

            // The parent item has its own Click handler, but the theme switch itself is done by
            // the sub items.
            Menu_Themes.Header = DB.Get_Translation_Phrase("THEMES");
            Menu_Themes.Click += new RoutedEventHandler(Menu_Themes_Click);

            // Theme names are fixed text, not phrase keys, so Set_Strings2User leaves them
            // unchanged.
            Menu_BureauBlack.Header = "Bureau Black";
            Menu_BureauBlack.Click += new RoutedEventHandler(Menu_BureauBlack_Click);
            Menu_Themes.Items.Add(Menu_BureauBlack);

            Menu_BureauBlue.Header = "Bureau Blue";
            Menu_BureauBlue.Click += new RoutedEventHandler(Menu_BureauBlue_Click);
            Menu_Themes.Items.Add(Menu_BureauBlue);
            
            Menu_ExpressionDark.Header = "Expression Dark ";
            Menu_ExpressionDark.Click += new RoutedEventHandler(Menu_ExpressionDark_Click);
            Menu_Themes.Items.Add(Menu_ExpressionDark);
            
            Menu_ExpressionLight.Header = "Expression Light";
            Menu_ExpressionLight.Click += new RoutedEventHandler(Menu_ExpressionLight_Click);
            Menu_Themes.Items.Add(Menu_ExpressionLight);
 
            Menu_ShinyBlue.Header = "Shiny Blue";
            Menu_ShinyBlue.Click += new RoutedEventHandler(Menu_ShinyBlue_Click);
            Menu_Themes.Items.Add(Menu_ShinyBlue);

            Menu_ShinyRed.Header = "Shiny Red";
            Menu_ShinyRed.Click+=new RoutedEventHandler(Menu_ShinyRed_Click);
            Menu_Themes.Items.Add(Menu_ShinyRed);

            Menu_WhistlerBlue.Header = "Whistler Blue";
            Menu_WhistlerBlue.Click+=new RoutedEventHandler(Menu_WhistlerBlue_Click);
            Menu_Themes.Items.Add(Menu_WhistlerBlue);


            // Menu_Languages gets its header and icon here. Its children are added below, after it
            // has been placed in the Tools menu.
            AddMenuItem(Menu_Languages, DB.Get_Translation_Phrase("LANGUAGE"), this.appPath + IconsPath + DictionaryIconFile);
            Menu_Tools.Items.Add(Menu_Themes);
            Menu_Tools.Items.Add(Menu_Languages);


            // Each language item's header is the raw language name, and its icon is that name +
            // ".png". Menu_language_Click reads the header back as the language to apply, so these
            // headers must never be translated.
            String[] Languages = DB.Get_Languages_Availables();
            for (int i = 0; i < Languages.Length; i++)
            {
                MenuItem subMenu_language = new MenuItem();
                AddMenuItem(subMenu_language, Languages[i], this.appPath + IconsPath + Languages[i] + ".png");
                subMenu_language.Click += new RoutedEventHandler(Menu_language_Click);
                Menu_Languages.Items.Add(subMenu_language);
            }



            // The Help menu holds only the About item.
            Menu_Help.Header = DB.Get_Translation_Phrase("HELP");
            AddMenuItem(About, DB.Get_Translation_Phrase("ABOUT"), this.appPath + IconsPath + AboutIconFile);
            About.Click += new RoutedEventHandler(About_Click);
            Menu_Help.Items.Add(About);

  
            




            //Aqui copia os nomes das portas para o XML - Fixo ------------------------
            DB.Copy_Serial_Port_Name();


            // Each model gets a configuration control and a toolbar bound to it. AddDeviceControls
            // places both hidden in grid_Controls, and FileNameChanged sends the control's file
            // name to the title handler.
            SPT88PTTransmitterConf = new SPT88PT.SPT88PT(SPT88PT.Device_Models.SPT_88PT);
            SPT88PTTransmitterToolbar = new SPT88PT.SPT88PT_Toolbar(SPT88PTTransmitterConf);
            AddDeviceControls(SPT88PTTransmitterToolbar, SPT88PTTransmitterConf);
            SPT88PTTransmitterConf.FileNameChanged += new SPT88PT.SPT88PT.FileOpened_Handler(TransmitterUniversalConf_FileOpened);




            //Cria instancia de SPT88TC
            SPT88TCTransmitterConf = new SPT88TC.SPT88TC(SPT88TC.Device_Models.SPT_88TC);
            // Same setup as the SPT-88PT pair, using the SPT88TC types. Both pairs share the title
            // handler.
            SPT88TCTransmitterToolbar = new SPT88TC.SPT88TC_Toolbar(SPT88TCTransmitterConf);
            AddDeviceControls(SPT88TCTransmitterToolbar, SPT88TCTransmitterConf);
            SPT88TCTransmitterConf.FileNameChanged += new SPT88TC.SPT88TC.FileOpened_Handler(TransmitterUniversalConf_FileOpened);


        }  //END MAIN



        private void About_Click(object sender, RoutedEventArgs e)
        {
            // The About box gets this window as its constructor argument. Its icon is loaded from
            // the icons folder under appPath.
            WPFAboutBox1 aboutBox = new WPFAboutBox1(this)
            {

                Icon = General_Functions.LoadImageFromFile(appPath + IconsPath + "renlelia_ico.png")
            };

            // ShowDialog blocks until the About box is closed.
            aboutBox.ShowDialog();
        }

     


        /// <summary>
        /// When called from a thread that does not own busy, the method queues itself on busy's
        /// dispatcher with BeginInvoke and returns at once. IsBusy then changes later, on the UI
        /// thread.
        /// </summary>
        private void Show_BusyIndicator()
        {
            // as we want to manipulate the UI from the same thread we need to check we are
            if (this.busy.Dispatcher.CheckAccess())
            {
                // now we can update the UI and return to normality
                this.busy.IsBusy = true;

            }
            else
            {
                // ask the UI thread to call this method again
                this.busy.Dispatcher.BeginInvoke(new Action(Show_BusyIndicator));
            }
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread. Dispatcher.Invoke below blocks that thread until the
        /// UI thread has raised IsBusy.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // we can simply cast the sender parameter to a BackgroundWorker
            var worker = sender as BackgroundWorker;

            // test to see if we have cancelled the worker
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                this.busy.IsBusy = false;
                return;
            }

            // now we can simply use another thread - I'm using the
            // dispatcher but any method of getting back onto the UI thread
            // will work
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.busy.IsBusy = true;
            }));

            // and we can update the worker as we please
            worker.ReportProgress(1);
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raised on the thread that started the worker. Cancelled, failed and normal runs all end
        /// with IsBusy false, because the last assignment runs in every case.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // test if we cancelled the worker
            if (e.Cancelled)
            {
                this.busy.IsBusy = false;
            }
            // test if we have had an error - in the dowork method
            if (e.Error != null)
            {
                this.busy.IsBusy = false;
            }
            // if we made it all the way here we are all done
           
            this.busy.IsBusy = false;
        }
        
        

      




        private void TransmitterUniversalConf_FileOpened(string FileName)
        {
            // E.g. opening "config.xml" sets the title to "SPT Device Manager  -  config.xml".
            Title = AppTitle + "  -  " + FileName;
        }

        private void Model_Item_Unselected(object sender, RoutedEventArgs e)
        {
            // Menu_Calibration is enabled only while a model item is selected.
            Menu_Calibration.IsEnabled = false;
        }

        private void Model_Item_Selected(object sender, RoutedEventArgs e)
        {
            Menu_Calibration.IsEnabled = true;
        }


        /// <summary>
        /// Hides every model pair and the home grid. Callers then make exactly the element they
        /// want visible, since all pairs overlap in the same grid cells.
        /// </summary>
        private void HideProgramControls()
        {
            //SPT88PT
            SPT88PTTransmitterConf.Visibility = Visibility.Hidden;
            SPT88PTTransmitterToolbar.Visibility = Visibility.Hidden;

            
            //SPT88TC
            SPT88TCTransmitterConf.Visibility = Visibility.Hidden;
            SPT88TCTransmitterToolbar.Visibility = Visibility.Hidden;
            
            
              
            grid_Home.Visibility = Visibility.Hidden;
        }



        /// <summary>
        /// Runs whenever the tree selection changes, including selections made in code by
        /// ExpandAndSelectItem. This is how search, file open and home-grid clicks switch the
        /// visible control.
        /// </summary>
        private void TreeView_Model_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            TreeViewItem selectedNode = (TreeViewItem)TreeView_Model.SelectedItem;
            // The header is the StackPanel from addTreeViewItemCommon, and Children[1] is its
            // TextBlock. Changing that layout breaks this cast.
            String ModelSelected = ((TextBlock)((StackPanel)selectedNode.Header).Children[1]).Text;
            HideProgramControls();

            // Hyphens become underscores to match enum names, e.g. label "SPT-88PT" becomes
            // "SPT_88PT", the text of Device_Models.SPT_88PT. Family and group labels match
            // neither model, so the home grid is shown again.
            if (ModelSelected.Replace('-', '_') == Device_Models.SPT_88PT.ToString())
            {
                SPT88PTTransmitterConf.Visibility = Visibility.Visible;
                SPT88PTTransmitterToolbar.Visibility = Visibility.Visible;
            }
            else if (ModelSelected.Replace('-', '_') == Device_Models.SPT_88TC.ToString())
            {
                SPT88TCTransmitterConf.Visibility = Visibility.Visible;
                SPT88TCTransmitterToolbar.Visibility = Visibility.Visible;
            }
            else
                grid_Home.Visibility = Visibility.Visible;

        }

        void btn_SearchConnect_tool_Click(object sender, RoutedEventArgs e)
        {
            // Toolbar button and menu item call the same search routine.
            SearchAndConnect();
        }

        void btn_Open_tool_Click(object sender, RoutedEventArgs e)
        {
            // The toolbar open button and the File > Open item share OpenConfiguration.
            OpenConfiguration();
        }

        private void Menu_Search_Connect_Click(object sender, RoutedEventArgs e)
        {
            SearchAndConnect();
        }

       




        private void Menu_Send_Config_Click(object sender, RoutedEventArgs e)
        {


        }

        private void Menu_Read_Config_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Looks only at the direct children of parentContainer and compares them by reference.
        /// ContainerFromItem gives null when no container has been generated yet, and such items
        /// are not matched. Setting IsSelected raises SelectedItemChanged, which switches the
        /// visible control. Any exception gives false.
        /// </summary>
        static bool ExpandAndSelectItem(ItemsControl parentContainer, Object itemToSelect)
        {
            try
            {
                foreach (Object curChildItem in parentContainer.Items)
                {
                    TreeViewItem parentItem = parentContainer.ItemContainerGenerator.ContainerFromItem(curChildItem) as TreeViewItem;
                    if (curChildItem == itemToSelect && parentItem != null)
                    {
                        //found it.
                        parentItem.IsSelected = true;
                        // BringIntoView scrolls the tree to the item, and Focus moves keyboard
                        // focus to it.
                        parentItem.BringIntoView();
                        parentItem.Focus();
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        void addNew_language_Click(object sender, RoutedEventArgs e)
        {

        }

        void Menu_language_Click(object sender, RoutedEventArgs e)
        {


            // The sender's Header is the raw language name set in the constructor, so the cast to
            // string holds for these items.
            MenuItem Sender = (MenuItem)sender;
            string language = (string)Sender.Header;
            
            Set_Languages(language);
            
        }

        void subMenu_Open_Click(object sender, RoutedEventArgs e)
        {
            // Same entry point as the toolbar open button.
            OpenConfiguration();
           
        }

        void subMenu_Save_Click(object sender, RoutedEventArgs e)
        {

        }

        void subMenu_SaveAs_Click(object sender, RoutedEventArgs e)
        {

        }

        void subMenu_Close_Click(object sender, RoutedEventArgs e)
        {

            // Closing the main window raises its Closing event before the window goes away.
            this.Close();
        }

        void Menu_WhistlerBlue_Click(object sender, RoutedEventArgs e)
        {
            
            // Assigning Source reloads the application-wide resource dictionary from the theme
            // XAML, and resources found through it take on the new theme. The six handlers below
            // follow the same pattern and differ only in the file name.
            Application.Current.Resources.Source = new Uri("../../Themes/WhistlerBlue.xaml", UriKind.RelativeOrAbsolute);
        }

         void Menu_ShinyRed_Click(object sender, RoutedEventArgs e)
        {
            
            Application.Current.Resources.Source = new Uri("../../Themes/ShinyRed.xaml", UriKind.RelativeOrAbsolute);
        }

        void Menu_ShinyBlue_Click(object sender, RoutedEventArgs e)
        {
            
            Application.Current.Resources.Source = new Uri("../../Themes/ShinyBlue.xaml", UriKind.RelativeOrAbsolute);
        }

        void Menu_ExpressionLight_Click(object sender, RoutedEventArgs e)
        {

            Application.Current.Resources.Source = new Uri("../../Themes/ExpressionLight.xaml", UriKind.RelativeOrAbsolute);
        }

        void Menu_ExpressionDark_Click(object sender, RoutedEventArgs e)
        {
            
            Application.Current.Resources.Source = new Uri("../../Themes/ExpressionDark.xaml", UriKind.RelativeOrAbsolute);
        }
        
         void Menu_BureauBlue_Click(object sender, RoutedEventArgs e)
        {
  
            Application.Current.Resources.Source = new Uri("../../Themes/BureauBlue.xaml", UriKind.RelativeOrAbsolute);
        }

         void Menu_BureauBlack_Click(object sender, RoutedEventArgs e)
         {

             Application.Current.Resources.Source = new Uri("../../Themes/BureauBlack.xaml", UriKind.RelativeOrAbsolute);
         }

        void Menu_Themes_Click(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Hosts a Windows Forms settings form inside a WPF window through the host's
        /// WindowsFormsHost child, sized to the form's width and height. ShowDialog is modal.
        /// DB.Copy_Serial_Port_Name runs again once it returns, as it does at startup.
        /// </summary>
        void Menu_Serial_Port_Config_Click(object sender, RoutedEventArgs e)
        { 
            
            // The WindowsFormHost requires a windows form as a child.  
            My_Serial_Port.My_Serial_Port_conf windowsForm = new My_Serial_Port.My_Serial_Port_conf();  
                    
            // Initialize the form and the window.  
            Serial_Port_Config wpfWindowHost = new Serial_Port_Config
            {
                
                windowsFormsHost1 = { Child = windowsForm },
                Width = windowsForm.Width,  
                Height = windowsForm.Height  
            };
   
                   
            // Show the wpf host on top of current form.  
            wpfWindowHost.ShowDialog();

            // Runs after the modal dialog closes, so it sees whatever state the form left.
            DB.Copy_Serial_Port_Name();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the stored language from DB.Language_Selected once the window has loaded.
            // This refreshes the texts of this window and of both device pairs.
            Set_Languages(DB.Language_Selected);            
        }

        /// <summary>
        /// Root-level overload that adds the node straight to the TreeView. Both overloads delegate
        /// the node layout to addTreeViewItemCommon.
        /// </summary>
        private TreeViewItem addTreeviewItem(TreeView Parent, String ImagePath, String Header)
        {
            TreeViewItem newitem = (TreeViewItem)addTreeViewItemCommon(ImagePath, Header);
            Parent.Items.Add(newitem);
            return newitem;
        }
        /// <summary>
        /// Nested overload for group and model nodes. The body is the same, but the parent is a
        /// TreeViewItem.
        /// </summary>
        private TreeViewItem addTreeviewItem(TreeViewItem Parent, String ImagePath, String Header)
        {
            TreeViewItem newitem = (TreeViewItem)addTreeViewItemCommon(ImagePath, Header);
            Parent.Items.Add(newitem);
            return newitem;
        }

        /// <summary>
        /// Header layout is a horizontal StackPanel holding [Image, TextBlock]. Several methods
        /// read or rewrite Children[1], so the order of the two Children.Add calls must stay.
        /// IsExpanded is true, so every level shows without the user opening it.
        /// </summary>
        private Object addTreeViewItemCommon(String ImagePath, String Header)
        {
            TreeViewItem newitem = new TreeViewItem();

            StackPanel stkp = new StackPanel();
            stkp.Orientation = Orientation.Horizontal;

            Image img = new Image();



            try
            {
                
                
                

                // A missing icon file leaves the Image without a source, and the node still shows
                // its text.
                if (File.Exists(appPath + @"\images\Icons\" + ImagePath))
                {
                    img.Source = General_Functions.LoadImageFromFile(appPath + @"\images\Icons\" + ImagePath);
                }
                    
            // An empty path, as used for families, leaves the image without size or source, so it
            // takes no space.
            if (ImagePath!="")
            {
                img.Width = MENU_ICON_SIZE;
                img.Height = MENU_ICON_SIZE;
            }

            // Black shadow with a 3-pixel blur and depth at 80% opacity. Exceptions in this block
            // are swallowed, and the node is still built with its text.
            DropShadowEffect newEffect = new DropShadowEffect();
            newEffect.Color = Colors.Black;
            newEffect.BlurRadius = 3;
            newEffect.ShadowDepth = 3;
            newEffect.Opacity = 0.8;

            img.Effect = newEffect;

            }
            catch { }
            
            TextBlock txtblk = new TextBlock();
            // The 6-pixel left margin separates the text from the icon.
            txtblk.Margin = new Thickness(6, 2, 2, 2);
            txtblk.Text = Header;

            stkp.Children.Add(img);
            stkp.Children.Add(txtblk);

            newitem.Header = stkp;
            newitem.IsExpanded = true;

            return newitem;
        }


        /// <summary>
        /// Builds the button content as a DockPanel with a 20×20 icon on top and a label below. The
        /// label is Children[1], which Set_Strings2User rewrites. The button is appended to
        /// toolBar_Global, so the call order sets its index.
        /// </summary>
        private void Add_Toolbar_Button(Button btn, String Message, String Image_file)
        {
            DockPanel pnl_dock = new DockPanel();
            Image img = new Image();


            if (File.Exists(appPath + @"\images\Icons\" + Image_file))
            {
                img.Source = General_Functions.LoadImageFromFile(appPath + @"\images\Icons\" + Image_file);
            }
            img.Width = 20;
            img.Height = 20;
            img.SetValue(DockPanel.DockProperty, Dock.Top);
            pnl_dock.Children.Add(img);

            TextBlock lbl = new TextBlock();
            // MinWidth of 60 keeps short labels from making the button narrower than the others.
            lbl.MinWidth = 60;
            lbl.TextAlignment = TextAlignment.Center;
            lbl.SetValue(DockPanel.DockProperty, Dock.Bottom);
            lbl.Text = Message;
            lbl.FontSize = 12;
            pnl_dock.Children.Add(lbl);
            btn.Content = pnl_dock;

            toolBar_Global.Items.Add(btn);
        }

        /// <summary>
        /// Wraps the text in a ToolTip object and applies the shared delay and duration. Those are
        /// attached properties on the control, so they stay even after Set_Strings2User replaces
        /// ToolTip with a plain string.
        /// </summary>
        public void Add_ToolTip(Control Cont, String TooltipContent)
        {
            ToolTip tt = new ToolTip();
            tt.Content = TooltipContent;
            ToolTipService.SetShowDuration(Cont, ToolTip_duration);
            ToolTipService.SetInitialShowDelay(Cont, ToolTip_delay);
            Cont.ToolTip = tt;
        }

        /// <summary>
        /// A separate overload is needed because TextBlock derives from FrameworkElement, not
        /// Control. The behaviour is the same.
        /// </summary>
        public void Add_ToolTip(TextBlock txtBlock, String TooltipContent)
        {
            ToolTip tt = new ToolTip();
            tt.Content = TooltipContent;
            ToolTipService.SetShowDuration(txtBlock, ToolTip_duration);
            ToolTipService.SetInitialShowDelay(txtBlock, ToolTip_delay);
            txtBlock.ToolTip = tt;
        }

   

        /// <summary>
        /// Shows a wait cursor, then runs SearchTDU. SearchSARC runs only when SearchTDU reports
        /// TDU_NOT_FOUND. On EXCEPTION, element 0 of the array returned by that search holds the
        /// message shown. Each early return and the normal end clear the override cursor.
        /// </summary>
        void SearchAndConnect()
        {

            


            FUNC_RET ret_val;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            String[] SARC_found = null;
            String[] TDU_found = null;
            // Both searches fill their array through ref. SARC_found stays null when the SARC
            // search is skipped.
            ret_val = General_Functions.SearchTDU(ref TDU_found);
            if (ret_val == FUNC_RET.EXCEPTION)
            {
                System.Windows.Forms.MessageBox.Show(TDU_found[0], "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }
            if (ret_val == FUNC_RET.TDU_NOT_FOUND)
            {
                ret_val = General_Functions.SearchSARC(ref SARC_found);
                if (ret_val == FUNC_RET.EXCEPTION)
                {
                    System.Windows.Forms.MessageBox.Show(SARC_found[0], "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    return;
                }
            }

            // The SARC result wins. The TDU array is only checked when the SARC one gives NONE.
            Device_Models Model = General_Functions.FindDevice(SARC_found);
            if (Model == Device_Models.NONE)
                Model = General_Functions.FindDevice(TDU_found);

            switch (Model)
            {
                case Device_Models.SPT_88PT:
                    // The tree item is selected only on DEVICE_FOUND. That selection raises
                    // SelectedItemChanged, which shows this model's control pair.
                    if (SPT88PTTransmitterConf.Search_Connect() == SPT88PT.Func_Return.DEVICE_FOUND) 
                        SearchAndSelectTreeViewItem(Model.ToString());
                    break;
                case Device_Models.SPT_88TC:
                    if (SPT88TCTransmitterConf.Search_Connect() == SPT88TC.Func_Return.DEVICE_FOUND) 
                        SearchAndSelectTreeViewItem(Model.ToString());
                    break;
                default:
                    // Any other model, including NONE, gets a translated warning, and the visible
                    // controls stay as they are.
                    System.Windows.MessageBox.Show(DB.Get_Translation_Phrase("DEVICE_NOT_RECOGNIZED"), "Search and Connect", MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
            }

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Walks exactly three levels (family, group, model). Hyphens become underscores on both
        /// sides, and only the search text is upper-cased: "spt-88tc" matches label "SPT-88TC", but
        /// a lower-case label never matches. Found is reassigned at each match, so with duplicate
        /// labels the last one decides.
        /// </summary>
        bool SearchAndSelectTreeViewItem(String Item2Search)
        {
            bool Found = false;
            foreach (TreeViewItem item in TreeView_Model.Items)
            {
                foreach (TreeViewItem childItem in item.Items)
                {
                    foreach (TreeViewItem modelItem in childItem.Items)
                    {
                        // Matching model nodes are selected through their group, because
                        // ExpandAndSelectItem only looks at direct children.
                        if (((TextBlock)((StackPanel)modelItem.Header).Children[1]).Text.Replace('-', '_') == Item2Search.Replace('-', '_').ToUpper())
                            Found = ExpandAndSelectItem(childItem, modelItem);
                    }
                    
                } 
            }
            
            return Found;
        }
        /// <summary>
        /// Lets the user pick an XML file, reads its model with GetModelFromConfiguration and shows
        /// the matching pair. If that control holds unsaved changes, the user is asked first: Yes
        /// saves and stops if saving fails, No discards and goes on, Cancel stops. Any exception
        /// becomes a warning box.
        /// </summary>
        private void OpenConfiguration()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.CheckPathExists = true;
                dlg.DefaultExt = ".xml";
                dlg.Filter = "XML files|*.xml";


                // ShowDialog returns a nullable bool. Value is true only when the user confirmed a
                // file.
                if (dlg.ShowDialog().Value)
                {
                    // All pairs are hidden before the model check. An invalid file therefore ends
                    // with only the home grid visible.
                    HideProgramControls();

                    //Verifies if Transmitter Model that generates Configuration file is the same as the picked Configuration file Transmitter Model
                    String Model_file = General_Functions.GetModelFromConfiguration(dlg.FileName);

                    // The right side is upper-cased but the file value is not, so the model in the
                    // file must already be upper case, e.g. "SPT-88PT" becomes "SPT_88PT", which
                    // matches.
                    if (Model_file.Replace('-', '_') == (Device_Models.SPT_88PT.ToString().ToUpper()))
                    {
                        SPT88PTTransmitterConf.Visibility = Visibility.Visible;
                        SPT88PTTransmitterToolbar.Visibility = Visibility.Visible;
                        // Checked after this pair is made visible. If the user then cancels or the
                        // save fails, the pair stays visible with the previous file and the tree
                        // selection unchanged.
                        if (SPT88PTTransmitterConf.allConfigsSaved() == false)
                        {
                            string currentOpenedFileName = SPT88PTTransmitterConf.GetFileName();
                            MessageBoxResult unsavedPromtResult = FileOpenOrUnsaved(currentOpenedFileName);
                            
                            if (unsavedPromtResult == MessageBoxResult.Yes)//yes
                            {
                                // Any result other than FILE_SAVED stops here, so the unsaved data
                                // is not overwritten by the new file.
                                if (SPT88PTTransmitterConf.Save_Configuration() != SPT88PT.Func_Return.FILE_SAVED)
                                    return;
                            }
                            else if (unsavedPromtResult == MessageBoxResult.Cancel)//promt cancelled
                            {
                                return;
                            }
                        }

                        // Passes the full path plus SafeFileName, the file name without its
                        // folder.
                        SPT88PTTransmitterConf.OpenConfiguration(dlg.FileName, dlg.SafeFileName);
                        // Selecting the model node keeps the tree in step with the pair just
                        // shown.
                        SearchAndSelectTreeViewItem(Model_file);
                    }
                    else if (Model_file.Replace('-', '_') == (Device_Models.SPT_88TC.ToString().ToUpper()))
                    {
                        // Same sequence as the SPT-88PT branch, run on the SPT-88TC control and
                        // toolbar.
                        SPT88TCTransmitterConf.Visibility = Visibility.Visible;
                        SPT88TCTransmitterToolbar.Visibility = Visibility.Visible;
                        if (SPT88TCTransmitterConf.allConfigsSaved() == false)
                        {
                            string currentOpenedFileName = SPT88TCTransmitterConf.GetFileName();
                            MessageBoxResult unsavedPromtResult = FileOpenOrUnsaved(currentOpenedFileName);

                            if (unsavedPromtResult == MessageBoxResult.Yes)//yes
                            {
                                if (SPT88TCTransmitterConf.Save_Configuration() != SPT88TC.Func_Return.FILE_SAVED)
                                    return;
                            }
                            else if (unsavedPromtResult == MessageBoxResult.Cancel)//promt cancelled
                            {
                                return;
                            }
                        }

                        SPT88TCTransmitterConf.OpenConfiguration(dlg.FileName, dlg.SafeFileName);
                        SearchAndSelectTreeViewItem(Model_file);
                    }
                    else
                    {
                        //If invalid configuration file is opened show index again
                        grid_Home.Visibility = Visibility.Visible;
                        // Shown for any model text that matches neither enum name.
                        System.Windows.MessageBox.Show(DB.Get_Translation_Phrase("INVALID_FILE"), "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                   
                } //endif dlg.ShowDialog()
            }
            catch (Exception expt2)
            {
                // Exceptions from the dialog, the model read or the model controls all end up here
                // as a warning.
                System.Windows.MessageBox.Show(expt2.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
            }   
        }

        private void SplashScreen_Run()
        {

        }
       
        private void Main_Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private MessageBoxResult FileOpenOrUnsaved(String fileName)
        {
            // Builds the prompt as the translated question, a space, the file name and " ?", e.g.
            // "<phrase> config.xml ?". It returns which of Yes, No or Cancel was clicked.
            return System.Windows.MessageBox.Show(DB.Get_Translation_Phrase("UNSAVED_QUESTION") + " " + fileName + " ?", AppTitle , MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }


        /// <summary>
        /// Imported from gdi32 so that ToBitmapSource can free the HBITMAP created by GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Convert bitmap to source.
        /// </summary>
        /// <param name="source">Source bitmap.</param>
        /// <returns>Image source.</returns>
        public static ImageSource ToBitmapSource(System.Drawing.Bitmap source)
        {
            // GetHbitmap creates a GDI bitmap that the caller owns and must free with
            // DeleteObject. WPF builds its own image from the handle, so the handle is released
            // right after.
            IntPtr hBitmap = source.GetHbitmap();
            ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            // The argument is disposed here, so ownership passes to this method and callers must
            // not use the Bitmap afterward.
            source.Dispose();

            return wpfBitmap;
        }


        /// <summary>
        /// Encodes the bitmap to PNG in memory and decodes it into a frozen WriteableBitmap. When
        /// called off the application's dispatcher thread, the decode runs there instead. It throws
        /// for a null bitmap and returns null when the dispatcher is null or any step throws.
        /// </summary>
        public static BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
        {

            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }
            if (Application.Current.Dispatcher == null)
            {
                // Invalid dispatcher , probably WinForm apps 
                return null;
            }

            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // PNG keeps the alpha channel, so transparency survives the round trip.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    // Save leaves the position at the end of the stream. Without rewinding, the
                    // decoder would find no data.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);

                    // Dispatcher.Invoke is synchronous, so the decode finishes before the using
                    // block disposes the stream.
                    if (InvokeRequired)
                    {
                        return (BitmapSource)Application.Current.Dispatcher.Invoke(new Func<System.IO.Stream, BitmapSource>(CreateBitmapSourceFromBitmap),
                                                                      System.Windows.Threading.DispatcherPriority.Normal, stream);
                    }
                    else
                    {
                        return CreateBitmapSourceFromBitmap(stream);
                    }
                }
            }
            catch
            {
                return null;

            }
        }

        private static bool InvokeRequired
        {
            get
            {
                // Dispatcher.CurrentDispatcher creates a dispatcher for a thread that has none. On
                // any thread other than the application's UI thread, the comparison is therefore
                // true.
                return System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher;
            }
        }

        private static BitmapSource CreateBitmapSourceFromBitmap(System.IO.Stream stream)
        {
            // OnLoad reads the whole image at once, so the stream can be closed afterwards.
            // Single() throws unless the decoder yields exactly one frame, and a PNG has one.
            BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            WriteableBitmap writableBitmap = new WriteableBitmap(decoder.Frames.Single());
            // Freezing makes the bitmap read-only and usable from any thread, including threads
            // other than the one that decoded it.
            writableBitmap.Freeze();

            return writableBitmap;
        }

        /// <summary>
        /// Rewrites the visible texts in place after a language change. Tooltips become plain
        /// strings. Tree families and groups are reached by the same indexes used at build time,
        /// and model labels are left raw. Toolbar labels are found by index.
        /// </summary>
        private void Set_Strings2User()
        {
            btn_SearchConnect_tool.ToolTip = DB.Get_Translation_Phrase("TOOLTIP_SEARCH_CONNECT");
            btn_Open_tool.ToolTip = DB.Get_Translation_Phrase("TOOLTIP_OPEN");
            Menu_Help.Header = DB.Get_Translation_Phrase("HELP");
            About.Header = DB.Get_Translation_Phrase("ABOUT");
            Menu_File.Header = DB.Get_Translation_Phrase("FILE");
            subMenu_Open.Header = DB.Get_Translation_Phrase("OPEN_CONFIG");
            subMenu_Close.Header = DB.Get_Translation_Phrase("CLOSE");
            Menu_Search_Connect.Header = DB.Get_Translation_Phrase("SEARCH_CONNECT");
            Menu_Tools.Header = DB.Get_Translation_Phrase("TOOLS");
            Menu_Themes.Header = DB.Get_Translation_Phrase("THEMES");
            Menu_Languages.Header = DB.Get_Translation_Phrase("LANGUAGE");
            Menu_Serial_Port_Config.Header = DB.Get_Translation_Phrase("SERIAL_CONFIG");
            grpBox_HomeGrid.Header = DB.Get_Translation_Phrase("PRODUCT_LIST");
            grpBox_Trans_Models.Header = DB.Get_Translation_Phrase("TRANS_MODEL");
            
            String[] Device_Families = DB.Get_Device_Families();
            

            for (int i = 0; i < Device_Families.Length; i++)
            {
                // Relies on TreeView_Model holding family nodes in Get_Device_Families order, as
                // built in the constructor.
                TreeViewItem treeDeviceFamily = (TreeViewItem)TreeView_Model.Items[i];
                StackPanel stackPanel = (StackPanel)treeDeviceFamily.Header;
                TextBlock txtBlock = (TextBlock)stackPanel.Children[1];
                txtBlock.Text = DB.Get_Translation_Phrase(Device_Families[i]);


                String[] Device_Groups = DB.Get_Device_Groups(Device_Families[i]);

                for (int j = 0; j < Device_Groups.Length; j++)
                {
                    TreeViewItem treeDeviceGroup = (TreeViewItem)treeDeviceFamily.Items[j];
                    StackPanel stakcPanel = (StackPanel)treeDeviceGroup.Header;
                    TextBlock textBlock = (TextBlock)stakcPanel.Children[1];
                    textBlock.Text = DB.Get_Translation_Phrase(Device_Groups[j]);
                }
            }

            //Buttons Toolbar
            ItemCollection myCollection = toolBar_Global.Items;
            Button btn;
            DockPanel pnl_dock;
            TextBlock lbl;

            // Index 0 is the open button, 1 the separator and 2 the search button. In each
            // DockPanel, child 0 is the icon and child 1 the label.
            btn = (Button)myCollection[0];
            pnl_dock = (DockPanel)btn.Content;
            UIElementCollection dockCols = pnl_dock.Children;
            lbl = (TextBlock)dockCols[1];
            lbl.Text = DB.Get_Translation_Phrase("OPEN_CONFIG");


            btn = (Button)myCollection[2];
            pnl_dock = (DockPanel)btn.Content;
            dockCols = pnl_dock.Children;
            lbl = (TextBlock)dockCols[1];
            lbl.Text = DB.Get_Translation_Phrase("SEARCH_CONNECT");

        }


        private void Set_Languages(String language)
        {

            // The new language is stored before any refresh call, so the phrase lookups that
            // follow run after the change.
            DB.Set_Language_Selected(language);
            Set_Strings2User();

           // Each device control gets the language and then refreshes itself and its toolbar, so
           // both model pairs follow the main window.
           SPT88PTTransmitterConf.Set_Language(language);
            SPT88PTTransmitterToolbar.Set_Strings2User();
            SPT88PTTransmitterConf.Set_Strings2User();
           SPT88TCTransmitterConf.Set_Language(language);
            SPT88TCTransmitterToolbar.Set_Strings2User();
            SPT88TCTransmitterConf.Set_Strings2User();

        }




        //GRIDS
        private void createIconsHomeScreen(String[] icons2create)
        {

            // Fills grid cells row by row, at most 5 columns by 4 rows (20 cells). Entry 5 goes to
            // column 0, row 1. After entry 19 the row count reaches 4 and the loop stops, so later
            // entries are ignored. An empty name leaves its cell blank but still takes a cell.
            int countColumn = 0, countRow = 0, maxColumn = 5, maxRow = 4;
            for (int i = 0; i < icons2create.Length; i++)
            {
                if (icons2create[i] != "")
                    createButtonInGrid(icons2create[i], countColumn, countRow);

                countColumn += 1;
                if (countColumn == maxColumn)
                {
                    countColumn = 0;
                    countRow += 1;
                    if (countRow == maxRow)
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a 60×60 image button with the model name below it and places it in
        /// grid_home_groupbox. The button text is transparent, so only the background icon shows. A
        /// click passes the button Name to SearchAndSelectTreeViewItem.
        /// </summary>
        private void createButtonInGrid(String name, int column, int row)
        {

            // Create the StackPanel to house button items
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Vertical;
            stackPanel.VerticalAlignment = VerticalAlignment.Center;

            StackPanel stackPanelBreak = new StackPanel();
            stackPanelBreak.Orientation = Orientation.Horizontal;
            stackPanelBreak.HorizontalAlignment = HorizontalAlignment.Center;

            // Create the dynamic Button
            Button newButton = new Button();
            // FindResource throws when "HomeButtonStyle" cannot be resolved from this window or
            // the application resources.
            newButton.Style = (Style)this.FindResource("HomeButtonStyle");
            
            // WPF element names must be valid identifiers, so the hyphen becomes an underscore,
            // e.g. "SPT-88PT" becomes "SPT_88PT". The tree search treats '-' and '_' as equal.
            newButton.Name = name.Replace('-', '_');
            newButton.Content = name;
            newButton.Foreground = Brushes.Transparent;

            if (File.Exists(appPath + @"\images\Icons\" + name + ".png"))
            {
                newButton.Background = new ImageBrush(General_Functions.LoadImageFromFile(appPath + @"\images\Icons\" + name + ".png"));    
            }            
            newButton.Width = 60;
            newButton.Height = 60;
            newButton.BorderBrush = Brushes.Transparent;
            // Every home button shares the same translated tooltip, so its text does not name the
            // model.
            Add_ToolTip(newButton, DB.Get_Translation_Phrase("GOTOPRODUCT"));
            newButton.Click += new RoutedEventHandler(ButtonHomeGrid_Click);
            newButton.MouseEnter += new System.Windows.Input.MouseEventHandler(newButton_MouseEnter);
            newButton.MouseLeave += new System.Windows.Input.MouseEventHandler(newButton_MouseLeave);


            stackPanel.Children.Add(newButton);
            stackPanel.Children.Add(stackPanelBreak);


            TextBlock newLabel = new TextBlock();
            newLabel.Name = name.Replace('-', '_');
            newLabel.HorizontalAlignment = HorizontalAlignment.Center;
            newLabel.FontSize = 14;

            newLabel.Text = name;

            stackPanelBreak.Children.Add(newLabel); 

            //Add button to Grid
            Grid.SetColumn(stackPanel, column);
            Grid.SetRow(stackPanel, row);
            // Grid clamps row and column values past its defined count to the last row or column,
            // so cells beyond the grid's layout overlap.
            grid_home_groupbox.Children.Add(stackPanel);

        }

        

        /// <summary>
        /// Undoes the hover look from newLabel_MouseEnter: black, normal weight, no underline, and
        /// the global cursor override cleared.
        /// </summary>
        private void newLabel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;


            textBlock.Foreground = System.Windows.Media.Brushes.Black;
            textBlock.FontWeight = FontWeights.Normal;
            textBlock.TextDecorations = null;

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Hover look: semibold blue text underlined with a default TextDecoration, whose Location
        /// is Underline, plus a hand cursor.
        /// </summary>
        private void newLabel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;

            textBlock.FontWeight = FontWeights.SemiBold;
            textBlock.Foreground = Brushes.Blue;

            TextDecorationCollection textDecorations = new TextDecorationCollection();
            TextDecoration myDecor = new TextDecoration();
            textDecorations.Add(myDecor);

            textBlock.TextDecorations = textDecorations;

            Mouse.OverrideCursor = Cursors.Hand;
        }

        /// <summary>
        /// The underline uses a 1-unit gray pen. With PenThicknessUnit FontRecommended, that
        /// thickness is scaled by the font's recommended line thickness.
        /// </summary>
        private TextBlock CreateUnderlinedTextBlock(string text)
        {
            TextDecoration tb = new TextDecoration();

            tb.Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Gray, 1);
            tb.PenThicknessUnit = TextDecorationUnit.FontRecommended;

            TextDecorationCollection tbc = new TextDecorationCollection();
            tbc.Add(tb);

            return (new TextBlock
            {
                TextDecorations = tbc,
                Text = text
            });
        }


        /// <summary>
        /// Mouse.OverrideCursor applies to the whole application, so leaving the button must clear
        /// it again.
        /// </summary>
        private void newButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Mouse.OverrideCursor = null;
        }

        private void newButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Mouse.OverrideCursor = Cursors.Hand;
        }

    
        private void img_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
            
            // The image Name, upper-cased, is the key for DB.GetProductLink. A null link is
            // skipped, and any exception from the lookup or Process.Start is ignored.
            Image productImage = (Image)sender;

            try
            {
                String productLink = DB.GetProductLink(productImage.Name.ToUpper());
                if (productLink != null)
                    Process.Start(productLink);
            }
            catch
            {
            }
        }

        void img_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        void img_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        /// <summary>
        /// Expects a full path. The 18-pixel size is set even when the file is missing, so menu
        /// headers stay aligned with or without an icon.
        /// </summary>
        private void AddMenuItem(MenuItem menuItem, String MenuHeader, String ImagePath)
        {
            //Icon
            Image newImage = new Image();
            if (File.Exists(ImagePath))
            {
                newImage.Source = General_Functions.LoadImageFromFile(ImagePath);
            }
            
            newImage.Width = newImage.Height = MENU_ICON_SIZE;
            menuItem.Icon = newImage;
            menuItem.Header = MenuHeader;
        }

        /// <summary>
        /// Places a model's configuration control at row 2, column 2, spanning two rows and two
        /// columns, and its toolbar at row 1, spanning three columns. Both start hidden. Every
        /// model uses the same cells, which is why only one pair is made visible at a time. Null
        /// arguments are skipped.
        /// </summary>
        private void AddDeviceControls(UIElement toolbar, UIElement ConfigurationControl)
        {
	        //Add Device Model configuration area
            if (ConfigurationControl != null)
            {
                Grid.SetColumn(ConfigurationControl, 2);
                Grid.SetRow(ConfigurationControl, 2);

                Grid.SetRowSpan(ConfigurationControl, 2);
                Grid.SetColumnSpan(ConfigurationControl, 2);
                grid_Controls.Children.Add(ConfigurationControl);
                ConfigurationControl.Visibility = Visibility.Hidden;
            }
            //Add device Model ToolBar
            if (toolbar != null)
            {
                Grid.SetRow(toolbar, 1);
                Grid.SetColumnSpan(toolbar, 3);

                grid_Controls.Children.Add(toolbar);
                toolbar.Visibility = Visibility.Hidden;
            }
        }



        /// <summary>
        /// The button Name uses underscores, e.g. "SPT_88PT". SearchAndSelectTreeViewItem
        /// normalizes both sides, and its selection raises SelectedItemChanged, which shows that
        /// model's pair.
        /// </summary>
        private void ButtonHomeGrid_Click(object sender, RoutedEventArgs e)
        {
            Button newButton = (Button)sender;
            SearchAndSelectTreeViewItem(newButton.Name);

        }

        

        private void wGW11031_Loaded(object sender, RoutedEventArgs e)
        {

        }

       





    } /// FIM DA CLASSE DEVICE MANAGER XAML



} //fim do namespace 
