// Stand-in for Prism.Wpf's regions: a control named as region in XAML (RegionManager.RegionName)
// shows the views added to it (an ItemsControl all of them, in ViewSortHint order; a ContentControl
// the active one), and navigation by view name finds or creates the view and tells the views and
// their view models (INavigationAware, IConfirmNavigationRequest).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Mvvm;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Shows the view registered for navigation under source in the region; an unknown region
        /// is ignored.
        /// </summary>
        void RequestNavigate(string regionName, string source);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegion
    {
        string Name { get; }

        IEnumerable<object> Views { get; }

        /// <summary>Adds the view under a name that must be unique in the region.</summary>
        void Add(object view, string viewName);
    }

    public interface INavigationAware
    {
        /// <summary>True when this view can be shown for the navigation instead of a new one.</summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        /// <summary>Asked before the view is left; the navigation goes on when the callback gets true.</summary>
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public class NavigationContext
    {
        public NavigationContext(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }

    /// <summary>
    /// Orders the views of an items region by this text, compared ordinally; views without it come last.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; }
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        /// <summary>The application's region manager, which the regions named in XAML join.</summary>
        private static RegionManager current;

        private readonly IContainerProvider container;
        private readonly RegionCollection regions = new();

        public RegionManager(IContainerProvider container)
        {
            this.container = container;
            current = this;
        }

        public IRegionCollection Regions => regions;

        public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

        public void RequestNavigate(string regionName, string source)
        {
            if (regions.ContainsRegionWithName(regionName))
                ((Region)regions[regionName]).RequestNavigate(source);
        }

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            // A region named again, e.g. by a view created anew, replaces the one before.
            if (e.NewValue is string name && current != null)
                current.regions.Set(new Region(name, host, current.container));
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> byName = new();

            public IRegion this[string regionName] => byName[regionName];

            public bool ContainsRegionWithName(string regionName) => byName.ContainsKey(regionName);

            public void Set(IRegion region) => byName[region.Name] = region;

            public IEnumerator<IRegion> GetEnumerator() => byName.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public class Region : IRegion
    {
        private readonly ObservableCollection<object> views = new();
        private readonly Dictionary<object, string> viewNames = new();
        private readonly DependencyObject host;
        private readonly IContainerProvider container;
        private object activeView;

        public Region(string name, DependencyObject host, IContainerProvider container)
        {
            Name = name;
            this.host = host;
            this.container = container;
            if (host is ItemsControl itemsControl)
                itemsControl.ItemsSource = views;
        }

        public string Name { get; }

        public IEnumerable<object> Views => views;

        public void Add(object view, string viewName)
        {
            if (viewName != null && viewNames.ContainsValue(viewName))
                throw new InvalidOperationException($"Region {Name} already has a view named {viewName}.");

            ViewModelLocator.AutoWireIfUnset(view);
            var hint = SortHint(view);
            var index = hint == null ? views.Count : views.TakeWhile(v => SortHint(v) is string h && string.CompareOrdinal(h, hint) <= 0).Count();
            views.Insert(index, view);
            viewNames[view] = viewName;
        }

        internal void RequestNavigate(string source)
        {
            var context = new NavigationContext(new Uri(source, UriKind.RelativeOrAbsolute));
            var leaving = activeView;
            Confirm(Participants<IConfirmNavigationRequest>(leaving).ToList(), 0, context, confirmed =>
            {
                if (confirmed)
                    Navigate(source, context, leaving);
            });
        }

        private static void Confirm(List<IConfirmNavigationRequest> askers, int next, NavigationContext context, Action<bool> then)
        {
            if (next == askers.Count)
                then(true);
            else
                askers[next].ConfirmNavigationRequest(context, ok =>
                {
                    if (ok)
                        Confirm(askers, next + 1, context, then);
                    else
                        then(false);
                });
        }

        private void Navigate(string source, NavigationContext context, object leaving)
        {
            var view = views.FirstOrDefault(v => (viewNames[v] == source || v.GetType().Name == source)
                                                 && Participants<INavigationAware>(v).All(p => p.IsNavigationTarget(context)));
            if (view == null)
            {
                view = container.Resolve(typeof(object), source);
                Add(view, viewNames.ContainsValue(source) ? null : source);
            }

            foreach (var participant in Participants<INavigationAware>(leaving))
                participant.OnNavigatedFrom(context);

            activeView = view;
            if (host is ContentControl contentControl)
                contentControl.Content = view;

            foreach (var participant in Participants<INavigationAware>(view))
                participant.OnNavigatedTo(context);
        }

        /// <summary>The view and its view model, as far as they take part.</summary>
        private static IEnumerable<T> Participants<T>(object view) where T : class
        {
            if (view is T viewPart)
                yield return viewPart;
            if ((view as FrameworkElement)?.DataContext is T viewModelPart && !ReferenceEquals(viewModelPart, view))
                yield return viewModelPart;
        }

        private static string SortHint(object view) => view.GetType().GetCustomAttribute<ViewSortHintAttribute>()?.Hint;
    }
}
