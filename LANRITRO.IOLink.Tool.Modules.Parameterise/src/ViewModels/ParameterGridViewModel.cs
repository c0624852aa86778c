/*
 * Presents the parameters of the connected IO-Link device as a grid grouped by menu, built from
 * the device description (IODD) for the current role and filled with values read over ISDU.
 * Navigation, load and event-aggregator events all lead into ShowVariables, which clears and
 * rebuilds ParameterRecords under the ParameterListModel lock, but only while the view is
 * navigated to. InitializeForDevice walks the role's menus and creates or reuses one
 * ParameterRecordViewModel per variable. Values can be saved to an XML parameter file, loaded back
 * after every entry is checked against the description, or reset on the device after confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Xml.Serialization;

using LANRITRO.Extensions;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Models;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;

using Iodd.V1_1;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Prism.Commands;
using Prism.Events;
using Prism.Regions;

using LANRITRO.IOLink.IODDReader;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.ViewModels
{
    /// <summary>
    /// Bound view model of the parameter grid region; ParameterRecords is the list that
    /// ShowVariables rebuilds and GroupedItems presents.
    /// </summary>
    public class ParameterGridViewModel : 
        RegionViewModelBase
    {
        private readonly IConfiguration configuration;
        private readonly IAppSettingsService settingsService;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Also handed to ParameterListModel and to every ParameterRecordViewModel it creates.
        /// </summary>
        private readonly ILoggerFactory loggerFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Taken from the application resources; TryFindResource gives null when the key is absent,
        /// and the selector then returns null.
        /// </summary>
        private readonly GroupStyle openGroupStyle;
        /// <summary>
        /// Holds the ParListLock and the ParameterIsNavigated flag that gate every rebuild, plus
        /// the models that mirror ParameterRecords.
        /// </summary>
        private readonly ParameterListModel parameterListModel;

        private IDevice device;
        private GroupStyleSelector openGroupStyleSelector;
        public DelegateCommand LoadedCommand { get; }

        public IDevice Device
        {
            get => device;
            set => SetProperty(ref device, value);
        }
        /// <summary>
        /// Reads the connection state on each get and raises no change of its own, so the refresh,
        /// load and navigation paths raise IsVisibleGrid by name.
        /// </summary>
        public bool IsVisibleGrid { get => settingsService.Connection; }
        public MenuSetT MenuSet { get; set; }

        public GroupStyleSelector OpenGroupStyleSelector
        {
            get => openGroupStyleSelector;
            set => SetProperty(ref openGroupStyleSelector, value);
        }
        public ICollectionView GroupedItems { get; }
        /// <summary>
        /// True for any role other than "Specialist", the role that the reset and file-load
        /// commands require.
        /// </summary>
        public bool RoleToolTipIsVisible { get => settingsService.GetRole() != "Specialist"; }
        public string ToolTipRoleForParameterLoad { get => Resources.IoLinkTool_ChangeRoleForParLoad; }
        public string ToolTipRoleForParameterReset { get => Resources.IoLinkTool_ChangeRoleForParReset; }
        /// <summary>
        /// Caches view models by IODD variable id, so later rebuilds reuse the same instances and
        /// only refresh their properties; entries stay here even when they are left out of the
        /// grid.
        /// </summary>
        private Dictionary<string, ParameterRecordViewModel> ParameterRecordDictionary { get; } = new Dictionary<string, ParameterRecordViewModel>();
        public ObservableCollection<ParameterRecordViewModel> ParameterRecords { get; } = new ObservableCollection<ParameterRecordViewModel>();
        /// <summary>
        /// Collects the messages of one parameter-file load; ReadParameterFile clears it and
        /// ParameterFileErrorDialog shows its contents.
        /// </summary>
        private readonly List<string> messageList = new List<string>();
        public ParameterGridViewModel(
            IRegionManager? regionManager,
            IConfiguration configuration,
            IAppSettingsService settingsService,
            ILoggerFactory loggerFactory,
            IEventAggregator eventAggregator
            )
            : base(regionManager)
        {
            this.configuration = configuration;
            this.settingsService = settingsService;
            this.eventAggregator = eventAggregator;
            this.loggerFactory = loggerFactory;
            // Named after the runtime type, so a derived class logs under its own name.
            this.logger = loggerFactory.CreateLogger(GetType().Name);
            Commands["ShowVariables"] = new DelegateCommand(ShowVariables);
            // Saving needs a connection and a device description; reset and file load below also
            // need the "Specialist" role.
            Commands["WriteParameter"] = new DelegateCommand(SaveParameterFile, IsConnectionAndIodd);
            Commands["ResetParameter"] = new DelegateCommand(ResetParameterAsync, IsSpecialistAndConnectionAndIodd);
            Commands["ReadParameterFromExternFile"] = new DelegateCommand(ReadExternParameterFile, IsSpecialistAndConnectionAndIodd);
            LoadedCommand = new DelegateCommand(() => OnLoaded());

            // Handlers may run on a background thread; this one marshals the rebuild onto the UI
            // dispatcher.
            this.eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(
                RefreshAllParametersWithDispatcher);

            this.eventAggregator.GetEvent<RefreshIoddDeviceImagesAndTableEvent>().Subscribe(
                RefreshIodd);

            // Pushes a single new value into the matching grid rows without a rebuild.
            this.eventAggregator.GetEvent<Models.SetParameterValueEvent>().Subscribe(evModel => RefreshOneParameter(evModel));

            parameterListModel = new ParameterListModel(settingsService, loggerFactory, eventAggregator);
            openGroupStyle = (GroupStyle)System.Windows.Application.Current.TryFindResource("Style.OpenGroupHeaderRow");
            OpenGroupStyleSelector = new GroupStyleSelector(GetGroupStyle);

            // Nests the grid into two group levels; the property names must match those set in
            // GetParameterRecordViewModel, where MenuSubName is null when it would repeat the top
            // menu name.
            GroupedItems = CollectionViewSource.GetDefaultView(ParameterRecords);
            GroupedItems.GroupDescriptions.Add(new PropertyGroupDescription("MenuTopName"));
            GroupedItems.GroupDescriptions.Add(new PropertyGroupDescription("MenuSubName"));
        }
        /// <summary>
        /// Gives every group at every level the same open header style.
        /// </summary>
        private GroupStyle GetGroupStyle(CollectionViewGroup group, int level)
        {
            return openGroupStyle;
        }


        /// <summary>
        /// Runs when the view is loaded: rebuilds the grid, then starts a read of all parameters
        /// without waiting for it.
        /// </summary>
        private void OnLoaded()
        {
            ShowVariables();
            RaisePropertyChanged("IsVisibleGrid");

            //Read when we are in The Parametergrid (Read from SharedPropery with physical values )
            parameterListModel.ReadAllParametersAsync();
        }

        /// <summary>
        /// The tuple carries a vendor id and a device id; the grid is rebuilt only when both match
        /// the current device, e.g. (5, 17) refreshes a device with VendorID 5 and DeviceID 17 and
        /// is ignored for any other.
        /// </summary>
        private void RefreshIodd((int, int) tu)
        {
            if (Device != null && Device?.VendorID == tu.Item1 && Device?.DeviceID == tu.Item2)
            {
                RefreshAllParametersWithDispatcher("NewIodd");
            }
        }

        /// <summary>
        /// Runs the refresh synchronously on the UI thread, because ParameterRecords is bound to
        /// the view; with no current application or dispatcher nothing happens.
        /// </summary>
        private void RefreshAllParametersWithDispatcher(string reason)
        {
            Application.Current?.Dispatcher?.Invoke(() => RefreshAllParameters(reason));
        }

        /// <summary>
        /// Handles the reason strings "Language" and "Firmware" specially; any other reason only
        /// rebuilds and re-evaluates the commands.
        /// </summary>
        private void RefreshAllParameters(string reason)
        {
            logger.LogDebug("Event   Refresh  because of " + reason);


            // Tooltip texts are read from resources on each get, so they are raised again to show
            // the new language.
            if (reason == "Language")
            {
                logger.LogDebug("Switch Language to " + settingsService.GetLanguage());
                RaisePropertyChanged("ToolTipRoleForParameterLoad");
                RaisePropertyChanged("ToolTipRoleForParameterReset");
            }

            if (reason == "Firmware")
            {
                // The one-second pause only runs while the parameter view is not navigated to, and
                // it blocks the dispatcher thread it runs on.
                if (parameterListModel?.ParameterIsNavigated == false)
                {
                    logger.LogDebug(reason + "-Update: before Sleep one second wait of device");
                    System.Threading.Thread.Sleep(1000);
                    logger.LogDebug(reason + "-Update: after Sleep one second wait of device");
                }
            }
            // Role, connection or description may have changed, so after the rebuild every
            // command's CanExecute is queried again and the visibility properties are raised.
            ShowVariables();
            ((DelegateCommand)Commands["WriteParameter"]).RaiseCanExecuteChanged();
            ((DelegateCommand)Commands["ResetParameter"]).RaiseCanExecuteChanged();
            ((DelegateCommand)Commands["ReadParameterFromExternFile"]).RaiseCanExecuteChanged();

            RaisePropertyChanged("IsVisibleGrid");
            RaisePropertyChanged("RoleToolTipIsVisible");
        }
        /// <summary>
        /// Sets the value on every record whose ParameterId matches, since several rows may share
        /// an id.
        /// </summary>
        private void RefreshOneParameter(ParameterRecordModel evModel)
        {
            var parameters = ParameterRecords.Where(p => p.ParameterId == evModel.ParRecord.ParameterId);
            foreach (var p in parameters)
            {
                p?.SetParameterValue(evModel.ParRecord.ParameterValue);
            }

        }
        /// <summary>
        /// Rebuilds only while ParameterIsNavigated is set; otherwise ParameterRecords keeps its
        /// current content.
        /// </summary>
        private void ShowVariables()
        {
            if (parameterListModel.ParameterIsNavigated)
            {
                // The write lock keeps ParameterRecords and the model list cleared and refilled
                // together; no other holder of ParListLock sees them half built.
                parameterListModel.ParListLock.EnterWriteLock();
                try
                {
                    ParameterRecords.Clear();
                    parameterListModel.ClearParameterModels();
                    Device = settingsService.GetDeviceOrNull();
                    // Only an ISDU-enabled device with a loaded description gets rows; any other
                    // case leaves both lists empty.
                    if ((Device?.ISDUEnabled ?? false) && (settingsService.GetCurrentDeviceDescriptionOrNull() != null))
                    {
                        var log = logger;
                        log.LogDebug($"Show Variables of ISDU-Enabled Device {Device?.ISDUEnabled ?? false} isPresent {Device?.IsPresent ?? false}  ioddNotNull {settingsService.GetCurrentDeviceDescriptionOrNull() != null}");
                        InitializeForDevice();
                    }
                }
                finally
                {
                    parameterListModel.ParListLock.ExitWriteLock();
                }
            }
        }

        private bool IsSpecialistAndConnectionAndIodd()
        {
            return (settingsService.GetRole() == "Specialist") && IsConnectionAndIodd();
        }
        private bool IsConnectionAndIodd()
        {
            return (settingsService.Connection) && (settingsService.GetCurrentDeviceDescriptionOrNull() != null);
        }

        /// <summary>
        /// Writes the current grid values to an XML file chosen by dialog; a cancelled dialog or a
        /// device without ISDU writes nothing.
        /// </summary>
        private void SaveParameterFile()
        {
            string fileName = DialogHelper.GetWriteFileNameOrNullByDialog("ParameterFile", ".xml", "LANRITRO ParameterFile (*.xml)|*.xml");
            if (!fileName.IsNullOrEmpty())
            {
                if ((Device?.ISDUEnabled ?? false) && (ParameterRecords != null))
                {
                    List<ParameterListParameter> parList = new List<ParameterListParameter>();
                    ParameterFileModel parameterFileModel = GetParameterFileModel(ParameterRecords, parList);

                    // The model is serialized into memory first and the bytes decoded as UTF-8, so
                    // the file is written in one call.
                    using (MemoryStream m = new MemoryStream())
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ParameterFileModel));
                        xmlSerializer.Serialize(m, parameterFileModel);
                        File.WriteAllText(fileName, Encoding.UTF8.GetString(m.ToArray()));
                    }
                    logger.LogInformation("Saved ParameterFile: " + fileName);
                }
            }
        }
        /// <summary>
        /// Copies Index, SubIndex, value text, name and id of each record into parList, which the
        /// caller owns, and wraps the result in a ParameterFileModel.
        /// </summary>
        private ParameterFileModel GetParameterFileModel(IEnumerable<ParameterRecordViewModel> writePar, List<ParameterListParameter> parList)
        {
            var parameterFileModel = new ParameterFileModel();
            try
            {
                // Takes the ActualizeLock write lock, which excludes holders of its read lock such
                // as the device reads in AddNewParameterRecordViewModel, while the value texts are
                // copied.
                settingsService.ActualizeLock.EnterWriteLock();
                foreach (var v in writePar)
                {
                    var par = new ParameterListParameter { Index = v.Index, SubIndex = v.SubIndex, Value = v.DataValue.ValText, Name = v.ParameterName, VariablenId = v.ParameterId };
                    parList.Add(par);
                }
            }
            catch (Exception e)
            {
                // An exception is only logged; the entries copied before it still become the file
                // content.
                logger.LogError(e.Message);
            }
            finally
            {
                settingsService.ActualizeLock.ExitWriteLock();
            }

            parameterFileModel.ParameterInFile = parList.ToArray();
            return parameterFileModel;
        }
        /// <summary>
        /// Asks for confirmation, then sends a write to the device; async void, so every failure
        /// has to be handled here.
        /// </summary>
        private async void ResetParameterAsync()
        {
            if (await DialogHelper.MessageDialogConfirmCancelAsync(
               false,
               Resources.IoLinkTool_ResetParameter,
               Resources.IoLinkTool_QuestionParameterReset
               )
            )
            {
                try
                {
                    logger.LogInformation("ResetParameter is executed.");

                    // With no device nothing is written; a device without ISDU is reported through
                    // the same error log as a failed write.
                    if (Device is not null)
                    {
                        if (Device.ISDUEnabled)
                        {
                            // Writes the byte 130 to ISDU index 2, subindex 0, the step this
                            // method logs as restoring factory defaults.
                            Device?.WriteISDUParam<byte>(2, 0, 130, 0, true);
                        }
                        else
                        {
                            throw new Exception("Device does not support ISDU!");
                        }

                    }
                }
                catch (Exception e)
                {
                    logger.LogError("Failed to restore factory defaults: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Loads a parameter file chosen by dialog; read and parse errors are logged rather than
        /// passed on.
        /// </summary>
        private void ReadExternParameterFile()
        {
            string fileName = DialogHelper.GetReadFileNameOrNullByDialog("ParameterFile", ".xml", "LANRITRO ParameterFile (*.xml)|*.xml");
            if (!fileName.IsNullOrEmpty())
            {
                logger.LogInformation("ReadParameterFile: " + fileName);
                try
                {
                    string buffer = File.ReadAllText(fileName);
                    ReadParameterFile(buffer);
                }
                catch (Exception e)
                {
                    logger.LogError("Failed to read ParameterFile: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Validates first and writes only when every file entry matches: a file with three
        /// entries, one of them with an id not in the grid, gives errorNr 1, nothing is written and
        /// the dialog lists that entry.
        /// </summary>
        private void ReadParameterFile(string buffer)
        {
            messageList.Clear();
            if (!string.IsNullOrEmpty(buffer))
            {
                int errorNr = 0;
                using (XmlReader reader = XmlReader.Create(new StringReader(buffer)))
                {
                    var xmlSerializer = new XmlSerializer(typeof(ParameterFileModel));
                    // A file that is not a ParameterFileModel makes Deserialize throw, and
                    // ReadExternParameterFile logs that exception.
                    ParameterFileModel parameterFileModel = ((ParameterFileModel)xmlSerializer.Deserialize(reader));
                    if (parameterFileModel?.ParameterInFile != null)
                    {
                        // Before writing always do a check on same Type
                        // If all are same write the values otherwise do nothing
                        errorNr = CheckParameters(parameterFileModel);
                        if (errorNr == 0)
                        {
                            errorNr = WriteParameters(parameterFileModel);
                        }
                    }
                    else
                    {
                        logger.LogError("No Parameter");
                        errorNr++; ;
                        messageList.Add("No Parameter in File !");
                    }

                    //Finish and give a message
                    if (errorNr != 0)
                    {
                        ParameterFileErrorDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Joins the header text and each kept message with blank lines and shows the result on the
        /// UI thread without awaiting it.
        /// </summary>
        private void ParameterFileErrorDialog()
        {
            string message = Resources.IoLinkTool_ParfileAndIoddNotMatchDP + "\n\n\n";
            foreach (var m in messageList)
            {
                message += m + "\n\n";
            }

            Application.Current?.Dispatcher?.Invoke(() =>
                DialogHelper.MessageDialogConfirmAsync(Resources.IoLinkTool_ParameterDP, message).ConfigureAwait(false)
            );
        }

        /// <summary>
        /// Assigns each file value to every grid row with the same id whose DataValue accepts
        /// input; other rows are skipped without a message.
        /// </summary>
        private int WriteParameters(ParameterFileModel parameterFileModel)
        {
            int errorNr = 0;
            foreach (ParameterListParameter par in parameterFileModel.ParameterInFile)
            {
                foreach (var p in ParameterRecords.Where(p => p.ParameterId == par.VariablenId))
                {
                    // A failing assignment is counted and kept as a message, and the loop
                    // continues, so values assigned before it remain.
                    try
                    {
                        if (p?.DataValue.IsInputVal == true)
                        {
                            p.DataValue.ValText = par.Value;
                        }
                    }
                    catch (Exception e)
                    {
                        LogAndKeepMessage(Resources.IoLinkTool_ParfileAndIoddNotMatch, par, "-> Error: " + e.Message);
                        errorNr++;
                    }
                }
            }


            return errorNr;
        }

        /// <summary>
        /// Counts file entries whose id has no row or whose Index and SubIndex differ from the
        /// first row with that id; the message says which of the two applies.
        /// </summary>
        private int CheckParameters(ParameterFileModel parameterFileModel)
        {
            int errorNr = 0;
            string logPrefix = Resources.IoLinkTool_ParfileAndIoddNotMatch;
            foreach (var par in parameterFileModel.ParameterInFile)
            {
                var orgPar = ParameterRecords.FirstOrDefault(p => p.ParameterId == par.VariablenId);
                if (orgPar?.Index == par.Index && orgPar?.SubIndex == par.SubIndex) continue;
                var orgInIodd = orgPar == null ? $"{par.VariablenId} is not in IODD" : $"{par.VariablenId} has Index [{orgPar?.Index},{orgPar?.SubIndex}]";
                LogAndKeepMessage(logPrefix, par, "<-> in IODD: " + orgInIodd);
                errorNr++;
            }
            return errorNr;
        }
        /// <summary>
        /// Keeps a readable line for the dialog and logs the same entry with the prefix.
        /// </summary>
        private void LogAndKeepMessage(string logPrefix, ParameterListParameter par, string errMessage)
        {
            string parfileLog = $"Index: [{par.Index},{par.SubIndex}]  Value: {par.Value} Id: {par.VariablenId}";
            messageList.Add("in Parameterfile: " + parfileLog + "\n" + errMessage);
            logger.LogError($"{logPrefix} in Parameterfile: {parfileLog} {errMessage}");
        }

        /// <summary>
        /// Builds rows from the role's identification, observation, parameter and diagnosis menus
        /// in that order; AddMenusToList pairs each collected menu with the name that becomes
        /// MenuTopName.
        /// </summary>
        private void InitializeForDevice()
        {
            try
            {
                IDeviceDescription? iodd = settingsService.GetCurrentDeviceDescriptionOrNull();
                iodd?.SetLanguage(this.settingsService.GetLanguage());
                MenuSet = iodd?.GetMenuSetOrNullByRole(settingsService.GetRole());

                List<Tuple<MenuT, string>> menuList = new List<Tuple<MenuT, string>>();
                var mt = new List<MenuT>
                {
                    iodd?.GetMenuOrNullByMenuId(MenuSet?.IdentificationMenu?.menuId),
                    iodd?.GetMenuOrNullByMenuId(MenuSet?.ObservationMenu?.menuId),
                    iodd?.GetMenuOrNullByMenuId(MenuSet?.ParameterMenu?.menuId),
                    iodd?.GetMenuOrNullByMenuId(MenuSet?.DiagnosisMenu?.menuId)
                };

                foreach (var m in mt)
                {
                    if (m != null)
                    {
                        // A menu id that the description does not resolve gives null and is
                        // skipped.
                        IoddHelper.AddMenusToList(iodd, menuList, m, iodd?.GetTextByTextId(m?.Name?.textId));
                    }
                }

                foreach (var mnt in menuList)
                {
                    List<VariableT> variables = new List<VariableT>();
                    // Only variable references become rows; variables within one menu are added in
                    // ascending IODD index.
                    foreach (var o in mnt.Item1.Items.Where(u => u is UIVariableRefT))
                    {
                        var variable = iodd?.GetVariableOrNullById((o as UIVariableRefT)?.variableId);
                        if (variable != null)
                        {
                            variables.Add(variable);
                        }
                    }
                    foreach (var variable in variables.OrderBy<VariableT, ushort>(v => v.index))
                    {
                        AddNewParameterRecordViewModel(iodd, mnt, variable);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the build early; rows added before it stay in the grid.
                logger.LogDebug("catch Exception InitializeForDevice: " + e.Message);
            }
        }

        /// <summary>
        /// Creates or reuses the row, reads its value from the device under the ActualizeLock read
        /// lock, and adds it to both lists only when the read succeeds.
        /// </summary>
        private void AddNewParameterRecordViewModel(IDeviceDescription iodd, Tuple<MenuT, string> mnt, VariableT variable)
        {
            if (variable != null)
            {

                ParameterRecordViewModel? parameterRecord = GetParameterRecordViewModel(iodd, mnt, variable, true);

                bool newValueException = false;
                try
                {
                    settingsService.ActualizeLock.EnterReadLock();
                    // The read runs while ParListLock is held for writing by ShowVariables, so
                    // this row is not yet visible to other readers of the lists.
                    var newValue = parameterRecord.ReadParameterValueFromDevice(Device);
                    parameterRecord.SetParameterValue(newValue);
                }
                catch (Exception e)
                {
                    logger.LogDebug($"catch Exception {nameof(InitializeForDevice)} - {parameterRecord?.ParameterId}: {e.Message}");
                    newValueException = true;
                }
                finally 
                {
                    settingsService.ActualizeLock.ExitReadLock();
                }

                // A row whose read failed stays in the cache but is left out of ParameterRecords
                // and the model list.
                if (!newValueException)
                {
                    ParameterRecords.Add(parameterRecord);
                    parameterListModel.AddParameterModel(parameterRecord.Model);
                }
                else
                    if (Device?.IsPresent ?? false)
                {
                    logger.LogDebug("catch Exception InitializeForDevice -  (Device.IsPresent is false)");
                }
            }
        }

        /// <summary>
        /// Returns the cached view model for the variable id with its texts and limits refreshed,
        /// or a new one stored in the cache; gives null when there is no description.
        /// </summary>
        private ParameterRecordViewModel? GetParameterRecordViewModel(
            IDeviceDescription? iodd,
            Tuple<MenuT, string> mnt,
            VariableT variable,
            bool isVisible)
        {
            ParameterRecordViewModel? parameterRecord = null;
            if (iodd != null)
            {
                // The defined length is passed to the limit helpers so both bounds use the same
                // size.
                int length = IoddHelper.GetDefinedLengthOfValue(variable);

                // Resolves the menu's own name, which becomes the sub-group name unless it equals
                // the top menu name.
                string m = mnt == null ? "NONE" : iodd.GetTextByTextId(mnt?.Item1?.Name?.textId);


                if (ParameterRecordDictionary.ContainsKey(variable.id))
                {
                    parameterRecord = ParameterRecordDictionary[variable.id];
                    parameterRecord.ParameterDescription = iodd.GetTextByTextId(variable?.Description?.textId);
                    parameterRecord.ParameterName = iodd.GetTextByTextId(variable?.Name?.textId);
                    parameterRecord.ParameterId = variable.id;
                    parameterRecord.Index = variable.index;
                    parameterRecord.SubIndex = 0;
                    // Example: top menu "Parameter" with a menu also named "Parameter" gives a
                    // null MenuSubName, so those rows form no second-level group.
                    parameterRecord.MenuSubName = (m == (mnt?.Item2 ?? null)) ? null : m;
                    parameterRecord.MenuTopName = mnt?.Item2 ?? null;
                    parameterRecord.ParameterLength = IoddHelper.GetDefinedLengthOfValue(variable);
                    parameterRecord.ParameterRights = variable?.accessRights.ToString();
                    parameterRecord.ParameterDataTypeName = variable?.Item.GetType().Name;
                    parameterRecord.ParameterLow = IoddHelper.GetLowerValue(variable, length);
                    parameterRecord.ParameterUp = IoddHelper.GetUpperValue(variable, length);
                    parameterRecord.IsVisible = isVisible;
                }
                else
                {
                    parameterRecord = new ParameterRecordViewModel(settingsService,loggerFactory)
                    {
                        ParameterDescription = iodd.GetTextByTextId(variable?.Description?.textId),
                        ParameterName = iodd.GetTextByTextId(variable?.Name?.textId),
                        ParameterId = variable.id,
                        Index = variable.index,
                        SubIndex = 0,
                        MenuSubName = (m == (mnt?.Item2 ?? null)) ? null : m,
                        MenuTopName = mnt?.Item2 ?? null,
                        ParameterLength = IoddHelper.GetDefinedLengthOfValue(variable),
                        ParameterRights = variable?.accessRights.ToString(),
                        ParameterDataTypeName = variable?.Item.GetType().Name,
                        ParameterLow = IoddHelper.GetLowerValue(variable, length),
                        ParameterUp = IoddHelper.GetUpperValue(variable, length),
                        IsVisible = isVisible
                    };
                    ParameterRecordDictionary[variable.id] = parameterRecord;
                    logger.LogDebug(" new Parameter: " + variable.id);
                }
            }
            return parameterRecord;

        }

        /// <summary>
        /// The navigated flag is set before ShowVariables, which rebuilds only while it is true;
        /// the page name is stored in English and German.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            var cultureInfoEn = new System.Globalization.CultureInfo("en-US");
            var cultureInfoDe = new System.Globalization.CultureInfo("de-DE");
            if (parameterListModel != null)
            {
                parameterListModel.ParameterIsNavigated = true;
                ShowVariables();
            }
            RaisePropertyChanged("IsVisibleGrid");
            logger.LogDebug("Change to Parameter View");
            settingsService.SetNavigatedName("IoLinkTool_Parameter",
                        Resources.ResourceManager.GetString("IoLinkTool_Parameter", cultureInfoEn),
                        Resources.ResourceManager.GetString("IoLinkTool_Parameter", cultureInfoDe));
        }
        /// <summary>
        /// Clearing the flag stops later refresh events from rebuilding the grid while another view
        /// is shown.
        /// </summary>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            if (parameterListModel != null)
            {
                parameterListModel.ParameterIsNavigated = false;
            }
        }

        /// <summary>
        /// Disposes the lock shared with ParameterListModel, so ShowVariables and any other code
        /// taking ParListLock must not run afterwards.
        /// </summary>
        public void Destroy()
        {
            parameterListModel.ParListLock.Dispose();
        }
    }
}
