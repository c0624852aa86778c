/*
 * Presents one node of a custom PLVC user-interface layout tree for editing in WPF, and converts
 * such trees to and from flat Data records. Each ElementViewModel wraps an Element, builds child
 * view models for its Elements recursively, and raises property-changed notifications when
 * position, name, type or identifier are edited. Three linked selections (group, pin, property)
 * read the shared static deviceParameters map, and choosing a property writes its ParamName into
 * Identifier. ToDataForPlvc walks the view-model tree and emits entries that point to their parent
 * Id through Reference. FromDataForPlvc rebuilds an Element tree by attaching user interfaces
 * first, then groups, then elements and commands.
 */
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.ConfigurationData.Extensions;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.PlugIn.UiCustomDesigner.Commands;
using LANRITRO.PlugIn.UiCustomDesigner.Extensions;
using LANRITRO.PlugIn.UiCustomDesigner.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RelayCommand = LANRITRO.UI.MVVM.Commands.Generic.CommandBase;

namespace LANRITRO.PlugIn.UiCustomDesigner.ViewModels
{
    /// <summary>
    /// Sorting relies on CompareTo, which orders nodes row by row: PositionY first, then PositionX.
    /// </summary>
    [DebuggerDisplay("{PositionX}/{PositionY} Type({Type}) Id({Id}) DisplayName({DisplayName}) Identifier({Identifier})")]
    public class ElementViewModel : BaseViewModel, IComparable
    {
        /// <summary>
        /// Shared by all instances; it maps a group name to pin keys, and each pin key to the
        /// device parameters on that pin. The constructor only creates it empty when it is null;
        /// the linked selection boxes read from it.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, List<DeviceParameter>>> deviceParameters;

        public Element Element { get; set; }

        public ElementViewModel(Element element, ICommand deleteCommand = null)
        {
            // Runs before the null check, so every node starts with all four type names; Add
            // replaces this list for the children it creates.
            types = new ObservableCollection<string>(Key.Type.Get());
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // The view model keeps a new Element built from the argument, not the passed instance
            // itself.
            Element = new Element(element);
            DeleteCommand = deleteCommand;

            // Handed to every child as its DeleteCommand. The child passes an Id string, and
            // Delete then searches this node's whole subtree. It can only run while this node's
            // Element has children.
            childrenDeleteCommand = new RelayCommand(i => Delete((i as string)), _ => HasElements);

            // ElementViewModels stays null when Elements is null, and Add needs it to be non-null.
            if (Element.Elements != null)
            {
                ElementViewModels = new ObservableCollection<ElementViewModel>();
                for (int i = 0; i < Element.Elements.Count; i++)
                    ElementViewModels.Add(new ElementViewModel(Element.Elements[i], childrenDeleteCommand));
            }

            // führe dieses Event genau einmal aus, wenn Objekt initialisiert
            if (deviceParameters == null)
            {
                deviceParameters = new Dictionary<string, Dictionary<string, List<DeviceParameter>>>();
            }

            if (Element.Identifier.IsNotNullOrEmpty())
            {
                // The pattern variable here is a local read from Config and shadows the static
                // field inside this block. The parameter whose ParamName matches the identifier
                // restores the three selection boxes. Order matters: setting SelectedGroup and
                // SelectedPin clears SelectedProperty through UpdateSelectBoxes, so
                // SelectedProperty must be assigned last.
                if (Config.Get(Config.Key.PlvcDeviceParameters) is DeviceParameters deviceParameters &&
                    deviceParameters.Get().Find(i => i.ParamName == element.Identifier) is DeviceParameter deviceParameter)
                {
                    SelectedGroup = deviceParameter.ParamGroup;
                    // The pin key is the parameter's Channel as text, to match the string keys of
                    // the pin map.
                    SelectedPin = deviceParameter.Channel.ToString();
                    SelectedProperty = deviceParameter;
                }
            }

            // Group choices are the keys of the shared static map at construction time; later
            // changes to the map appear only if GroupBoxItems is reassigned.
            GroupBoxItems = deviceParameters.Select(i => i.Key).ToList();
        }

        #region Properties

        /// <summary>
        /// This setter and the ones below write through to Element and raise PropertyChanged only
        /// when the value actually changes.
        /// </summary>
        public int PositionX
        {
            get
            { return Element.PositionX; }

            set
            {
                if (Element.PositionX != value)
                {
                    Element.PositionX = value;
                    OnPropertyChanged("PositionX");
                }
            }
        }

        public int PositionY
        {
            get { return Element.PositionY; }
            set
            {

                if (Element.PositionY != value)
                {
                    Element.PositionY = value;
                    OnPropertyChanged("PositionY");
                }
            }
        }

        public string DisplayName
        {
            get { return Element.DisplayName; }
            set
            {
                if (Element.DisplayName != value)
                {
                    Element.DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public string Id
        { get { return Element.Id; } }

        public string Identifier
        {
            get { return Element.Identifier; }
            set
            {
                if (Element.Identifier != value)
                {
                    Element.Identifier = value;
                    OnPropertyChanged("Identifier");
                }
            }
        }

        public string Type
        {
            get { return Element.Type; }
            set
            {
                if (Element.Type != value)
                {
                    Element.Type = value;
                    OnPropertyChanged("Type");
                    // Background is derived from Type, so its bindings must be refreshed as well.
                    OnPropertyChanged("Background");
                }
            }
        }

        public bool IsEditable
        {
            get { return Element.IsEditable; }
            set
            {
                if (Element.IsEditable != value)
                {
                    Element.IsEditable = value;
                    OnPropertyChanged("IsEditable");
                }
            }
        }

        public List<string> GroupBoxItems
        {
            get { return groupBoxItems; }
            set
            {
                if (groupBoxItems != value)
                {
                    groupBoxItems = value;
                    OnPropertyChanged("GroupBoxItems");
                }
            }
        }
        List<string> groupBoxItems;

        public string SelectedGroup
        {
            get { return selectedGroup; }
            set
            {
                if (selectedGroup != value)
                {
                    selectedGroup = value;
                    OnPropertyChanged("SelectedGroup");
                    // Rebuilds the dependent pin and property lists and resets the selections
                    // below this one.
                    UpdateSelectBoxes();
                }
            }
        }
        string selectedGroup = null;

        public List<string> PinBoxItems
        {
            get { return pinBoxItems; }
            set
            {
                if (pinBoxItems != value)
                {
                    pinBoxItems = value;
                    OnPropertyChanged("PinBoxItems");
                }
            }
        }
        List<string> pinBoxItems;

        public string SelectedPin
        {
            get { return selectedPin; }
            set
            {
                if (selectedPin != value)
                {
                    selectedPin = value;
                    OnPropertyChanged("SelectedPin");
                    UpdateSelectBoxes();
                }
            }
        }
        string selectedPin = null;

        public List<DeviceParameter> PropertyBoxItems
        {
            get { return propertyBoxItems; }
            set
            {
                if (propertyBoxItems != value)
                {
                    propertyBoxItems = value;
                    OnPropertyChanged("PropertyBoxItems");
                }
            }
        }
        List<DeviceParameter> propertyBoxItems;

        public DeviceParameter SelectedProperty
        {
            get { return selectedProperty; }
            set
            {
                if (selectedProperty != value)
                {
                    selectedProperty = value;
                    OnPropertyChanged("SelectedProperty");
                    // Choosing a property sets Identifier to its ParamName. Clearing the property,
                    // as UpdateSelectBoxes does after a group or pin change, sets Identifier to
                    // null.
                    Identifier = selectedProperty?.ParamName;
                }
            }
        }
        DeviceParameter selectedProperty = null;

        public ObservableCollection<ElementViewModel> ElementViewModels
        {
            get { return elementViewModels; }
            set
            {
                if (elementViewModels != value)
                {
                    elementViewModels = value;
                    OnPropertyChanged("ElementViewModels");
                }
            }
        }
        ObservableCollection<ElementViewModel> elementViewModels = null;

        public ObservableCollection<string> Types
        {
            get { return types; }
            set
            {
                if (types != value)
                {
                    types = value;
                    OnPropertyChanged("Types");
                }
            }
        }
        ObservableCollection<string> types = null;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        bool isSelected = false;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }
        bool isExpanded = false;

        public SolidColorBrush Background
        {
            get
            {
                // One colour per node kind; any type outside the four Key.Type names shows
                // LightSalmon.
                if (Element.Type == Key.Type.UserInterface) return Brushes.LightGreen;
                if (Element.Type == Key.Type.Group) return Brushes.LightBlue;
                if (Element.Type == Key.Type.Element) return Brushes.LightGray;
                if (Element.Type == Key.Type.Command) return Brushes.Yellow;
                return Brushes.LightSalmon;
            }
        }

        /// <summary>
        /// False when Element or its Elements list is null, and also when the list is empty.
        /// </summary>
        public bool HasElements => Element?.Elements?.Count > 0;

        /// <summary>
        /// Each get creates a new command. The minus variants are disabled at 0, so these commands
        /// never move a node to a negative coordinate. Every move also selects the node.
        /// </summary>
        public ICommand CommandPositionXPlus => new RelayCommand(_ => { PositionX++; IsSelected = true; }, _ => true);
        public ICommand CommandPositionXMinus => new RelayCommand(_ => { PositionX--; IsSelected = true; }, _ => PositionX > 0);
        public ICommand CommandPositionYPlus => new RelayCommand(_ => { PositionY++; IsSelected = true; }, _ => true);
        public ICommand CommandPositionYMinus => new RelayCommand(_ => { PositionY--; IsSelected = true; }, _ => PositionY > 0);
        /// <summary>
        /// Only nodes that are neither Element nor Command can add children. A non-group parent
        /// such as a UserInterface gets a new Group, while a Group gets a new Element. Either child
        /// may later be retyped to Group, Element or Command.
        /// </summary>
        public ICommand CommandAddElement
            => new RelayCommand(_ =>
            {
                if (Type != Key.Type.Group)
                    Add(Key.Type.Group, types: new List<string> { Key.Type.Group, Key.Type.Element, Key.Type.Command });
                else
                    Add(Key.Type.Element, types: new List<string> { Key.Type.Group, Key.Type.Element, Key.Type.Command });
                IsSelected = true;
            }, _ => Element.Type != Key.Type.Element && Element.Type != Key.Type.Command);

        public ICommand DeleteCommand { get; set; }

        #endregion // Properties

        private readonly ICommand childrenDeleteCommand;

        public void Add(string type, IList<string> types = null)
        {
            // The new child goes to column 0 at the lowest free row. Example: children at
            // PositionX 0 occupy rows 0, 1 and 3, so Except leaves 2 as the first value and the
            // child gets PositionY 2.
            IEnumerable<int> ids = ElementViewModels.Where(i => i.PositionX == 0).Select(i => i.PositionY);
            int freeId = Enumerable.Range(0, int.MaxValue).Except(ids).FirstOrDefault();

            Element element = new Element { Type = type, PositionY = freeId };
            // The model list gets the new Element and ElementViewModels gets a view model for it,
            // which keeps both trees in step. Element.Elements must be non-null here.
            Element.Elements.Add(element);

            var newElement = new ElementViewModel(element, childrenDeleteCommand);
            if (types != null)
                newElement.Types = new ObservableCollection<string>(types);

            ElementViewModels.Add(newElement);
            OnPropertyChanged("ElementViewModels");

            // Marks this node expanded after a child is added.
            IsExpanded = true;
        }

        /// <summary>
        /// Depth-first search by Id that removes the first matching view model at any depth and
        /// then stops. It returns false when nothing matches or when this node has no children.
        /// Only the view-model collections change; ToDataForPlvc reads those collections, so the
        /// removal shows up in exported data.
        /// </summary>
        private bool Delete(string id)
        {
            bool isDeleted = false;
            if (ElementViewModels != null)
            {
                for (int i = 0; i < ElementViewModels.Count; i++)
                {
                    if (ElementViewModels[i].Id == id)
                    {
                        ElementViewModels.RemoveAt(i);
                        isDeleted = true;
                        break;
                    }
                    else
                    {
                        isDeleted = ElementViewModels[i].Delete(id);
                        if (isDeleted) break;
                    }
                }
            }
            return isDeleted;
        }

        /// <summary>
        /// Keeps the group, pin and property boxes consistent and does nothing while no known group
        /// is selected. With a known pin, it loads that pin's parameters and clears the property.
        /// Otherwise it rebuilds the pin list from the group and resets both pin and property.
        /// </summary>
        private void UpdateSelectBoxes()
        {
            // wurde in "GroupBox" eine Auswahl getroffen UND
            // ist diese ausgewählte Gruppe vorhanden
            if (selectedGroup != null && deviceParameters.ContainsKey(selectedGroup))
            {
                // speichere Gruppe auf variable "schnellzugriff"
                var ff = deviceParameters[selectedGroup];

                // wurde in "PinBox" eine Auswahl getroffen UND
                // ist dieser Pin vorhanden
                if (selectedPin != null && ff.ContainsKey(selectedPin))
                {
                    // Geräteparameter, welche der Pin für die ausgewählte Gruppe zur Verfügung stellt
                    PropertyBoxItems = deviceParameters[selectedGroup]?[selectedPin];

                    // nach der Pinauswahl wollen wir uns nicht gleich die Schnittstelle bereits geschnappt haben
                    SelectedProperty = null;
                }
                else
                {
                    // Setting SelectedPin to null re-enters this method. With a null pin the call
                    // lands in this branch again, and because the pin is already null the nested
                    // setter makes no change and the recursion stops.
                    PinBoxItems = deviceParameters[selectedGroup].Select(i => i.Key).ToList();
                    PropertyBoxItems = null;
                    SelectedPin = null;
                    SelectedProperty = null;
                }
            }
        }

        /// <summary>
        /// Sorts the children with CompareTo, then each child's own children, and so on down the
        /// tree.
        /// </summary>
        internal void Sort()
        {
            Sort(ElementViewModels);
        }

        private void Sort(ObservableCollection<ElementViewModel> elementViewModels)
        {
            elementViewModels.Sort();
            foreach (ElementViewModel item in elementViewModels)
                item.Sort();
        }

        public int CompareTo(object o)
        {
            ElementViewModel e = o as ElementViewModel;
            // Int32.CompareTo yields -1, 0 or 1, so the Y result weighted by 1000 dominates and X
            // only breaks ties. Example: Y 2 / X 5 against Y 3 / X 0 gives -1000 + 1 = -999, so it
            // sorts first.
            return PositionY.CompareTo(e.PositionY) * 1000 + PositionX.CompareTo(e.PositionX);
        }

        /// <summary>
        /// Flattens a subtree into Data entries keyed by property key and the node's Id. The
        /// reference argument is the parent's Id; the recursion passes viewModel.Id to each child,
        /// so every child record points at its parent. A null view model returns null.
        /// </summary>
        public static Data ToDataForPlvc(ElementViewModel viewModel, string reference)
        {
            Data data = null;

            if (viewModel != null)
            {
                data = new Data();
                string type = "";

                // A node of any other type emits no entries of its own, but its children are still
                // exported below.
                if (viewModel.Type == Key.Type.UserInterface ||
                    viewModel.Type == Key.Type.Group ||
                    viewModel.Type == Key.Type.Element ||
                    viewModel.Type == Key.Type.Command)
                {
                    // No Reference entry is written when reference is null or empty.
                    if (!String.IsNullOrEmpty(reference)) data.Set(LANRITRO.Base.Key.Reference, viewModel.Id, reference);
                    data.Set(LANRITRO.Base.Key.DisplayName, viewModel.Id, viewModel.DisplayName ?? "");
                    data.Set(LANRITRO.Base.Key.PositionX, viewModel.Id, viewModel.PositionX.ToString() ?? "");
                    data.Set(LANRITRO.Base.Key.PositionY, viewModel.Id, viewModel.PositionY.ToString() ?? "");
                    // The node's Identifier is stored under the Id key, while viewModel.Id serves
                    // as the record's own id.
                    data.Set(LANRITRO.Base.Key.Id, viewModel.Id, viewModel.Identifier ?? "");
                    // Written only when true; FromDataForPlvc reads a missing entry as false.
                    if (viewModel.IsEditable) data.Set(LANRITRO.Base.Key.IsEditable, viewModel.Id, viewModel.IsEditable.ToString() ?? "");
                    // Maps the designer type names to the PLVC type names that FromDataForPlvc
                    // searches for.
                    switch (viewModel.Type)
                    {
                        case var _ when viewModel.Type == Key.Type.UserInterface:
                            type = "UserInterfacePlvcCustom";
                            break;
                        case var _ when viewModel.Type == Key.Type.Group:
                            type = "UserInterfacePlvcCustomGroup";
                            break;
                        case var _ when viewModel.Type == Key.Type.Element:
                            type = "UserInterfacePlvcCustomElement";
                            break;
                        case var _ when viewModel.Type == Key.Type.Command:
                            type = "UserInterfacePlvcCustomCommand";
                            break;
                        default:
                            type = viewModel.Type ?? "";
                            break;
                    }
                    data.Set(LANRITRO.Base.Key.Type, viewModel.Id, type);
                }

                if (viewModel.ElementViewModels != null)
                {
                    for (int i = 0; i < viewModel.ElementViewModels.Count; i++)
                    {
                        Data elementData = ToDataForPlvc(viewModel.ElementViewModels[i], viewModel.Id);
                        if (elementData != null)
                        {
                            // Child entries are copied into this node's Data, which yields one
                            // flat list for the whole subtree.
                            for (int indexData = 0; indexData < elementData.Count; indexData++)
                                data.Add(elementData[indexData].Type, elementData[indexData].Id, elementData[indexData].Value);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Rebuilds a tree under a new root Element from flat Data, and returns null for null data.
        /// </summary>
        public static Element FromDataForPlvc(Data data)
        {
            Element element = null;

            if (data != null)
            {
                element = new Element();

                // Collects the ids of all nodes that carry one of the four PLVC type names. An id
                // listed twice makes the Single calls below throw, because it then matches more
                // than one Element.
                var ids = data.Where(p => p.Type == LANRITRO.Base.Key.Type && (p.Value == LANRITRO.UI.Plvc.Key.UserInterfacePlvcCustom || p.Value == "UserInterfacePlvcCustomGroup" || p.Value == "UserInterfacePlvcCustomElement" || p.Value == "UserInterfacePlvcCustomCommand")).Select(p => p.Id).ToList();

                List<Element> elements = new List<Element>();
                for (int i = 0; i < ids.Count; i++)
                {
                    string id = ids[i];
                    // Positions default to 0 and IsEditable to false when TryParseInt or
                    // TryParseBool yield null.
                    Element child = new Element
                    {
                        Id = id,
                        DisplayName = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.DisplayName).TryGetValue(),
                        PositionX = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.PositionX).TryGetValue().TryParseInt() ?? 0,
                        PositionY = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.PositionY).TryGetValue().TryParseInt() ?? 0,
                        Identifier = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.Id).TryGetValue(),
                        Type = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.Type).TryGetValue(),
                        IsEditable = data.TryGet(p => p.Id == id && p.Type == LANRITRO.Base.Key.IsEditable).TryGetValue().TryParseBool() ?? false
                    };
                    elements.Add(child);
                }

                List<string> userInterfaceIds = data.Where(p => p.Type == LANRITRO.Base.Key.Type && p.Value == LANRITRO.UI.Plvc.Key.UserInterfacePlvcCustom).Select(p => p.Id).ToList();
                for (int i = 0; i < userInterfaceIds.Count; i++)
                {
                    // User interfaces are attached directly under the new root, with the root's Id
                    // as reference, whatever Reference entry they carry. Type is reset to the
                    // designer name.
                    var parent = elements.Single(p => p.Id == userInterfaceIds[i]);
                    string reference = element.Id;
                    parent.Type = Key.Type.UserInterface;
                    element.Add(parent, reference);
                }

                List<string> groupIds = data.Where(p => p.Type == LANRITRO.Base.Key.Type && p.Value == "UserInterfacePlvcCustomGroup").Select(p => p.Id).ToList();
                int count;
                // Groups may reference other groups, so passes repeat until one attaches nothing.
                // Example: B refers to A and is listed first. Pass one gets failure from Add for B
                // and attaches A; pass two attaches B; pass three changes nothing and ends the
                // loop. Groups whose parent never gets attached are left out.
                do
                {
                    count = groupIds.Count;
                    for (int i = 0; i < groupIds.Count; i++)
                    {
                        var _element = elements.Single(p => p.Id == groupIds[i]);
                        string reference = data.TryGet(p => p.Id == _element.Id && p.Type == LANRITRO.Base.Key.Reference).TryGetValue();
                        _element.Type = Key.Type.Group;
                        // Removing at i shifts the next group into slot i, which this pass then
                        // skips; a following pass picks it up.
                        if (element.Add(_element, reference)) groupIds.RemoveAt(i);
                    }
                } while (count != groupIds.Count);

                List<string> elementIds = data.Where(p => p.Type == LANRITRO.Base.Key.Type && p.Value == "UserInterfacePlvcCustomElement").Select(p => p.Id).ToList();
                // Elements and then commands are attached in a single pass each, after all groups
                // are in place. Unlike groups, they are not retried.
                for (int i = 0; i < elementIds.Count; i++)
                {
                    var _element = elements.Single(p => p.Id == elementIds[i]);
                    string reference = data.TryGet(p => p.Id == _element.Id && p.Type == LANRITRO.Base.Key.Reference).TryGetValue();
                    _element.Type = Key.Type.Element;
                    element.Add(_element, reference);
                }
                elementIds = data.Where(p => p.Type == LANRITRO.Base.Key.Type && p.Value == "UserInterfacePlvcCustomCommand").Select(p => p.Id).ToList();
                for (int i = 0; i < elementIds.Count; i++)
                {
                    var _element = elements.Single(p => p.Id == elementIds[i]);
                    string reference = data.TryGet(p => p.Id == _element.Id && p.Type == LANRITRO.Base.Key.Reference).TryGetValue();
                    _element.Type = Key.Type.Command;
                    element.Add(_element, reference);
                }
            }

            return element;
        }

        /// <summary>
        /// Designer type names; ToDataForPlvc and FromDataForPlvc translate between these and the
        /// PLVC type names.
        /// </summary>
        public static class Key
        {
            public static class Type
            {
                /// <summary>
                /// Returns a new array in this order on each call; the constructor uses it to fill
                /// Types.
                /// </summary>
                public static string[] Get()
                {
                    return new string[]
                    {
                        UserInterface,
                        Group,
                        Element,
                        Command
                    };
                }

                public static string UserInterface = "UserInterface";
                public static string Group = "Group";
                public static string Element = "Element";
                public static string Command = "Command";
            }
        }
    }
}
