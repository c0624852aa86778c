/*
 * Drives the device side panel: it connects hardware through DevicesModel, wraps each returned
 * IDevice in a DeviceViewModel held in an observable collection, and tracks the selected device
 * through the collection's default view. Aggregator events update command labels after a language
 * switch, refresh IODD data for devices with matching IDs, refresh the current device after a
 * firmware change, and remove devices that lost their connection. Once the view is loaded, a
 * background loop polls the status of visible devices and publishes the connection error event for
 * devices that disappeared, which leads back to removal on the UI thread. Closing the main window
 * disconnects.
 */
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Modules.DeviceConnections.Models;
using LANRITRO.IOLink.Tool.Modules.IoddFinder.Helper;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using Iodd.V1_1;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections.ViewModels
{
    public class DevicesCollectionViewModel : RegionViewModelBase, ISidePanel
    {
        private readonly DialogService dialogService;
        private readonly IConfiguration configuration;
        private readonly IAppSettingsService settingsService;
        private readonly ILoggerFactory loggerFactory;
        private readonly ILogger logger;
        private readonly IEventAggregator eventAggregator;
        private readonly SearchIoddFiles searchIoddFiles;
        private readonly DevicesModel devicesModel;
        public MenuSetT MenuSet { get; set; }

        public string Heading { get; set; }
        /// <summary>
        /// Items are typed as ISidePanelListItemBase, so the code filters with a DeviceViewModel
        /// type test before casting.
        /// </summary>
        public ObservableCollection<ISidePanelListItemBase> DevicesCollection { get; } = new ObservableCollection<ISidePanelListItemBase>();
        public ICollectionView DevicesView { get; }
        public ICollectionView ListItems { get; }
        /// <summary>
        /// Selection lives in DevicesView, not in a field: reading gives null when nothing is
        /// selected or the current item is not a DeviceViewModel, and setting moves the view's
        /// cursor, which fires CurrentChanged and so ChangeDevice.
        /// </summary>
        public DeviceViewModel CurrentDevice
        {
            get => DevicesView.CurrentItem as DeviceViewModel;
            set
            {
                DevicesView.MoveCurrentTo(value);
                RaisePropertyChanged(nameof(CurrentDevice));
            }
        }

        /// <summary>
        /// These three are computed from settingsService and raise no notification themselves, so
        /// each connection change has to raise PropertyChanged for them, as OnLoaded and
        /// ConnectDisconnect do.
        /// </summary>
        public bool Connection => settingsService.Connection;
        public string ConnectIconName => settingsService.Connection ? "Unlink" : "Link";
        public string ConnectCommandName => settingsService.Connection ? Properties.Resources.IoLinkTool_Disconnect : Properties.Resources.IoLinkTool_Connect;

        public DelegateCommand LoadedCommand { get; }

        public DevicesCollectionViewModel(IRegionManager regionManager, IConfiguration configuration, IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator) : base(regionManager)
        {
            // Fetched from the application's service provider rather than injected, so
            // Application.Current must implement IApplication when this view model is built.
            this.dialogService = ((IApplication)System.Windows.Application.Current).ServiceProvider.GetService<DialogService>();
            this.configuration = configuration;
            this.settingsService = settingsService;
            this.loggerFactory = loggerFactory;
            this.logger = loggerFactory.CreateLogger(GetType().Name);
            this.eventAggregator = eventAggregator;
            this.searchIoddFiles = new SearchIoddFiles(configuration, settingsService, loggerFactory, this.dialogService);

            // Needs MainWindow to exist at construction; the handler disconnects hardware on
            // shutdown.
            System.Windows.Application.Current.MainWindow.Closing += CloseHardware;

            Heading = "Devices:";

            // Enabled only while the settings service reports connection handling as not blocked.
            Commands["ConnectionCmd"] = new DelegateCommand(ConnectDisconnect, IsConnectionHandlingAble);
            LoadedCommand = new DelegateCommand(() => { OnLoaded(); });

            // The default view is shared with the bound list control, so the UI and CurrentDevice
            // work on one current item.
            DevicesView = CollectionViewSource.GetDefaultView(this.DevicesCollection);
            DevicesView.CurrentChanged += (s, e) =>
            {
                ChangeDevice(CurrentDevice);
                RaisePropertyChanged(nameof(CurrentDevice));
            };

            this.devicesModel = new DevicesModel(loggerFactory);

            // DeviceConnectionErrorEvent is published from the polling worker thread, which is why
            // the removal, IODD and firmware handlers marshal onto the Dispatcher themselves.
            eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(RefreshCommandNames);
            eventAggregator.GetEvent<RefreshIoddDeviceImagesAndTableEvent>().Subscribe(RefreshIoddWithDispatcher);
            eventAggregator.GetEvent<DeviceConnectionErrorEvent>().Subscribe(DispatcherRemoveDeviceFromCollection);
            eventAggregator.GetEvent<CurrentDeviceStatusChanges>().Subscribe(DispatcherRefreshCurrentDevice);
        }

        /// <summary>
        /// Connect runs synchronously before the polling task starts, and the task waits 2.5 s
        /// before its first pass.
        /// </summary>
        private void OnLoaded()
        {
            ConnectHardware();
            ReadAllStatusOfDevicesAsync();
            RaisePropertyChanged(nameof(Connection));
            RaisePropertyChanged(nameof(DevicesCollection));
            RaisePropertyChanged(nameof(ConnectCommandName));
            RaisePropertyChanged(nameof(ConnectIconName));
        }

        private void ConnectDisconnect()
        {
            if (Connection)
            {
                DisconnectHardware();
            }
            else
            {
                ConnectHardware();
            }
            RaisePropertyChanged(nameof(Connection));
            RaisePropertyChanged(nameof(DevicesCollection));
            RaisePropertyChanged(nameof(ConnectCommandName));
            RaisePropertyChanged(nameof(ConnectIconName));
        }

        /// <summary>
        /// Connect runs synchronously; only the failure dialog is awaited, so callers continue
        /// before the user answers. A null result picks the driver message, an empty sequence the
        /// device message, and confirming calls ConnectDisconnect, which branches on Connection as
        /// it then stands.
        /// </summary>
        private async void ConnectHardware()
        {
            var devices = devicesModel.Connect();
            if ((devices != null) && (devices.Count() > 0))
            {
                logger.LogDebug("Connect Hardware");

                CreateDeviceViewModels(devices);
                // Going through the setter moves the view and triggers ChangeDevice; the cast
                // yields null when the first item is not a DeviceViewModel.
                CurrentDevice = DevicesCollection.FirstOrDefault() as DeviceViewModel;
            }
            else
            {
                var message = devices == null ? Properties.Resources.IoLinkTool_RequestConnectWithDriver : Properties.Resources.IoLinkTool_RequestToConnectWithDevice;

                if (await DialogHelper.MessageDialogConfirmCancelAsync(true, Properties.Resources.IoLinkTool_Connect, message))
                {
                    ConnectDisconnect();
                }
            }
        }

        private void DisconnectHardware()
        {
            logger.LogDebug("Disconnect Hardware");
            settingsService.DisconnectDevice();
            devicesModel.Disconnect();
            DevicesCollection.Clear();
        }

        private void ChangeDevice(DeviceViewModel currentDevice)
        {
            // Called with a null device too, so the settings service also learns when nothing is
            // selected.
            settingsService.SetDevice(currentDevice?.Device, "Devices");

            if (currentDevice != null)
            {
                logger.LogInformation("Change Device  " + currentDevice?.ProductName);
                logger.LogDebug($"Change Device  IsPresent: {currentDevice?.Device?.IsPresent}");

                currentDevice?.LogActiveEventsOfDevice("Event of current Device:  ");

                // At most one device keeps IsSelected: every flag is cleared, then the current one
                // is set.
                foreach (var item in DevicesCollection.Where(d => d is DeviceViewModel))
                {
                    (item as DeviceViewModel).IsSelected = false;
                }

                if (currentDevice != null)
                {
                    currentDevice.IsSelected = true;
                }
            }
        }

        private bool IsConnectionHandlingAble()
        {
            return settingsService.ConnectionHandlingIsNotBlockked;
        }

        /// <summary>
        /// Only the "Language" parameter switches the resource culture and rewrites status texts;
        /// any parameter refreshes the command label.
        /// </summary>
        private void RefreshCommandNames(string eventParameter)
        {
            if (eventParameter == "Language")
            {
                Tool.Modules.DeviceConnections.Properties.Resources.Culture = new System.Globalization.CultureInfo(settingsService.GetLanguage());
                logger.LogDebug($"Switch Language to {settingsService.GetLanguage()}: (CommandName-Connect:  {Tool.Modules.DeviceConnections.Properties.Resources.IoLinkTool_Connect})");
                ActualizeStatusTextsOfDevices();
            }

            RaisePropertyChanged(nameof(ConnectCommandName));
        }

        /// <summary>
        /// Touches only view models whose vendor and device IDs both match the tuple, e.g. (5, 7)
        /// refreshes devices with VendorID 5 and DeviceID 7; each refresh runs synchronously on the
        /// UI thread.
        /// </summary>
        private void RefreshIoddWithDispatcher((int vendorId, int deviceID) tu)
        {
            foreach (var dev in DevicesCollection.Where(d => (d is DeviceViewModel) && (d as DeviceViewModel).VendorID == tu.vendorId && (d as DeviceViewModel).DeviceID == tu.deviceID))
            {
                System.Windows.Application.Current?.Dispatcher?.Invoke(new System.Action(() =>
                {
                    (dev as DeviceViewModel).RefreshIdentificationsAndStatus("NewIodd");
                }));
            }
        }

        /// <summary>
        /// Only "Firmware" acts, and CurrentDevice is read inside the dispatched action, so it is
        /// the selection at that moment.
        /// </summary>
        private void DispatcherRefreshCurrentDevice(string eventParameter)
        {
            if (eventParameter == "Firmware")
            {
                System.Windows.Application.Current?.Dispatcher?.Invoke(new System.Action(() =>
                {
                    CurrentDevice.RefreshIdentificationsAndStatus(eventParameter);
                }));
            }
        }

        private void ActualizeStatusTextsOfDevices()
        {
            foreach (var dev in DevicesCollection.Where(d => d is DeviceViewModel))
            {
                (dev as DeviceViewModel).DeviceDescription?.SetLanguage(settingsService.GetLanguage());
                (dev as DeviceViewModel).SetStatusTexts();
            }
        }

        /// <summary>
        /// Invoke blocks the publishing thread until the UI thread, which owns the collection, has
        /// finished the removal.
        /// </summary>
        private void DispatcherRemoveDeviceFromCollection(DeviceViewModel canceledDevice)
        {
            System.Windows.Application.Current?.Dispatcher?.Invoke(new System.Action(() =>
            {
                RemoveDeviceFromCollection(canceledDevice);
            }));

        }

        /// <summary>
        /// While the model still reports devices only the failed one is removed; when none remain
        /// the connection is torn down and rebuilt, which can show the connect dialog.
        /// </summary>
        private void RemoveDeviceFromCollection(DeviceViewModel canceledDevice)
        {
            if (devicesModel.GetActualDeviceCount() > 0)
            {
                DevicesCollection.Remove(canceledDevice);
            }
            else
            {
                DisconnectHardware();
                ConnectHardware();
            }
        }

        private void CloseHardware(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Connection)
            {
                logger.LogDebug("Close Hardware");
                DisconnectHardware();
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Replaces the whole list; every view model shares the same configuration, settings,
        /// logger factory and IODD search helper.
        /// </summary>
        private void CreateDeviceViewModels(IEnumerable<IDevice> hwDevices)
        {
            DevicesCollection.Clear();
            AddNewDevicesViewModels(hwDevices);
        }

        private void AddNewDevicesViewModels(IEnumerable<IDevice> newDevices)
        {
            foreach (var dev in newDevices)
            {
                DevicesCollection.Add(new DeviceViewModel(configuration, settingsService, loggerFactory, searchIoddFiles, dev));
            }
        }

        /// <summary>
        /// Moves the polling loop to a thread-pool task; the loop never returns, so the await never
        /// completes.
        /// </summary>
        private async void ReadAllStatusOfDevicesAsync()
        {
            var task = new System.Threading.Tasks.Task(() => { InnerReadAllStatusOfDevices(); });
            task.Start();
            await task;
        }

        /// <summary>
        /// Loops without exit, polling about every 990 ms while connected and not blocked,
        /// otherwise only sleeping; currentDevice keeps the last device touched so the catch can
        /// attribute a failure.
        /// </summary>
        private void InnerReadAllStatusOfDevices()
        {
            System.Threading.Thread.Sleep(2500);
            int sleepingTime = 990;
            DeviceViewModel currentDevice = null;

            while (true)
            {
                if (settingsService.Connection && settingsService.ConnectionHandlingIsNotBlockked)
                {
                    try
                    {
                        sleepingTime = 990;

                        // Copies the UI-bound collection on the UI thread, so this worker thread
                        // enumerates a snapshot. Only devices whose status is visible and that are
                        // themselves visible are polled.
                        var visibleDevices = System.Windows.Application.Current?.Dispatcher?.Invoke(() => DevicesCollection.Where(d => (d is DeviceViewModel) && (d as DeviceViewModel).DeviceStatusIsVisible && (d as DeviceViewModel).IsVisible).ToList()) ?? new List<ISidePanelListItemBase>();
                        foreach (var device in visibleDevices)
                        {
                            var dev = device as DeviceViewModel;
                            currentDevice = dev;

                            // Checked per device so a disconnect during a pass stops it early.
                            if (!settingsService.Connection)
                            {
                                break;
                            }

                            try
                            {
                                // Each hardware read holds the settings service's read lock,
                                // released in finally even when the read throws; the exception
                                // then reaches the outer catch and ends this pass.
                                settingsService.ActualizeLock.EnterReadLock();
                                var devStatus = dev.GetDeviceStatusFromHardware();

                                if (devStatus != dev.DeviceStatus)
                                {
                                    dev.DeviceStatus = devStatus;
                                    dev.ActualizeDeviceEvents();
                                }
                            }
                            finally
                            {
                                settingsService.ActualizeLock.ExitReadLock();
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // Failures before any device was touched, or for a device still present,
                        // are only logged. For a device that is gone, status 300 is set, the error
                        // event starts its removal, and the loop waits 2 s plus 1.5 s before the
                        // next pass.
                        if (currentDevice == null || currentDevice.IsPresent)
                        {
                            logger.LogError($"InnerReadAllStatusOfDevices:  " + exc.Message);
                        }
                        else
                        {
                            currentDevice.DeviceStatus = 300U;
                            eventAggregator.GetEvent<DeviceConnectionErrorEvent>().Publish(currentDevice);
                            logger.LogError($"Device can no longer be reached. It is no longer displayed");
                            System.Threading.Thread.Sleep(2000);
                            sleepingTime = 1500;
                        }
                    }
                }

                // sleepingTime is reset to 990 at the start of each connected pass, so the 1500 ms
                // delay applies only once after a lost device.
                System.Threading.Thread.Sleep(sleepingTime);
            }
        }
    }
}
