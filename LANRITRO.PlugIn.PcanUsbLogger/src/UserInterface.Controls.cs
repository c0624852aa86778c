/*
 * Part of the logger's view that registers the bindable lists and tab visibilities, builds the
 * controls in code and handles the filter inputs and the connection. Connect checks the state and
 * configuration, then on the dispatcher clears Data and asks IoManager for an end point.
 * EventHandler_IoManager_Get receives the answer, subscribes to data and status events and starts
 * the end point; Disconnect undoes both. The selected ids, the byte filter and the AJ71 index are
 * set by control handlers into shared fields; indicesSelected is changed under a lock on itself.
 * InitializeComponent must run before ComboBoxIndicesInit, which fills the ComboBoxIndices that
 * InitializeComponent creates.
 */
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
	public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
	{
		/// <summary>
		/// Owner type of every dependency property registered below.
		/// </summary>
		private static readonly Type thisType = typeof(UserInterface);

		/// <summary>
		/// The list shown on the CAN tab; unlike the per-PLVC lists it has a change callback,
		/// OnDataChanged, which runs when another list instance is assigned.
		/// </summary>
		public static readonly DependencyProperty DataProperty =
			DependencyProperty.Register(nameof(Data), typeof(BindingList<ListElement>), thisType, new PropertyMetadata(OnDataChanged));
		/// <summary>
		/// DataPlvc00 to DataPlvc16 are the 17 lists behind tabs "PLVC 0" to "PLVC 16".
		/// InitializeComponent binds them by the string $"DataPlvc{i:D2}", so renaming a property
		/// breaks its tab's binding without a compile error.
		/// </summary>
		public static readonly DependencyProperty DataPlvc00Property =
			DependencyProperty.Register(nameof(DataPlvc00), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc01Property =
			DependencyProperty.Register(nameof(DataPlvc01), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc02Property =
			DependencyProperty.Register(nameof(DataPlvc02), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc03Property =
			DependencyProperty.Register(nameof(DataPlvc03), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc04Property =
			DependencyProperty.Register(nameof(DataPlvc04), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc05Property =
			DependencyProperty.Register(nameof(DataPlvc05), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc06Property =
			DependencyProperty.Register(nameof(DataPlvc06), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc07Property =
			DependencyProperty.Register(nameof(DataPlvc07), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc08Property =
			DependencyProperty.Register(nameof(DataPlvc08), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc09Property =
			DependencyProperty.Register(nameof(DataPlvc09), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc10Property =
			DependencyProperty.Register(nameof(DataPlvc10), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc11Property =
			DependencyProperty.Register(nameof(DataPlvc11), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc12Property =
			DependencyProperty.Register(nameof(DataPlvc12), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc13Property =
			DependencyProperty.Register(nameof(DataPlvc13), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc14Property =
			DependencyProperty.Register(nameof(DataPlvc14), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc15Property =
			DependencyProperty.Register(nameof(DataPlvc15), typeof(BindingList<ListElement>), thisType);
		public static readonly DependencyProperty DataPlvc16Property =
			DependencyProperty.Register(nameof(DataPlvc16), typeof(BindingList<ListElement>), thisType);

		/// <summary>
		/// The AJ71 lists hold ListElementAj71Base items and are bound by the string
		/// $"DataPlvcAj71_{i:D2}" to tabs "AJ71 0" to "AJ71 16".
		/// </summary>
		public static readonly DependencyProperty DataPlvcAj71_00Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_00), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_01Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_01), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_02Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_02), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_03Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_03), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_04Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_04), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_05Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_05), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_06Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_06), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_07Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_07), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_08Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_08), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_09Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_09), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_10Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_10), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_11Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_11), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_12Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_12), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_13Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_13), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_14Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_14), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_15Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_15), typeof(BindingList<ListElementAj71Base>), thisType);
		public static readonly DependencyProperty DataPlvcAj71_16Property =
			DependencyProperty.Register(nameof(DataPlvcAj71_16), typeof(BindingList<ListElementAj71Base>), thisType);

		/// <summary>
		/// Registered without metadata, so each defaults to default(Visibility), which is
		/// Visibility.Visible; the PLVC tabs show until something sets them otherwise.
		/// </summary>
		public static readonly DependencyProperty VisibilityPlvc00Property =
			DependencyProperty.Register(nameof(VisibilityPlvc00), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc01Property =
			DependencyProperty.Register(nameof(VisibilityPlvc01), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc02Property =
			DependencyProperty.Register(nameof(VisibilityPlvc02), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc03Property =
			DependencyProperty.Register(nameof(VisibilityPlvc03), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc04Property =
			DependencyProperty.Register(nameof(VisibilityPlvc04), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc05Property =
			DependencyProperty.Register(nameof(VisibilityPlvc05), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc06Property =
			DependencyProperty.Register(nameof(VisibilityPlvc06), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc07Property =
			DependencyProperty.Register(nameof(VisibilityPlvc07), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc08Property =
			DependencyProperty.Register(nameof(VisibilityPlvc08), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc09Property =
			DependencyProperty.Register(nameof(VisibilityPlvc09), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc10Property =
			DependencyProperty.Register(nameof(VisibilityPlvc10), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc11Property =
			DependencyProperty.Register(nameof(VisibilityPlvc11), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc12Property =
			DependencyProperty.Register(nameof(VisibilityPlvc12), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc13Property =
			DependencyProperty.Register(nameof(VisibilityPlvc13), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc14Property =
			DependencyProperty.Register(nameof(VisibilityPlvc14), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc15Property =
			DependencyProperty.Register(nameof(VisibilityPlvc15), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvc16Property =
			DependencyProperty.Register(nameof(VisibilityPlvc16), typeof(Visibility), thisType);

		/// <summary>
		/// Same default for the AJ71 tabs: visible until set otherwise.
		/// </summary>
		public static readonly DependencyProperty VisibilityPlvcAj71_00Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_00), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_01Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_01), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_02Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_02), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_03Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_03), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_04Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_04), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_05Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_05), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_06Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_06), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_07Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_07), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_08Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_08), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_09Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_09), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_10Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_10), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_11Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_11), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_12Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_12), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_13Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_13), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_14Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_14), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_15Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_15), typeof(Visibility), thisType);
		public static readonly DependencyProperty VisibilityPlvcAj71_16Property =
			DependencyProperty.Register(nameof(VisibilityPlvcAj71_16), typeof(Visibility), thisType);

		public static readonly DependencyProperty ConfigurationIsEnabledProperty =
			DependencyProperty.Register(nameof(ConfigurationIsEnabled), typeof(bool), thisType);
		/// <summary>
		/// Bound two-way to the "Log" check box, so ticking it goes through OnAddNewDataChanged.
		/// </summary>
		public static readonly DependencyProperty AddNewDataProperty =
			DependencyProperty.Register(nameof(AddNewData), typeof(bool), thisType, new PropertyMetadata(OnAddNewDataChanged));

		/// <summary>
		/// Bound two-way to the tab control: 0 is the CAN tab, 1 to 17 are PLVC 0 to 16, and 18 to
		/// 34 are AJ71 0 to 16.
		/// </summary>
		public static readonly DependencyProperty TabControlSelectedIndexProperty =
			DependencyProperty.Register(nameof(TabControlSelectedIndex), typeof(int), thisType);

		/// <summary>
		/// The selection is rebuilt only when the drop-down closes, so ticking a box has no effect
		/// until then.
		/// </summary>
		private void ComboBoxIndices_DropDownClosed(object sender, System.EventArgs e)
		{
			// Clear and refill happen under the same lock, so other code that locks this list
			// never sees it half rebuilt.
			lock (indicesSelected)
			{
				indicesSelected.Clear();
				foreach (object o in (sender as ComboBox)?.Items)
				{
					if (o is CheckBox checkBox)
					{
						if (checkBox.IsChecked == true)
						{
							// Tag holds a boxed uint set in ComboBoxIndicesInit; the unboxing cast
							// needs exactly uint and throws InvalidCastException for any other
							// type.
							uint rawIndex = (uint)checkBox.Tag;
							indicesSelected.Add(rawIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one line per element, using its ToString(40), then opens the file. A failed write
		/// is logged and the file is not opened. Null data writes nothing; an empty list writes an
		/// empty file and opens it.
		/// </summary>
		private void OpenData(string filename, List<ListElement> data)
		{
			Log.Debug($"Id({Id}) start");
			if (data != null)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < data.Count; i++)
				{
					sb.AppendLine(data[i].ToString(40));
				}
				Log.Debug($"Id({Id}) Writing data to file ({filename})");
				// TryWriteAllText returns the exception instead of throwing; null means the write
				// succeeded.
				var exception = File.TryWriteAllText(filename, sb.ToString());
				if (exception != null)
				{
					Log.Error("LANRITRO.Base.File.TryWriteAllText(" + filename + ", ...) returns " + exception);
				}
				else
				{
					try
					{
						// Started through the shell, the file opens with the application
						// associated with its extension.
						System.Diagnostics.Process.Start(new ProcessStartInfo(filename) { UseShellExecute = true });
					}
					catch (Exception error)
					{
						Log.Error("System.Diagnostics.Process.Start(filename) failed.\n" + error);
					}
				}
				Log.Debug($"Id({Id}) Opened file ({filename})");
			}
			Log.Debug($"Id({Id}) end");
		}

		/// <summary>
		/// Each of the eight byte boxes has its data-byte position as Tag. Valid hex text stores
		/// that byte for the position and turns the box green; any other text removes the position
		/// and turns the box white. For example, Tag 2 with text "1A" sets dictByteFilter[2] = 0x1A
		/// (26).
		/// </summary>
		private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (sender is TextBox)
				{
					TextBox textBox = sender as TextBox;
					// Tag is a boxed int; it goes through its string form, and a null Tag becomes
					// "".
					int? id = (textBox.Tag?.ToString() ?? "").TryParseInt();
					if (id == null)
					{
						// A Tag that doesn't parse leaves the filter unchanged.
						Log.Error("{8DAFC035} (" + textBox.Tag?.ToString() + ").TryParseInt() == null");
					}
					else if (textBox.Text.IsByteHexValue())
					{
						textBox.Background = Brushes.LightGreen;
						// The indexer overwrites an entry already there; Add would throw on the
						// second edit of the same box.
						dictByteFilter[id.Value] = byte.Parse(textBox.Text, System.Globalization.NumberStyles.HexNumber);
					}
					else
					{
						textBox.Background = Brushes.White;
						// A position without an entry matches any byte.
						dictByteFilter.Remove(id.Value);
					}
				}
			}
			catch (Exception error)
			{
				Log.Error($"Id({Id}) {error}");
			}
		}

		/// <summary>
		/// Returns false as soon as a filtered position holds another byte, otherwise true.
		/// Positions past the end of bytes are never checked. For example, filter {0: 0x10, 5:
		/// 0xFF} with bytes [0x10, 0x22]: position 0 matches, position 1 has no entry, and the loop
		/// ends at 2, so the result is true. A null dictionary, null bytes or an empty dictionary
		/// also give true.
		/// </summary>
		private bool CheckByteFilter(IDictionary<int, byte> dict, IList<byte> bytes)
		{
			bool result = true;
			if (dict != null && bytes != null)
			{
				for (int i = 0; i < bytes.Count; i++)
				{
					if (dict.ContainsKey(i) && dict[i] != bytes[i])
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		private void ComboBoxIndicesInit()
		{
			// The default selection is 29 ids: 0x007 plus 0x444 to 0x45F, which is 28 ids.
			indicesSelected = new List<uint>() { 0x007, 0x444, 0x445, 0x446, 0x447, 0x448, 0x449, 0x44A, 0x44B, 0x44C, 0x44D, 0x44E, 0x44F, 0x450, 0x451, 0x452, 0x453, 0x454, 0x455, 0x456, 0x457, 0x458, 0x459, 0x45A, 0x45B, 0x45C, 0x45D, 0x45E, 0x45F };
			// One box for each id from 1 to 0x7FF, the 11-bit standard CAN range, which makes 2047
			// boxes; id 0 is not offered.
			for (uint i = 1; i <= 0x7FF; i++)
			{
				// Content shows three hex digits (0x44A shows as "0x44A"). Tag keeps the uint that
				// ComboBoxIndices_DropDownClosed unboxes.
				var cb = new CheckBox
				{
					Content = $"0x{i:X3}",
					Margin = new System.Windows.Thickness(1),
					Tag = i,
					IsChecked = indicesSelected.Contains(i)
				};
				ComboBoxIndices.Items.Add(cb);
			}
		}

		private void Connect()
		{
			Log.Debug($"Id({Id}) start");
			// A second connect is refused while connected; Disconnect resets IsConnected so a
			// later connect is allowed.
			if (IsConnected)
			{
				MessageBox.Show("Logger is connected");
			}
			else if (DeviceHandle == 0 || BaudRate == 0)
			{
				MessageBox.Show("Check Configuration");
			}
			else
			{
				var configuration = new ConfigurationPcanUsb
				{
					ClientName = "LANRITRO-VT-Log",
					DeviceHandle = DeviceHandle,
					BaudRate = Helper.GetBaudRatePeak(BaudRate),
				};
				// Queued on the dispatcher, so Connect returns, and logs its end, before Get is
				// even requested; the result arrives later in EventHandler_IoManager_Get.
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
				{
					// Clearing under lockData, before the new end point starts, keeps messages
					// from an earlier session out of the new list.
					lock (lockData)
					{
						Data.Clear();
					}
					IoManager.Get(Id, configuration, EventHandler_IoManager_Get);
				});
			}
			Log.Debug($"Id({Id}) end");
		}

		private void EventHandler_IoManager_Get(object sender, System.EventArgs e)
		{
			var dict = e.GetDictionary();
			// Answers whose Target is not this view's Id are ignored.
			if (dict.TryGetString(LANRITRO.Base.Key.Target) == Id)
			{
				// A missing Result (null) takes the failure branch just as false does.
				bool? result = dict.TryGetBool(LANRITRO.Base.Key.Result);
				string device = dict.TryGetString(LANRITRO.Base.Key.Device);
				if (result == true && device.IsNotNullOrEmpty())
				{
					IdIoEndPoint = device;
					// Removing before adding leaves exactly one subscription of each handler, even
					// after repeated connects.
					IoManager.DataInEvent -= EventHandler_IoManager_DataInEvent;
					IoManager.DataInEvent += EventHandler_IoManager_DataInEvent;
					IoManager.StatusChanged -= EventHandler_IoManager_StatusChanged;
					IoManager.StatusChanged += EventHandler_IoManager_StatusChanged;
					// Start is called only after the handlers are attached.
					IoManager.Start(Id, IdIoEndPoint);
				}
				else
				{
					// On failure the end point is cleared, so no stale device stays stored.
					IdIoEndPoint = null;
					PublishStatusMessageError("Cannot connect to device.", GetType().Name);
				}
			}
		}

		private void Disconnect()
		{
			Log.Debug($"Id({Id}) start");
			// The handlers are removed before Stop, so events raised while the end point stops no
			// longer reach this view. IdIoEndPoint is kept.
			IoManager.DataInEvent -= EventHandler_IoManager_DataInEvent;
			IoManager.StatusChanged -= EventHandler_IoManager_StatusChanged;
			IoManager.Stop(Id, IdIoEndPoint);
			// No status of the end point comes any more, so a later Connect is not refused.
			IsConnected = false;
			Log.Debug($"Id({Id}) end");
		}

		/// <summary>
		/// The AJ71 index is read only when the box loses focus, so typing alone does not change
		/// it; the value is whatever TryParseShort returns for the text.
		/// </summary>
		private void TextBox_IndexAj71_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox item = sender as TextBox;
			if (item != null)
			{
				indexAj71Selected = item.Text.TryParseShort();
			}
		}

		/// <summary>
		/// The check boxes of the CAN ids to log.
		/// </summary>
		private ComboBox ComboBoxIndices;

		/// <summary>
		/// Eight byte boxes get Tag 0 to 7, matching data-byte positions in the byte filter. Their
		/// order in the panel follows that index. Below the filter stand the lists: every CAN
		/// message (one row per id in overview mode, all while AddNewData logs), then a tab per
		/// PLVC with its messages and one with its AJ71 frames, shown once they hold any.
		/// </summary>
		public void InitializeComponent()
		{
			var panel = new StackPanel();

			ComboBoxIndices = new ComboBox();
			ComboBoxIndices.DropDownClosed += ComboBoxIndices_DropDownClosed;
			panel.Children.Add(ComboBoxIndices);

			for (int i = 0; i < 8; i++)
			{
				var textBoxByte = new TextBox { Tag = i };
				textBoxByte.TextChanged += TextBoxTextChanged;
				panel.Children.Add(textBoxByte);
			}

			var textBoxIndexAj71 = new TextBox();
			textBoxIndexAj71.LostFocus += TextBox_IndexAj71_LostFocus;
			panel.Children.Add(textBoxIndexAj71);

			var checkBoxAddNewData = new CheckBox { Content = "Log" };
			checkBoxAddNewData.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(AddNewData)) { Mode = BindingMode.TwoWay });
			panel.Children.Add(checkBoxAddNewData);

			var tabControl = new TabControl();
			tabControl.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(TabControlSelectedIndex)) { Mode = BindingMode.TwoWay });
			tabControl.Items.Add(GetTabItem("CAN", nameof(Data), null));
			for (int i = 0; i <= 16; i++)
				tabControl.Items.Add(GetTabItem($"PLVC {i}", $"DataPlvc{i:D2}", $"VisibilityPlvc{i:D2}"));
			for (int i = 0; i <= 16; i++)
				tabControl.Items.Add(GetTabItem($"AJ71 {i}", $"DataPlvcAj71_{i:D2}", $"VisibilityPlvcAj71_{i:D2}"));

			DockPanel.SetDock(panel, Dock.Top);
			Content = new DockPanel { Children = { panel, tabControl } };
		}

		/// <summary>
		/// A tab listing the elements of the list property named data, visible as the property named
		/// visibility says (always without one).
		/// </summary>
		private static TabItem GetTabItem(string header, string data, string visibility)
		{
			var listBox = new ListBox();
			// The path is resolved against the list box's data context, so data must name a
			// property reachable there.
			listBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(data));
			var tabItem = new TabItem { Header = header, Content = listBox };
			// Without a visibility name the tab has no binding and keeps its default visibility.
			if (visibility != null)
				tabItem.SetBinding(VisibilityProperty, new Binding(visibility));
			return tabItem;
		}
	}
}
