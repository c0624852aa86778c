/*
 * A WPF control that loads a list of controller projects from a file, shows them as a tree, and
 * hands them on to be applied or saved. Commands registered in InitDictCommandAction are run on
 * the dispatcher thread and lead to the load, apply and save handlers. Loading writes the chosen
 * file's folder and name into the stored controller configuration. It then reads .hwv files
 * through the importer and .projectsxml files through the XML loader, and both feed Init, which
 * replaces ProjectList, subscribes to its changes and rebuilds the tree. Apply and save both build
 * a new Projects object from ProjectList through GetData, and list changes go out as update
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using File = System.IO.File;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using LANRITRO.Configuration;
using System.IO;
using LANRITRO.Base.Interfaces;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.D1ProcessConfig;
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
        /// <summary>
        /// The metadata gives no default value, so DisplayHeader starts as null.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DisplayHeaderProperty = System.Windows.DependencyProperty.Register(nameof(DisplayHeader), typeof(object), typeof(ProjectsUI), new System.Windows.PropertyMetadata(OnDisplayHeaderChanged));
        private static void OnDisplayHeaderChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string DialogOpenFileDefaultExtension
        {
            get { return (string)GetValue(DialogOpenFileDefaultExtensionProperty); }
            set { SetValue(DialogOpenFileDefaultExtensionProperty, value); }
        }
        /// <summary>
        /// GetFilenameForLoading uses this value both as the open dialog's initial file name and as
        /// its default extension.
        /// </summary>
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
        /// Init replaces this list on every successful load. GetData reads it, so a null list makes
        /// apply and save pass null on.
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

        public bool IsEnabledEdit
        {
            get { return (bool)GetValue(IsEnabledEditProperty); }
            set { SetValue(IsEnabledEditProperty, value); }
        }
        /// <summary>
        /// This property is registered without metadata, so it starts as false. A successful load
        /// sets it to false, and SetIsEditable sets it to any value.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEnabledEditProperty = System.Windows.DependencyProperty.Register(nameof(IsEnabledEdit), typeof(bool), typeof(ProjectsUI));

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
        /// A plain CLR property, so bindings get no change notification from it. Null or empty
        /// means projects are looked up in the loaded file's own folder. Any other value is
        /// resolved under ControllerAccessManagement.RootPath.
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
        protected override void InitDictCommandAction()
        {
            // Each entry maps a command key to an action that receives the command's event args.
            // Dispatcher.Invoke is synchronous, so the sending thread waits until the handler on
            // the UI thread has finished.
            DictCommandAction[LANRITRO.UI.Key.Command.Project.ProjectsLoad] = new Action<EventArgs>(o =>
            {
                // A non-string value of the command, including none, becomes null and makes the load
                // command show the file dialog.
                // Commands come on a thread of their own; dialogs and the list are the screen's.
                Dispatcher.Invoke(() => ProcessCommandProjectsLoad(o.GetDictionary()?.Get(LANRITRO.Base.Key.Value) as string));
            });
            DictCommandAction[LANRITRO.UI.Key.Command.Project.ProjectsApply] = new Action<EventArgs>(o =>
            {
                // Apply hands the current list on to the controller access manager.
                Dispatcher.Invoke(ProcessCommandProjectsApply);
            });
            DictCommandAction[LANRITRO.UI.Key.Command.Project.ProjectsSaveEditor] = new Action<EventArgs>(o =>
            {
                // The save-editor command always asks for a target file through the save dialog.
                Dispatcher.Invoke(ProcessCommandProjectsSave);
            });
        }
        protected override void ProcessGotFocus(Dictionary<string, object> dict)
        {
        }
        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
        }
        private void ProcessCommandProjectsLoad(string path)
        {
            // alle "Edit"-Ansichten ausblenden
            if (path == null)
            {
                // Dialog öffnen
                string filenameforloading = GetFilenameForLoading();
                // Null means the dialog was cancelled, and IsEnabledEdit is left unchanged.
                if (filenameforloading == null)
                    return;
                // A failed open also returns early, so editing is only switched off after a load
                // that succeeded.
                if (!OpenFile(filenameforloading))
                    return;
            }
            else
            {
                // direkt öffnen
                if (!OpenFile(path))
                    return;
            }

            // This is reached only when OpenFile returned true. That includes a plain .xml file,
            // for which OpenFile reads no projects.
            IsEnabledEdit = false;
        }
        private void ProcessCommandProjectsApply()
        {
            // When no manager instance exists, apply does nothing. When ProjectList is null,
            // GetData passes null.
            if (ControllerAccessManagement.Instance != null)
                ControllerAccessManagement.Instance.FindEditControllerProject(GetData());
        }
        private void ProcessCommandProjectsSave()
        {
            string defaultextension = DialogSaveFileDefaultExtension;
            // A cancelled dialog gives null, and nothing is saved.
            string filenameforsaving = GetFilenameForSaving(defaultextension);
            if (filenameforsaving == null)
                return;

            // GetData is null when ProjectList is null, and that null is passed to Save as it is.
            LANRITRO.Devices.Plvc.D1ProcessConfig.ProjectSaveLoad.Save(GetData(), filenameforsaving);
        }
        private LANRITRO.Projects.Projects GetData()
        {
            // When ProjectList is null, data stays null and the null-conditional AddRange on the
            // next line is skipped. Otherwise the list's items are appended in order to a new
            // Projects object.
            LANRITRO.Projects.Projects data = ProjectList == null ? null : new LANRITRO.Projects.Projects();
            data?.ProjectsAsList.AddRange(ProjectList);
            return data;
        }
        private string GetFilenameForLoading()
        {
            // Standard-Dateiname für den Projektdialog. Windows erinnert sich bei jeder Dateiendung an einen alternativen Dateinamen und behält den bis zum nächsten Öffnen im Gedächtnis.
            string filenameast = DialogOpenFileDefaultExtension;
            // The filter is built from description and pattern pairs separated by "|". The first
            // pair covers .hwv, .xml and .projectsxml, so it is selected by default. The second
            // pair, with the localized description, covers .hwv only.
            string filter = string.Format("Controller Projects *.hwv;*.xml (*.hwv,*.xml;*.projectsxml)|*.hwv;*.xml;*.projectsxml|{0}|*.hwv|XML Project File|*.xml|All files|*", Localization.KomProVw().Core_Import_desc_Dialog1File);
            
            Microsoft.Win32.OpenFileDialog o = new Microsoft.Win32.OpenFileDialog
            {
                FileName = filenameast,
                DefaultExt = filenameast,
                Title = Localization.KomProVw().Core_Import_desc_Dialog1Title,
                Filter = filter
            };
            bool? result = o.ShowDialog();

            // Cancelling gives false and so null. Otherwise the chosen full path is returned.
            return result == false ? null : o.FileName;
        }
        private static string GetProjectsDirectory(string projectsfolder, string projectfile)
        {
            // For example, projectsfolder "" and projectfile "C:\data\p.hwv" give "C:\data".
            // Projectsfolder "Projects" gives RootPath combined with "Projects", whatever folder
            // the file is in. An absolute projectsfolder is returned by Path.Combine as it is.
            return string.IsNullOrEmpty(projectsfolder) ? Path.GetDirectoryName(projectfile) : Path.Combine(ControllerAccessManagement.RootPath, projectsfolder); 
        }
        private string GetFilenameForSaving(string defaultextension)
        {
            string filter = "Complete ProjectFiles *.hwv;*.xml (*.hwv,*.xml)|*.hwv;*.xml|XML Project File|*.xml|All files|*";
            string title = Localization.KomProVw().Save_CommandProjectsSave;

            // With DefaultExt ".xml" the suggested name is "Projektdaten.xml", and with a null
            // extension it is just "Projektdaten". OverwritePrompt asks before an existing file is
            // replaced.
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
        private bool OpenFile(string path)
        {
            // Create and set a configuration object
            ControllerConfiguration configuration = new ControllerConfiguration(ControllerAccessManagement.RootPath, @"PlvcControllerAccess.Core.ControllerConfiguration");
            // The stored configuration is loaded first, so the three values set below are applied
            // to it rather than to a blank object.
            configuration.Load();

            // setze Eigenschaften
            configuration.ProjectsFolder = GetProjectsDirectory(ProjectsFolder, path);
            // Only the file name is stored. The folder comes from GetProjectsDirectory and can
            // differ from the file's own folder when ProjectsFolder is set.
            configuration.ProjectsFile = Path.GetFileName(path);

            // Aktiviere Kommunikation nach Änderung des (Lese-)Projektes
            configuration.Active = true;
            // The configuration is saved before the file is parsed. So even when the import fails,
            // it already names the new file and has Active set.
            configuration.Save();

            // "p.hwv" goes to OpenFileHwv and "p.projectsxml" to OpenFileXml. Any other ending,
            // such as "p.xml", returns true without reading projects.
            if (!path.EndsWith(".hwv"))
                return path.EndsWith(".projectsxml") ? OpenFileXml(path) : true;
            else
                return OpenFileHwv(path);
        }
        private bool OpenFileHwv(string path)
        {
            LANRITRO.Projects.Projects projects;
            // The file is opened with read-sharing, so other readers can still open it during the
            // import; the transformer the importer runs stands beside the program.
            Stream strm = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            // A null or empty error string means success. The importer is told to look for its
            // transformer in the program's base directory, and the parsed projects come back
            // through the out parameter.
            string error = ProjectImporter.Import(new LANRITRO.HwvImporter.VisualTool.HwvImporter { TransformerExePath = AppContext.BaseDirectory }, strm, out projects);
            if (!string.IsNullOrEmpty(error))
            {
                // The error is shown with the upper-cased path as prefix. Returning false keeps
                // IsEnabledEdit unchanged in the load handler.
                PublishStatusMessageError(path.ToUpper() + ": " + error, Id);
                return false;
            }

            // Uns liegt eine hardwarebeschreibende Datei als Projektvorlage vor. Diese zu interpretieren ist neu.
            Init(projects);

            return true;
        }
        private string result = null;
        private bool OpenFileXml(string path)
        {
            LANRITRO.Projects.Projects projects;
            Stream strm = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            // This uses the same contract as the importer: a non-empty string is the error, and on
            // success the projects come back through the out parameter.
            string error = LANRITRO.Devices.Plvc.D1ProcessConfig.ProjectSaveLoad.Load( strm, out projects);
            if (!string.IsNullOrEmpty(error))
            {
                PublishStatusMessageError(path.ToUpper() + ": " + error, Id);
                return false;
            }

            // Uns liegt eine hardwarebeschreibende Datei als Projektvorlage vor. Diese zu interpretieren ist neu.
            Init(projects);

            return true;
        }
        private void Init(LANRITRO.Projects.Projects projects)
        {
            // Projekt in UI laden
            ProjectList = projects == null || projects.ProjectsAsList == null ? null : new ObservableCollection<LANRITRO.Projects.Project>(projects.ProjectsAsList);
            if (ProjectList == null)
                ProjectList = new ObservableCollection<Project>() { new Project() };
            // CollectionChangedEventManager subscribes through a weak event, so the list does not
            // keep this control alive.
            CollectionChangedEventManager.AddHandler(ProjectList, EventHandler_ProjectList_CollectionChanged);
            // The screen shows the projects as a tree.
            treeViewProjects.Items.Clear();
            // When the helper returns null or anything other than a TreeViewItem, the tree stays
            // empty after the Clear.
            if (ProjectsHelper.ToTreeViewItem(ProjectList) is TreeViewItem treeViewItem)
                treeViewProjects.Items.Add(treeViewItem);
        }
        /// <summary>
        /// The message reaches the host as an update event.
        /// </summary>
        private void PublishMessage(bool b, string messageOnTrue, string messageOnFalse)
        {
            // The flag b selects both the description and the localized OK or not-OK text.
            // "command" carries this control, so the host can tell where the message came from.
            Dictionary<string, object> dict = new Dictionary<string, object>
                {
                    { "command", this },
                    { "result", b },
                    { "description", b ? messageOnTrue : messageOnFalse},
                    { "resulttext", b ? Localization.Localize("Core_ReturnOK") as string : Localization.Localize("Core_ReturnNotOk") as string},
                };
            PublishUpdateEvent(this, new ObjectEventArgs(dict));
        }
        /// <summary>
        /// The published payload is the whole current list, not the change details in e.
        /// </summary>
        private void EventHandler_ProjectList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every add, remove or replace in the list publishes the list.
            PublishUpdateEvent(this, new ObjectEventArgs(ProjectList));
        }

        public void SetIsEditable(bool isEditable)
        {
            // The flag is set directly. A later successful load sets it back to false.
            IsEnabledEdit = isEditable;
        }
    }
}
