using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LANRITRO.Base;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using LANRITRO.Configuration;
using System.IO;
using LANRITRO.Base.Interfaces;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.D1ProcessConfig;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.HwvImporter;
using LANRITRO.Projects;

namespace LANRITRO.UI.Projects
{
    /// <summary>
    /// Interaction logic for ProjectsUI.xaml
    /// </summary>
    public partial class ProjectsUI : BaseUserInterfaceSimple
    {
        #region DependencyProperties
        public object DisplayHeader
        {
            get { return (object)GetValue(DisplayHeaderProperty); }
            set { SetValue(DisplayHeaderProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty DisplayHeaderProperty = System.Windows.DependencyProperty.Register(nameof(DisplayHeader), typeof(object), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnDisplayHeaderChanged));
        private static void OnDisplayHeaderChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string DialogOpenFileDefaultExtension
        {
            get { return (string)GetValue(DialogOpenFileDefaultExtensionProperty); }
            set { SetValue(DialogOpenFileDefaultExtensionProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty DialogOpenFileDefaultExtensionProperty = System.Windows.DependencyProperty.Register(nameof(DialogOpenFileDefaultExtension), typeof(string), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnDialogOpenFileDefaultExtensionChanged));
        private static void OnDialogOpenFileDefaultExtensionChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public ObservableCollection<Project> ProjectList
        {
            get { return (ObservableCollection<Project>)GetValue(ProjectListProperty); }
            set { SetValue(ProjectListProperty, value); }
        }
        /// <summary>
        /// The change callback is empty; subscribing to collection changes happens in
        /// Init(Projects), not here.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProjectListProperty = System.Windows.DependencyProperty.Register(nameof(ProjectList), typeof(ObservableCollection<Project>), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnProjectListChanged));
        private static void OnProjectListChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string DialogSaveFileDefaultExtension
        {
            get { return (string)GetValue(DialogSaveFileDefaultExtensionProperty); }
            set { SetValue(DialogSaveFileDefaultExtensionProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty DialogSaveFileDefaultExtensionProperty = System.Windows.DependencyProperty.Register(nameof(DialogSaveFileDefaultExtension), typeof(string), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnDialogSaveFileDefaultExtensionChanged));
        private static void OnDialogSaveFileDefaultExtensionChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string ProjectsFilename
        {
            get { return (string)GetValue(ProjectsFilenameProperty); }
            set { SetValue(ProjectsFilenameProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty ProjectsFilenameProperty = System.Windows.DependencyProperty.Register(nameof(ProjectsFilename), typeof(string), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnProjectsFilenameChanged));
        private static void OnProjectsFilenameChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// A plain CLR property rather than a dependency property, so it cannot be the target of a
        /// XAML binding.
        /// </summary>
        public string ProjectsFolder
        {
            get;
            set;
        }        
        #endregion
        public ProjectsUI()
        {
            this.InitializeComponent();
        }
        public override bool Init(object o)
        {
            return true;
        }
        /// <summary>
        /// Creates the dictionary only if the base class has not already done so, then adds or
        /// overwrites these three entries.
        /// </summary>
        protected override void InitDictCommandAction()
        {
            if (dictCommandAction == null)
                dictCommandAction = new Dictionary<string, System.Action<object>>();
            dictCommandAction["OnCommandProjectsLoad"] = new Action<object>(o =>
            {
                // A non-string parameter, including null, becomes null and makes the load command
                // show the file dialog.
                ProcessCommandProjectsLoad(o as string);
            });
            dictCommandAction["OnCommandProjectsApply"] = new Action<object>(o =>
            {
                ProcessCommandProjectsApply();
            });
            dictCommandAction["OnCommandProjectsSave"] = new Action<object>(o =>
            {
                ProcessCommandProjectsSave();
            });
        }
        protected override void ProcessGotFocus(Dictionary<string, object> dict)
        {
        }
        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
        }
        /// <summary>
        /// A null path asks the user for a file; any other path is opened directly. Editing is
        /// switched off only after the file opened successfully, so a cancelled dialog or a failed
        /// open leaves IsEnabledEdit unchanged.
        /// </summary>
        private void ProcessCommandProjectsLoad(string path)
        {
            // alle "Edit"-Ansichten ausblenden
            if (path == null)
            {
                // Dialog öffnen
                string filenameforloading = GetFilenameForLoading();
                if (filenameforloading == null)
                    return;
                if (!OpenFile(filenameforloading))
                    return;
            }
            else
            {
                // direkt öffnen
                if (!OpenFile(path))
                    return;
            }

            IsEnabledEdit = false;
        }
        /// <summary>
        /// Does nothing when no ControllerAccessManagement instance exists. GetData returns null
        /// when ProjectList is null.
        /// </summary>
        private void ProcessCommandProjectsApply()
        {
            if (ControllerAccessManagement.Instance != null)
                ControllerAccessManagement.Instance.FindEditControllerProject(GetData());
        }
        private void ProcessCommandProjectsSave()
        {
            string defaultextension = DialogSaveFileDefaultExtension;
            string filenameforsaving = GetFilenameForSaving(defaultextension);
            if (filenameforsaving == null)
                return;

            // The flag is true only for names ending exactly in ".projectxml", with case-sensitive
            // comparison. This extension is spelled differently from ".projectsxml", which
            // OpenFile tests.
            LANRITRO.Devices.Plvc.D1ProcessConfig.ProjectSaveLoad.Save(GetData(), filenameforsaving.EndsWith(".projectxml"));
        }
        private LANRITRO.Projects.Projects GetData()
        {
            // Copies the list into a new Projects object, so later edits to ProjectList do not
            // change the object that was handed over.
            LANRITRO.Projects.Projects data = ProjectList == null ? null : new LANRITRO.Projects.Projects(ProjectList.ToList());
            return data;
        }
        private string GetFilenameForLoading()
        {
            // Standard-Dateiname für den Projektdialog. Windows erinnert sich bei jeder Dateiendung an einen alternativen Dateinamen und behält den bis zum nächsten Öffnen im Gedächtnis.
            string filenameast = DialogOpenFileDefaultExtension;
            // Format placeholder {0} takes the localized description shown for the *.hwv filter
            // entry.
            string filter = string.Format("Controller Projects *.hwv;*.xml (*.hwv,*.xml;*.projectsxml)|*.hwv;*.xml;*.projectsxml|{0}|*.hwv|XML Project File|*.xml|All files|*", Localization.KomProVw().Core_Import_desc_Dialog1File);
            
            Microsoft.Win32.OpenFileDialog o = new Microsoft.Win32.OpenFileDialog
            {
                FileName = filenameast,
                DefaultExt = filenameast,
                Title = Localization.KomProVw().Core_Import_desc_Dialog1Title,
                Filter = filter
            };
            bool? result = o.ShowDialog();

            // Treats only an explicit false as a cancel; a null result would return the FileName.
            return result == false ? null : o.FileName;
        }
        private static string GetProjectsDirectory(string projectsfolder, string projectfile)
        {
            // Example: with an empty folder and the file C:\a\p.hwv, the result is C:\a. With the
            // folder "proj", the result is RootPath\proj.
            return string.IsNullOrEmpty(projectsfolder) ? Path.GetDirectoryName(projectfile) : Path.Combine(ControllerAccessManagement.RootPath, projectsfolder); 
        }
        private string GetFilenameForSaving(string defaultextension)
        {
            string filter = "Complete ProjectFiles *.hwv;*.xml (*.hwv,*.xml)|*.hwv;*.xml|XML Project File|*.xml|All files|*";
            string title = Localization.KomProVw().Save_CommandProjectsSave;

            // With AddExtension on, a name the user types without an extension gets
            // defaultextension appended.
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                Title = title,
                Filter = filter,
                AddExtension = true,
                CheckFileExists = false,
                CheckPathExists = true,
                CreatePrompt = false,
                OverwritePrompt = true,
                DefaultExt = defaultextension,
                FileName = "Projektdaten" + defaultextension,
                RestoreDirectory = false
            };
            bool? result = saveFileDialog.ShowDialog();

            return result == false ? null : saveFileDialog.FileName;
        }
        /// <summary>
        /// The controller configuration is saved and communication activated before the file is
        /// parsed, so a parse failure still leaves the new folder and file recorded in the
        /// configuration.
        /// </summary>
        private bool OpenFile(string path)
        {
            // Create and set a configuration object
            ControllerConfiguration configuration = new ControllerConfiguration(ControllerAccessManagement.RootPath, @"PlvcControllerAccess.Core.ControllerConfiguration");
            configuration.Load();

            // setze Eigenschaften
            configuration.ProjectsFolder = GetProjectsDirectory(ProjectsFolder, path);
            configuration.ProjectsFile = Path.GetFileName(path);

            // Aktiviere Kommunikation nach Änderung des (Lese-)Projektes
            configuration.Active = true;
            configuration.Save();

            // The suffix checks are case-sensitive. .hwv files are imported and .projectsxml files
            // are loaded; any other file returns true without loading projects.
            if (!path.EndsWith(".hwv"))
                return path.EndsWith(".projectsxml") ? OpenFileXml(path) : true;
            else
                return OpenFileHwv(path);
        }
        /// <summary>
        /// Builds one description per distinct HardwareVersionNo, in the order the devices are
        /// first seen. Example: devices with numbers 5, 7, 5 give descriptions for 5 and 7. A
        /// number with no known description is skipped.
        /// </summary>
        private LANRITRO.Devices.Plvc.Parameters.DeviceDescriptions GetDeviceDescriptions()
        {
            // Reihenfolge der verwendeten Devices rausputzen
            int i;
            List<ushort> scenes = new List<ushort>();
            LANRITRO.Devices.Plvc.Parameters.DeviceDescriptions ret = new LANRITRO.Devices.Plvc.Parameters.DeviceDescriptions();
            for (i = 0; i < ControllerAccessManagement.Instance.Project.Devices.Devices.Length; i++)
            {
                var devi = ControllerAccessManagement.Instance.Project.Devices.Devices[i];
                if (scenes.Contains(devi.HardwareVersionNo))
                    continue;
                scenes.Add(devi.HardwareVersionNo);
                LANRITRO.Devices.Plvc.Parameters.DeviceDescription des = ControllerAccessManagement.Instance.DefinitionsManagement.GetDeviceDescription(devi.HardwareVersionNo);
                if (des != null)
                    ret.Devices.Add(des);
            }
            return ret;            
        }
        private bool OpenFileHwv(string path)
        {
            ControllerTypes controllertypes = ControllerAccessManagement.Instance.DefinitionsManagement.GetGroups();
            // Both this null check and the empty check below stop the import before the file is
            // opened.
            if (controllertypes == null) // Datenpaket "tdef1" fehlt
            {
                PublishMessage("OpenFile_failed_def1", path, Localization.KomProVw().VisuIntf_DownloadDef1_failed_msg);
                return false;
            }
            if (controllertypes.Types.Count < 1) // Datenpaket "tdef1" fehlt
            {
                PublishMessage("OpenFile_failed_def2", path, Localization.KomProVw().VisuIntf_DownloadDef1_failed_msg);
                return false;
            }

            LANRITRO.Projects.Projects projects;
            LANRITRO.Configuration.DefinitionsRescueRestoreManagement management = new LANRITRO.Configuration.DefinitionsRescueRestoreManagement(new LANRITRO.Configuration.DefinitionsManagement(ControllerAccessManagement.Instance.DefinitionsManagement.FullPath));
            // The file is opened with read-sharing, so other readers can still open it during the
            // import.
            Stream strm = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            string error = ProjectImporter.Import(management, strm, controllertypes, out projects);
            if (!string.IsNullOrEmpty(error))
            {
                PublishMessage("OpenFile_failed_def3", path.ToUpper() + ": " + error);
                return false;
            }

            // Uns liegt eine hardwarebeschreibende Datei als Projektvorlage vor. Diese zu interpretieren ist neu.
            Init(projects);

            // Das Projekt wurde bereits geöffnet. Wir speichern eine Bibliothek aller eingelesenen Geräte,
            // die davon erstellt wurde (bspw. anhand der HWV-Nummern), im temporären Bibliotheksbereich,
            // sodass wir nach dem Wert der HW-Versions-Nr. bei einem saveFileDialog nur den dort vorhandenen String-output
            // holen müssen und ein neues Projekt (als Template) anlegen können, welches im View-mode geöffnet wird.
            DeviceLibManagement libraryDevices = ControllerAccessManagement.Instance.LibraryDevices;

            // Removes the previously generated prototype files first, so the library matches only
            // the current import.
            if (libraryDevices.PrototypesFolder != null)
                libraryDevices.RemovePlvcMockPrototypesFiles(libraryDevices.PrototypesFolder);
            libraryDevices.SetDeviceDescriptions(GetDeviceDescriptions());
            
            StandardControllerProcessConfiguration processConfig = new StandardControllerProcessConfiguration(ControllerAccessManagement.Instance.SystemConfiguration);
            // Every check is switched on for building the device table from the imported projects.
            processConfig.ReferenceType = ReferenceType.ProjectCompatibleValues;
            processConfig.TestAllParameterEqualLength = true;
            processConfig.TestGroupClassTypeAppearance = true;
            processConfig.TestGroupParameterSize = true;
            processConfig.TestIcobusAddressDoubles = true;
            processConfig.TestIcobusDeviceAddressRange = true;
            processConfig.TestIcobusGroupAddressRange = true;
            processConfig.TestIcobusMaximumGroupNumber = true;
            processConfig.TestIcobusUseDeviceAddressNumberDoubles = true;
            processConfig.TestIn01Binary = true;
            processConfig.TestInAnalogAppearance = true;

            LANRITRO.Devices.Plvc.Parameters.ConfigureDeviceTable deviceTable = LANRITRO.HwvImporter.ProjectImporter.Build(libraryDevices.DeviceDescriptions, processConfig, projects);

            // Collects "Type;version characters;version number" for each row, with rows
            // concatenated directly and no separator between them.
            result = "";
            DiagnosticLogger logControl = new DiagnosticLogger(log4net.LogManager.GetLogger("Configuration"));

            for (int i = 0; i < deviceTable.Rows.Count; i++)
            {
                var row = deviceTable.Rows[i];
                result += row.Type + ";";

                for (int n = 0; n < row.Status.HootypHardwareVersion.Value.Length; n++)
                    result += row.Status.HootypHardwareVersion.Value[n];
                
                result += ";" + row.Status.HootypHardwareVersionNo.Value.ToString();
                // Each row is saved under its hardware version number, so two rows with the same
                // number write to the same name.
                row.SaveScene(logControl, ControllerAccessManagement.Instance.LibraryDevices.PrototypesFolder + @"\PlvcMockPrototypLib", row.Status.HootypHardwareVersionNo.Value.ToString());
            }

            return true;
        }
        private string result = null;
        private bool OpenFileXml(string path)
        {
            // Takes a copy of the current devices before loading, so the device table can be
            // rebuilt from them afterwards.
            LANRITRO.Devices.Plvc.Parameters.DeviceProperties[] deviceProperties = ControllerAccessManagement.Instance.Project.Devices.Devices;
            LANRITRO.Projects.Projects projects;
            Stream strm = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            string error = LANRITRO.Devices.Plvc.D1ProcessConfig.ProjectSaveLoad.Load( strm, out projects);
            if (!string.IsNullOrEmpty(error))
            {
                PublishMessage("OpenFile_failed_projects", path.ToUpper() + ": " + error);
                return false;
            }

            // Replaces the device table with a new one built from the same devices, then attaches
            // the loaded projects.
            ControllerAccessManagement.Instance.Project.Devices = new LANRITRO.Devices.Plvc.Parameters.DeviceTable(deviceProperties);     // Gerätetabelle beibehalten

            ControllerAccessManagement.Instance.Project.Devices.Projects = projects;
            // The loaded projects are first distributed and then integrated; this order is kept
            // here.
            ControllerAccessManagement.Instance.Project.Devices.DistributeProjects();
            ControllerAccessManagement.Instance.Project.Devices.IntegrateProjects();

            // Uns liegt eine hardwarebeschreibende Datei als Projektvorlage vor. Diese zu interpretieren ist neu.
            Init(projects);

            // Das Projekt wurde bereits geöffnet. Wir speichern eine Bibliothek aller eingelesenen Geräte,
            // die davon erstellt wurde (bspw. anhand der HWV-Nummern), im temporären Bibliotheksbereich,
            // sodass wir nach dem Wert der HW-Versions-Nr. bei einem saveFileDialog nur den dort vorhandenen String-output
            // holen müssen und ein neues Projekt (als Template) anlegen können, welches im View-mode geöffnet wird.
            DeviceLibManagement libraryDevices = ControllerAccessManagement.Instance.LibraryDevices;

            if (libraryDevices.PrototypesFolder != null)
                libraryDevices.RemovePlvcMockPrototypesFiles(libraryDevices.PrototypesFolder);
            libraryDevices.SetDeviceDescriptions(GetDeviceDescriptions());

            StandardControllerProcessConfiguration processConfig = new StandardControllerProcessConfiguration(ControllerAccessManagement.Instance.SystemConfiguration);
            processConfig.ReferenceType = ReferenceType.ProjectCompatibleValues;
            processConfig.TestAllParameterEqualLength = true;
            processConfig.TestGroupClassTypeAppearance = true;
            processConfig.TestGroupParameterSize = true;
            processConfig.TestIcobusAddressDoubles = true;
            processConfig.TestIcobusDeviceAddressRange = true;
            processConfig.TestIcobusGroupAddressRange = true;
            processConfig.TestIcobusMaximumGroupNumber = true;
            processConfig.TestIcobusUseDeviceAddressNumberDoubles = true;
            processConfig.TestIn01Binary = true;
            processConfig.TestInAnalogAppearance = true;

            LANRITRO.Devices.Plvc.Parameters.ConfigureDeviceTable deviceTable = LANRITRO.HwvImporter.ProjectImporter.Build(libraryDevices.DeviceDescriptions, processConfig, projects);

            result = "";
            DiagnosticLogger logControl = new DiagnosticLogger(log4net.LogManager.GetLogger("Configuration"));

            for (int i = 0; i < deviceTable.Rows.Count; i++)
            {
                var row = deviceTable.Rows[i];
                result += row.Type + ";";

                for (int n = 0; n < row.Status.HootypHardwareVersion.Value.Length; n++)
                    result += row.Status.HootypHardwareVersion.Value[n];

                result += ";" + row.Status.HootypHardwareVersionNo.Value.ToString();
                row.SaveScene(logControl, ControllerAccessManagement.Instance.LibraryDevices.PrototypesFolder + @"\PlvcMockPrototypLib", row.Status.HootypHardwareVersionNo.Value.ToString());
            }

            return true;
        }
        /// <summary>
        /// A null Projects object or a null list becomes a list holding one new empty Project, so
        /// ProjectList is never left null here.
        /// </summary>
        private void Init(LANRITRO.Projects.Projects projects)
        {
            // Projekt in UI laden
            ProjectList = projects == null || projects.ProjectList == null ? null : new ObservableCollection<LANRITRO.Projects.Project>(projects.ProjectList);
            if (ProjectList == null)
                ProjectList = new ObservableCollection<Project>() { new Project() };
            Platform.DebugTrace.WriteToDebug("855E0680"); 
            // Uses the weak event manager, so a list that is replaced is not kept alive by this
            // handler.
            CollectionChangedEventManager.AddHandler(ProjectList, EventHandler_ProjectList_CollectionChanged);
        }
        /// <summary>
        /// The message reaches the host only when visualhost is set; otherwise nothing is sent.
        /// </summary>
        private void PublishMessage(bool b, string messageOnTrue, string messageOnFalse)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>
                {
                    { "command", this },
                    { "result", b },
                    { "description", b ? messageOnTrue : messageOnFalse},
                    { "resulttext", b ? Localization.Localize("Core_ReturnOK") as string : Localization.Localize("Core_ReturnNotOk") as string},
                };
            if (visualhost != null)
                visualhost.PublishMessage(this, dict, PublishMessageTypes.DeviceToolFinished);
        }
        private void EventHandler_ProjectList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every add, remove or replace in the list publishes this message with a null payload.
            PublishMessage("ProjectList_CollectionChanged", null, "LANRITRO.UI.Projects.ProjectsUI.EventHandler_ProjectList_CollectionChanged");
        }

        /// <summary>
        /// This is the only place in this class that turns editing back on after a load has
        /// disabled it.
        /// </summary>
        public void SetIsEditable(bool isEditable)
        {
            IsEnabledEdit = isEditable;
        }
    }
}
