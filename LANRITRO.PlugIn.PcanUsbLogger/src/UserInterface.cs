/*
 * Displays CAN traffic as a WPF control: one general data list plus one list per channel in two
 * families, 00 to 16 as plain elements and AJ71 00 to 16 as AJ71 elements, each paired with a
 * visibility flag. Every list and flag is stored through WPF dependency properties via
 * GetValue/SetValue, so XAML bindings see changes and the control's own DataContext points at
 * itself. Incoming work is meant to pass through two queue-and-semaphore pairs, one for data and
 * one for status, and separate lock objects let each list be guarded on its own. Changing
 * AddNewData clears the general list under its lock, and the IoManager property falls back to a
 * shared singleton when none was assigned.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using LANRITRO.Base;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols.AJ71;
using LANRITRO.UI;

#endregion // Using Directives

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
    {
        /// <summary>
        /// Implements the event that IDataInEventPublisher requires, so other components can
        /// subscribe to this control through that interface using the standard EventHandler
        /// sender/EventArgs signature.
        /// </summary>
        public event EventHandler DataInEvent;

        public IoManager IoManager
        {
            get
            {
                // The null-coalescing fallback means an instance set explicitly, for example in a
                // test, wins; while nothing has been set, or after null has been assigned, every
                // read returns Singleton<IoManager>.Instance instead.
                return ioManager ?? Singleton<IoManager>.Instance;
            }
            set
            {
                // Assigning null does not clear the manager to nothing; it only removes the
                // override, and the getter goes back to the singleton.
                ioManager = value;
            }
        }

        /// <summary>
        /// Can index to select data to be logged
        /// </summary>
        private List<uint> indicesSelected;

        // data
        public BindingList<ListElement> Data
        {
            get
            {
                // The stored value is cast back to the typed list; the cast works only because the
                // property holds a BindingList<ListElement>, and BindingList raises list-change
                // notifications that bound grids use to refresh.
                return (BindingList<ListElement>)GetValue(DataProperty);
            }
            set
            {
                // Writing through SetValue rather than a plain field lets WPF notify bindings and
                // run any change callback registered for the property.
                SetValue(DataProperty, value);
            }
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Decides whether a received element belongs to one channel. It accepts an element whose
        /// index equals the data-out index only when the last entry of its value equals indexPlvc +
        /// DataOutPlvcBaseIdentifier, and it accepts any element whose index equals the data-in
        /// index no matter what its value holds. Example with the defaults: canIndexDataOut 7, base
        /// identifier 0x30, indexPlvc 2 gives an element with index 7 and last value 0x32 a match,
        /// while index 7 with last value 0x33 does not.
        /// </summary>
        private bool DataMatchesPlvc(ListElement element, uint canIndexDataOut, byte indexPlvc, uint canIndexDataIn)
        {
            // Starts false so that a null element, or one matching neither index, is rejected.
            bool result = false;

            if (element != null)
            {
                if (element.ElementIndex == canIndexDataOut)
                {
                    // The null-conditional Count check makes a null or empty value list compare as
                    // false, so Last() is never reached on an empty sequence and cannot throw.
                    if (element.ElementValue?.Count > 0 && element.ElementValue.Last() == indexPlvc + DataOutPlvcBaseIdentifier)
                    {
                        result = true;
                    }
                }

                // This check is independent of the data-out branch: if both indices are equal, the
                // data-in rule alone is enough to return true even when the value suffix does not
                // match.
                if (element.ElementIndex == canIndexDataIn)
                {
                    result = true;
                }
            }

            return result;
        }

        private readonly Dictionary<int, byte> dictByteFilter = new Dictionary<int, byte>();
        /// <summary>
        /// Starts at DateTime.MinValue, so until it is assigned it reads as a moment infinitely far
        /// in the past.
        /// </summary>
        private DateTime dateTimeUpdateIsActive = DateTime.MinValue;

        /// <summary>
        /// Guards the general Data list. OnAddNewDataChanged takes this lock before clearing it, so
        /// any other code that changes Data has to lock the same object for the clear to stay
        /// atomic with respect to that code.
        /// </summary>
        private readonly object lockData = new object();
        /// <summary>
        /// One lock object per plain channel list, numbered 00 to 16 like the DataPlvc and
        /// VisibilityPlvc properties. Separate objects let one channel's list be locked without
        /// blocking work on the other channels.
        /// </summary>
        private readonly object lockDataPlvc00 = new object();
        private readonly object lockDataPlvc01 = new object();
        private readonly object lockDataPlvc02 = new object();
        private readonly object lockDataPlvc03 = new object();
        private readonly object lockDataPlvc04 = new object();
        private readonly object lockDataPlvc05 = new object();
        private readonly object lockDataPlvc06 = new object();
        private readonly object lockDataPlvc07 = new object();
        private readonly object lockDataPlvc08 = new object();
        private readonly object lockDataPlvc09 = new object();
        private readonly object lockDataPlvc10 = new object();
        private readonly object lockDataPlvc11 = new object();
        private readonly object lockDataPlvc12 = new object();
        private readonly object lockDataPlvc13 = new object();
        private readonly object lockDataPlvc14 = new object();
        private readonly object lockDataPlvc15 = new object();
        private readonly object lockDataPlvc16 = new object();
        /// <summary>
        /// The matching set of lock objects for the AJ71 channel lists, numbered 00 to 16 like
        /// DataPlvcAj71_xx, so they are kept apart from the plain channel locks.
        /// </summary>
        private readonly object lockDataPlvcAj71_00 = new object();
        private readonly object lockDataPlvcAj71_01 = new object();
        private readonly object lockDataPlvcAj71_02 = new object();
        private readonly object lockDataPlvcAj71_03 = new object();
        private readonly object lockDataPlvcAj71_04 = new object();
        private readonly object lockDataPlvcAj71_05 = new object();
        private readonly object lockDataPlvcAj71_06 = new object();
        private readonly object lockDataPlvcAj71_07 = new object();
        private readonly object lockDataPlvcAj71_08 = new object();
        private readonly object lockDataPlvcAj71_09 = new object();
        private readonly object lockDataPlvcAj71_10 = new object();
        private readonly object lockDataPlvcAj71_11 = new object();
        private readonly object lockDataPlvcAj71_12 = new object();
        private readonly object lockDataPlvcAj71_13 = new object();
        private readonly object lockDataPlvcAj71_14 = new object();
        private readonly object lockDataPlvcAj71_15 = new object();
        private readonly object lockDataPlvcAj71_16 = new object();

        /// <summary>
        /// Queue&lt;T&gt; is not thread-safe by itself, so any producer and consumer on different
        /// threads have to synchronise around it. The semaphore next to it counts the pending
        /// items.
        /// </summary>
        private readonly Queue<EventHandlerWrapper> queueDataIn = new Queue<EventHandlerWrapper>();
        /// <summary>
        /// The initial count of zero makes WaitOne block until the first Release, and the
        /// int.MaxValue ceiling lets releases pile up without hitting the semaphore's maximum
        /// count.
        /// </summary>
        private readonly Semaphore semaphoreDataIn = new Semaphore(0, int.MaxValue);
        /// <summary>
        /// Set up the same way as semaphoreDataIn, zero initial count and int.MaxValue ceiling, for
        /// the status queue below, so status work is counted separately from data work.
        /// </summary>
        private readonly Semaphore semaphoreStatus = new Semaphore(0, int.MaxValue);
        private readonly Queue<EventHandlerWrapper> queueStatus = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// Also starts at DateTime.MinValue, so it counts as never updated until it is first set.
        /// </summary>
        private DateTime dateTimeListUpdated = DateTime.MinValue;

        /// <summary>
        /// Only this class can assign the handle; outside code can read it but not change it.
        /// </summary>
        public byte DeviceHandle { get; private set; }
        /// <summary>
        /// Public read with private write, like DeviceHandle, so the rate can only be changed from
        /// inside the control.
        /// </summary>
        public int BaudRate { get; private set; }

        /// <summary>
        /// Defaults to 7. It is a settable property, so it can be set per instance before use.
        /// </summary>
        public uint CanIndexPlvcDataOut { get; set; } = 7;
        /// <summary>
        /// Defaults to 0x444 (1092 decimal) and, like the data-out index, can be set per instance.
        /// </summary>
        public uint CanIndexPlvcDataInBase { get; set; } = 0x444;

        /// <summary>
        /// DataMatchesPlvc adds this to the channel number to get the expected last value of a
        /// data-out element; with the default 0x30, channel 0 expects 0x30 and channel 16 expects
        /// 0x40.
        /// </summary>
        public byte DataOutPlvcBaseIdentifier { get; set; } = 0x30;

        /// <summary>
        /// Defaults to 5000 entries and can be set per instance.
        /// </summary>
        public int DataMaxCount { get; set; } = 5000;
        /// <summary>
        /// Defaults to 200 and can be set per instance.
        /// </summary>
        public int IntervalDataDisplayUpdate { get; set; } = 200;

        /// <summary>
        /// First of the seventeen plain channel lists (00 to 16). Each one reads and writes its own
        /// dependency property in the same way as Data, so a binding to DataPlvcNN refreshes when
        /// the whole list is replaced or its contents change.
        /// </summary>
        public BindingList<ListElement> DataPlvc00
        {
            get
            {
                // As with Data, the cast needs the stored value to be a BindingList<ListElement>;
                // an unset property gives back whatever default its registration declares.
                return (BindingList<ListElement>)GetValue(DataPlvc00Property);
            }
            set
            {
                SetValue(DataPlvc00Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc01
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc01Property);
            }
            set
            {
                SetValue(DataPlvc01Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc02
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc02Property);
            }
            set
            {
                SetValue(DataPlvc02Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc03
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc03Property);
            }
            set
            {
                SetValue(DataPlvc03Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc04
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc04Property);
            }
            set
            {
                SetValue(DataPlvc04Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc05
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc05Property);
            }
            set
            {
                SetValue(DataPlvc05Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc06
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc06Property);
            }
            set
            {
                SetValue(DataPlvc06Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc07
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc07Property);
            }
            set
            {
                SetValue(DataPlvc07Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc08
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc08Property);
            }
            set
            {
                SetValue(DataPlvc08Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc09
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc09Property);
            }
            set
            {
                SetValue(DataPlvc09Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc10
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc10Property);
            }
            set
            {
                SetValue(DataPlvc10Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc11
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc11Property);
            }
            set
            {
                SetValue(DataPlvc11Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc12
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc12Property);
            }
            set
            {
                SetValue(DataPlvc12Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc13
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc13Property);
            }
            set
            {
                SetValue(DataPlvc13Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc14
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc14Property);
            }
            set
            {
                SetValue(DataPlvc14Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc15
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc15Property);
            }
            set
            {
                SetValue(DataPlvc15Property, value);
            }
        }
        public BindingList<ListElement> DataPlvc16
        {
            get
            {
                return (BindingList<ListElement>)GetValue(DataPlvc16Property);
            }
            set
            {
                SetValue(DataPlvc16Property, value);
            }
        }
        /// <summary>
        /// First of the seventeen AJ71 channel lists. They differ from the plain lists only in
        /// holding ListElementAj71Base items, so code that fills them must create elements of that
        /// type or a type derived from it.
        /// </summary>
        public BindingList<ListElementAj71Base> DataPlvcAj71_00
        {
            get
            {
                // Casting to BindingList<ListElementAj71Base> means a list of plain ListElement
                // items stored here would fail at this point.
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_00Property);
            }
            set
            {
                SetValue(DataPlvcAj71_00Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_01
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_01Property);
            }
            set
            {
                SetValue(DataPlvcAj71_01Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_02
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_02Property);
            }
            set
            {
                SetValue(DataPlvcAj71_02Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_03
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_03Property);
            }
            set
            {
                SetValue(DataPlvcAj71_03Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_04
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_04Property);
            }
            set
            {
                SetValue(DataPlvcAj71_04Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_05
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_05Property);
            }
            set
            {
                SetValue(DataPlvcAj71_05Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_06
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_06Property);
            }
            set
            {
                SetValue(DataPlvcAj71_06Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_07
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_07Property);
            }
            set
            {
                SetValue(DataPlvcAj71_07Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_08
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_08Property);
            }
            set
            {
                SetValue(DataPlvcAj71_08Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_09
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_09Property);
            }
            set
            {
                SetValue(DataPlvcAj71_09Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_10
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_10Property);
            }
            set
            {
                SetValue(DataPlvcAj71_10Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_11
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_11Property);
            }
            set
            {
                SetValue(DataPlvcAj71_11Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_12
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_12Property);
            }
            set
            {
                SetValue(DataPlvcAj71_12Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_13
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_13Property);
            }
            set
            {
                SetValue(DataPlvcAj71_13Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_14
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_14Property);
            }
            set
            {
                SetValue(DataPlvcAj71_14Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_15
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_15Property);
            }
            set
            {
                SetValue(DataPlvcAj71_15Property, value);
            }
        }
        public BindingList<ListElementAj71Base> DataPlvcAj71_16
        {
            get
            {
                return (BindingList<ListElementAj71Base>)GetValue(DataPlvcAj71_16Property);
            }
            set
            {
                SetValue(DataPlvcAj71_16Property, value);
            }
        }

        /// <summary>
        /// First of the per-channel visibility flags, one for each plain list 00 to 16. The WPF
        /// Visibility value is Visible, Hidden (keeps its layout space) or Collapsed (takes no
        /// space), and bindings update when it is set.
        /// </summary>
        public Visibility VisibilityPlvc00
        {
            get
            {
                // Unboxes the stored Visibility enum; the property must never hold a value of
                // another type.
                return (Visibility)GetValue(VisibilityPlvc00Property);
            }
            set
            {
                SetValue(VisibilityPlvc00Property, value);
            }
        }
        public Visibility VisibilityPlvc01
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc01Property);
            }
            set
            {
                SetValue(VisibilityPlvc01Property, value);
            }
        }
        public Visibility VisibilityPlvc02
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc02Property);
            }
            set
            {
                SetValue(VisibilityPlvc02Property, value);
            }
        }
        public Visibility VisibilityPlvc03
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc03Property);
            }
            set
            {
                SetValue(VisibilityPlvc03Property, value);
            }
        }
        public Visibility VisibilityPlvc04
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc04Property);
            }
            set
            {
                SetValue(VisibilityPlvc04Property, value);
            }
        }
        public Visibility VisibilityPlvc05
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc05Property);
            }
            set
            {
                SetValue(VisibilityPlvc05Property, value);
            }
        }
        public Visibility VisibilityPlvc06
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc06Property);
            }
            set
            {
                SetValue(VisibilityPlvc06Property, value);
            }
        }
        public Visibility VisibilityPlvc07
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc07Property);
            }
            set
            {
                SetValue(VisibilityPlvc07Property, value);
            }
        }
        public Visibility VisibilityPlvc08
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc08Property);
            }
            set
            {
                SetValue(VisibilityPlvc08Property, value);
            }
        }
        public Visibility VisibilityPlvc09
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc09Property);
            }
            set
            {
                SetValue(VisibilityPlvc09Property, value);
            }
        }
        public Visibility VisibilityPlvc10
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc10Property);
            }
            set
            {
                SetValue(VisibilityPlvc10Property, value);
            }
        }
        public Visibility VisibilityPlvc11
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc11Property);
            }
            set
            {
                SetValue(VisibilityPlvc11Property, value);
            }
        }
        public Visibility VisibilityPlvc12
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc12Property);
            }
            set
            {
                SetValue(VisibilityPlvc12Property, value);
            }
        }
        public Visibility VisibilityPlvc13
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc13Property);
            }
            set
            {
                SetValue(VisibilityPlvc13Property, value);
            }
        }
        public Visibility VisibilityPlvc14
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc14Property);
            }
            set
            {
                SetValue(VisibilityPlvc14Property, value);
            }
        }
        public Visibility VisibilityPlvc15
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc15Property);
            }
            set
            {
                SetValue(VisibilityPlvc15Property, value);
            }
        }
        public Visibility VisibilityPlvc16
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvc16Property);
            }
            set
            {
                SetValue(VisibilityPlvc16Property, value);
            }
        }
        /// <summary>
        /// First of the visibility flags for the AJ71 lists 00 to 16, stored and read exactly like
        /// the plain channel flags.
        /// </summary>
        public Visibility VisibilityPlvcAj71_00
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_00Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_00Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_01
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_01Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_01Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_02
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_02Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_02Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_03
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_03Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_03Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_04
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_04Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_04Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_05
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_05Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_05Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_06
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_06Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_06Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_07
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_07Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_07Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_08
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_08Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_08Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_09
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_09Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_09Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_10
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_10Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_10Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_11
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_11Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_11Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_12
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_12Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_12Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_13
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_13Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_13Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_14
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_14Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_14Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_15
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_15Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_15Property, value);
            }
        }
        public Visibility VisibilityPlvcAj71_16
        {
            get
            {
                return (Visibility)GetValue(VisibilityPlvcAj71_16Property);
            }
            set
            {
                SetValue(VisibilityPlvcAj71_16Property, value);
            }
        }

        /// <summary>
        /// Backing field for the IoManager property; while it is null the property returns the
        /// singleton.
        /// </summary>
        private IoManager ioManager;

        /// <summary>
        /// Identifier of IO end point.
        /// </summary>
        private string idIoEndPoint;

        /// <summary>
        /// Public to read but set only from this class or subclasses; each assignment is also
        /// written to the debug log.
        /// </summary>
        public string IdIoEndPoint
        {
            get { return idIoEndPoint; }
            protected set
            {
                idIoEndPoint = value;
                // Logs the new value together with this control's Id, so several instances can be
                // told apart in the log; the log entry is written on every set, including when the
                // value has not changed.
                Log.Debug("Id(" + this.Id + ") " + value);
            }
        }

        /// <summary>
        /// Two maps from an integer key to a data-processor identifier string, one for the data-in
        /// direction and one for data-out, kept separate so the same key can point to different
        /// processors in each direction.
        /// </summary>
        private Dictionary<int, string> dictPlvcDataInIdDataProcessor = new Dictionary<int, string>();
        private Dictionary<int, string> dictPlvcDataOutIdDataProcessor = new Dictionary<int, string>();

        /// <summary>
        /// Same direction split as the processor maps above, but each key holds a ProtocolAj71
        /// object for the in or out side.
        /// </summary>
        private Dictionary<int, ProtocolAj71> dictPlvcDataInProtocolAj71 = new Dictionary<int, ProtocolAj71>();
        private Dictionary<int, ProtocolAj71> dictPlvcDataOutProtocolAj71 = new Dictionary<int, ProtocolAj71>();

        /// <summary>
        /// Read and written through its dependency property, so elements bound to it in XAML follow
        /// changes to it.
        /// </summary>
        public bool ConfigurationIsEnabled
        {
            get
            {
                return (bool)GetValue(ConfigurationIsEnabledProperty);
            }
            set
            {
                SetValue(ConfigurationIsEnabledProperty, value);
            }
        }

        // add new data
        public bool AddNewData
        {
            get
            {
                // Unboxes the stored bool; setting it goes through SetValue, which is what
                // triggers OnAddNewDataChanged.
                return (bool)GetValue(AddNewDataProperty);
            }
            set
            {
                SetValue(AddNewDataProperty, value);
            }
        }
        /// <summary>
        /// Change callback for AddNewData. It runs on every change, to true and to false alike, and
        /// always empties the general Data list. The channel lists are left as they are. The cast
        /// requires the callback to be registered on a UserInterface.
        /// </summary>
        public static void OnAddNewDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserInterface ctl = (UserInterface)d;
            // Clearing under lockData keeps the clear from interleaving with any other code that
            // locks the same object while it adds to or reads Data.
            lock (ctl.lockData)
            {
                // BindingList.Clear raises a reset notification, so any grid bound to Data empties
                // as well.
                ctl.Data.Clear();
            }
        }

        public int TabControlSelectedIndex
        {
            get
            {
                // Unboxes the stored int; a binding to this property lets code read or move the
                // selected tab through one shared value.
                return (int)GetValue(TabControlSelectedIndexProperty);
            }
            set
            {
                SetValue(TabControlSelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Loads the XAML layout and then makes the control its own binding source, so XAML
        /// bindings resolve directly against properties like DataPlvc00 and VisibilityPlvc00.
        /// </summary>
        public UserInterface()
        {
            // InitializeComponent has to run first so the named elements from the XAML exist
            // before anything else touches them.
            InitializeComponent();
            // Without this, bindings in the XAML would look in an inherited DataContext and fail
            // to find the properties declared on this control.
            this.DataContext = this;

            // get UserInterface guid
            VisualToolPlugIn visualToolPlugIn = new VisualToolPlugIn();
            // The type identifier comes from a new VisualToolPlugIn instance's Guid, so every
            // control created here reports the same UserInterfaceType as that plug-in.
            this.UserInterfaceType = visualToolPlugIn.Guid;
        }

        /// <summary>
        /// Ignores its argument and always reports success, so calling it sets up nothing.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }
    }
}
