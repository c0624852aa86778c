using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LANRITRO.Devices;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Interfaces;
using MahApps.Metro.Controls;

namespace LANRITRO.UI.Menu;

public partial class MenuManager
{
    /// <summary>
    /// A tab in the menus hears the manager's events, and the UI manager hears the tab's requests
    /// and commands; a tab that leaves stops both.
    /// </summary>
    private void Join(MenuTabBase tab, bool add)
    {
        if (add)
        {
            tab.SetEventPublisher((IConnectionDeviceStatusChangedEventPublisher)this);
            tab.SetEventPublisher((IDeviceIdentifiedEventPublisher)this);
            tab.SetEventPublisher((IFocusChangedEventPublisher)this);
            tab.SetEventPublisher((IIsActiveChangedEventPublisher)this);
            tab.SetEventPublisher((IIsConnectedChangedEventPublisher)this);
            tab.SetEventPublisher((IUpdateEventEventPublisher)this);
            UiManager.AddEventPublishers(tab);
        }
        else
        {
            tab.RemoveEventPublisher((IConnectionDeviceStatusChangedEventPublisher)this);
            tab.RemoveEventPublisher((IDeviceIdentifiedEventPublisher)this);
            tab.RemoveEventPublisher((IFocusChangedEventPublisher)this);
            tab.RemoveEventPublisher((IIsActiveChangedEventPublisher)this);
            tab.RemoveEventPublisher((IIsConnectedChangedEventPublisher)this);
            tab.RemoveEventPublisher((IUpdateEventEventPublisher)this);
            UiManager.RemoveEventPublishers(tab);
        }
    }

    /// <summary>
    /// Hands an element to the window (InvokeAction), as the window shows them: the flyouts and
    /// tabs the menus give the window.
    /// </summary>
    public class Head<T>
    {
        public Head(T element)
        {
            Element = element;
        }

        public T Element { get; }

        public void InvokeAction(Action<T> action) => action(Element);
    }

    public ObservableCollection<Head<Flyout>> MetroWindow_FlyoutHead { get; } = new ObservableCollection<Head<Flyout>>();

    public ObservableCollection<Head<TabItem>> MetroWindow_TabControlHead { get; } = new ObservableCollection<Head<TabItem>>();
}
