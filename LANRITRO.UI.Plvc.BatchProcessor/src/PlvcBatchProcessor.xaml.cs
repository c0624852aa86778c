using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;
using LANRITRO.UI.Plvc;
using log4net;
using Microsoft.Win32;

namespace LANRITRO.UI.Plvc
{
	/// <summary>
	/// Interaktionslogik für PlvcBatchProcessor.xaml
	/// </summary>
	public partial class PlvcBatchProcessor : BaseUserInterfacePlvc
	{
		private const string IndicatorForLinesNotToBeProcessed = "//";
		/// <summary>
		/// Pinning lines also begin with the "//" marker, so GetBatchElements skips them as ignored
		/// lines, and only GetPinAssignmentFriendlyNames reads them.
		/// </summary>
		private const string IndicatorForLinesWithPinningData = "//Pinning";
		private static readonly char[] SeperatorForLinesWithPinningData = { '[', ']' };

		#region DependencyProperties

		#region - FileName

		/// <summary>
		/// FileName, the IsEnabled flags and the counters are dependency properties so the XAML
		/// bindings update when they change. Their change callbacks do nothing.
		/// </summary>
		public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(PlvcBatchProcessor), new PropertyMetadata(OnFileNameChanged));

		/// <summary>
		/// Path to file
		/// </summary>
		public string FileName
		{
			get => (string)GetValue(FileNameProperty);

			set => SetValue(FileNameProperty, value);
		}

		private static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - IsEnabledLoadFile

		public static readonly DependencyProperty IsEnabledLoadFileProperty = DependencyProperty.Register("IsEnabledLoadFile", typeof(bool), typeof(PlvcBatchProcessor), new PropertyMetadata(OnIsEnabledLoadFileChanged));

		/// <summary>
		/// True if Button Load file is Enabled
		/// </summary>
		public bool IsEnabledLoadFile
		{
			get => (bool)GetValue(IsEnabledLoadFileProperty);

			set => SetValue(IsEnabledLoadFileProperty, value);
		}

		private static void OnIsEnabledLoadFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - IsEnabledProcess

		public static readonly DependencyProperty IsEnabledProcessProperty = DependencyProperty.Register("IsEnabledProcess", typeof(bool), typeof(PlvcBatchProcessor), new PropertyMetadata(OnIsEnabledProcessChanged));

		/// <summary>
		/// True if button Start Process is Enabled
		/// false if Process is running
		/// </summary>
		public bool IsEnabledProcess
		{
			get => (bool)GetValue(IsEnabledProcessProperty);

			set => SetValue(IsEnabledProcessProperty, value);
		}

		private static void OnIsEnabledProcessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - IsEnabledStop

		public static readonly DependencyProperty IsEnabledStopProperty = DependencyProperty.Register("IsEnabledStop", typeof(bool), typeof(PlvcBatchProcessor), new PropertyMetadata(OnIsEnabledStopChanged));

		/// <summary>
		/// True if button Stop Process is Enabled
		/// </summary>
		public bool IsEnabledStop
		{
			get => (bool)GetValue(IsEnabledStopProperty);

			set => SetValue(IsEnabledStopProperty, value);
		}

		private static void OnIsEnabledStopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - LogData

		public static readonly DependencyProperty LogDataProperty = DependencyProperty.Register("LogData", typeof(BatchProcessor.LogData), typeof(PlvcBatchProcessor), new PropertyMetadata(OnLogDataChanged));

		/// <summary>
		/// LogData for DataGrid view
		/// </summary>
		public BatchProcessor.LogData LogData
		{
			get => (BatchProcessor.LogData)GetValue(LogDataProperty);

			set => SetValue(LogDataProperty, value);
		}

		private static void OnLogDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - BatchElements

		public static readonly DependencyProperty BatchElementsProperty = DependencyProperty.Register("BatchElements", typeof(BatchProcessor.BatchElements), typeof(PlvcBatchProcessor), new PropertyMetadata(OnBatchElementsChanged));

		/// <summary>
		/// BatchElements for DataGrid view
		/// </summary>
		public BatchProcessor.BatchElements BatchElements
		{
			get => (BatchProcessor.BatchElements)GetValue(BatchElementsProperty);

			set => SetValue(BatchElementsProperty, value);
		}

		private static void OnBatchElementsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - BatchElementsConfirmed

		public static readonly DependencyProperty BatchElementsConfirmedProperty = DependencyProperty.Register("BatchElementsConfirmed", typeof(int?), typeof(PlvcBatchProcessor), new PropertyMetadata(OnBatchElementsConfirmedChanged));

		/// <summary>
		/// BatchElementsConfirmed for DataGrid view
		/// </summary>
		public int? BatchElementsConfirmed
		{
			get => (int?)GetValue(BatchElementsConfirmedProperty);

			set => SetValue(BatchElementsConfirmedProperty, value);
		}

		private static void OnBatchElementsConfirmedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - BatchElementsNotConfirmed

		public static readonly DependencyProperty BatchElementsNotConfirmedProperty = DependencyProperty.Register("BatchElementsNotConfirmed", typeof(int?), typeof(PlvcBatchProcessor), new PropertyMetadata(OnBatchElementsNotConfirmedChanged));

		/// <summary>
		/// BatchElementsNotConfirmed for DataGrid view
		/// </summary>
		public int? BatchElementsNotConfirmed
		{
			get => (int?)GetValue(BatchElementsNotConfirmedProperty);

			set => SetValue(BatchElementsNotConfirmedProperty, value);
		}

		private static void OnBatchElementsNotConfirmedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region - FriendlyNameElements

		public static readonly DependencyProperty FriendlyNameElementsProperty = DependencyProperty.Register("FriendlyNameElements", typeof(BatchProcessor.FriendlyNameElements), typeof(PlvcBatchProcessor), new PropertyMetadata(OnFriendlyNameElementsChanged));

		/// <summary>
		/// FriendlyNameElements for DataGrid view
		/// </summary>
		public BatchProcessor.FriendlyNameElements FriendlyNameElements
		{
			get => (BatchProcessor.FriendlyNameElements)GetValue(FriendlyNameElementsProperty);

			set => SetValue(FriendlyNameElementsProperty, value);
		}

		private static void OnFriendlyNameElementsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#endregion

		#region Konstruktoren

		public PlvcBatchProcessor()
		{
			InitializeComponent();
			// The batch is checked five times a second while it runs.
			ProcessInterval = 200;
		}

		/// <summary>
		/// How often an element is sent before the batch stops for it.
		/// </summary>
		private const int MaxRetries = 3;

		/// <summary>
		/// True from the start of the batch to its end or stop.
		/// </summary>
		private volatile bool isRunning;

		#endregion

		#region Process

		/// <summary>
		/// Start PlvcBatchProcessor
		/// </summary>
		protected override void Process()
		{
			if (!isRunning)
				return;
			BatchProcessor.BatchElements batchElements = Dispatcher.Invoke(() => BatchElements);
			ProcessNextBatchElement(Manager, batchElements, Id, DeviceId, () => Dispatcher.Invoke(ProcessStop));
			Dispatcher.Invoke(UpdateCounts);
		}

		#endregion

		#region -> Load File

		/// <summary>
		/// Button Load file Click
		/// </summary>
		private void Button_Load_Click(object sender, RoutedEventArgs e)
		{
			FileDialog fd = new OpenFileDialog()
			{
				Title = "Select file",
				Multiselect = false,
				Filter = "INI files (*.ini)|*.ini|All files (*.*)|*.*"
			};

			// ShowDialog returns a nullable bool, so both a cancelled dialog and a null result
			// leave the current file untouched.
			if (fd.ShowDialog() == true)
			{
				LoadFile(fd.FileName);
			}
		}

		#endregion

		#region -> Start Process

		/// <summary>
		/// Button Start Process Click
		/// </summary>
		private void Button_Process_Click(object sender, RoutedEventArgs e)
		{
			ProcessBatchElements();
		}

		#endregion

		#region -> Stop Process

		/// <summary>
		/// Button Stop Process Click
		/// </summary>
		private void ButtonStopClick(object sender, RoutedEventArgs e)
		{
			ProcessStop();
		}

		#endregion

		#region Methodes

		/// <summary>
		/// Reads the batch file: one element per line that names a parameter of the device and a
		/// value; the friendly names of the pins come from its pinning lines.
		/// </summary>
		private void LoadFile(string filename)
		{
			FileName = filename;
			LogData = new BatchProcessor.LogData();
			LogData.CollectionChanged += EventHandler_LogData_CollectionChanged;
			string[] lines = File.ReadAllLines(filename);
			BatchProcessor.BatchElements batchElements = GetBatchElements(lines, '=', LogData.Set);
			DeviceParameters deviceParameters = Manager?.GetDeviceParameter(DeviceId);
			if (deviceParameters != null)
			{
				foreach (BatchProcessor.BatchElement invalid in GetInvalidBatchElements(batchElements, deviceParameters))
				{
					LogData.Set($"Parameter \"{invalid.Key}\" is unknown to the device (skipping)");
					batchElements.Remove(invalid);
				}
			}
			foreach (BatchProcessor.BatchElement element in batchElements)
				element.MaxRetries = MaxRetries;
			BatchElements = batchElements;
			FriendlyNameElements = new BatchProcessor.FriendlyNameElements(GetPinAssignmentFriendlyNames(lines, IndicatorForLinesWithPinningData, SeperatorForLinesWithPinningData).ToList());
			UpdateCounts();
			IsEnabledProcess = BatchElements.Count > 0;
		}

		/// <summary>
		/// Sends the elements one after the other; each is confirmed when the device reports its
		/// value.
		/// </summary>
		private void ProcessBatchElements()
		{
			if (BatchElements == null || Manager == null)
				return;
			foreach (BatchProcessor.BatchElement element in BatchElements)
			{
				element.Confirmed = null;
				element.Retries = null;
			}
			Manager.DeviceData.ValueChanged -= EventHandler_DeviceData_ValueChanged;
			Manager.DeviceData.ValueChanged += EventHandler_DeviceData_ValueChanged;
			IsEnabledLoadFile = false;
			IsEnabledProcess = false;
			IsEnabledStop = true;
			LogData?.Set("Batch started");
			isRunning = true;
		}

		private void ProcessStop()
		{
			if (!isRunning)
				return;
			isRunning = false;
			if (Manager != null)
				Manager.DeviceData.ValueChanged -= EventHandler_DeviceData_ValueChanged;
			IsEnabledLoadFile = true;
			IsEnabledProcess = true;
			IsEnabledStop = false;
			UpdateCounts();
			LogData?.Set($"Batch stopped: {BatchElementsConfirmed} confirmed, {BatchElementsNotConfirmed} not confirmed");
		}

		private void UpdateCounts()
		{
			BatchElementsConfirmed = BatchElements?.CountConfirmed;
			BatchElementsNotConfirmed = BatchElements?.CountNotConfirmed;
		}

		#endregion

		#region PlvcManager

		/// <summary>
		/// Event Handler GetDeviceId
		/// </summary>
		protected override void EventHandler_PlvcManager_GetDeviceId(object sender, EventArgs e)
		{
			// The device event may be raised off the UI thread, and these dependency properties
			// may only be set on the thread that owns the control. Invoke blocks the caller until
			// the UI thread has applied them.
			Dispatcher.Invoke(() =>
			{
				// Once the device id is known, loading and starting are allowed and stopping is
				// not, since nothing is running yet.
				IsEnabledLoadFile = true;
				IsEnabledProcess = true;
				IsEnabledStop = false;
			});
		}

		#endregion

		#region DeviceData

		/// <summary>
		/// Event Handler ValueChanged
		/// </summary>
		private void EventHandler_DeviceData_ValueChanged(object sender, EventArgs e)
		{
			// An element is confirmed when the device reports the value that was sent.
			if (sender is DeviceDatum datum && datum.Value != null)
			{
				BatchProcessor.BatchElement element = Dispatcher.Invoke(() => BatchElements)?.GetElement(datum.ParamName);
				if (element != null && element.Retries != null && element.Confirmed != true && Convert.ToInt16(datum.Value) == element.Value)
					element.Confirmed = true;
			}
		}

		#endregion

		#region Private Static Methodes

		/// <summary>
		/// Sends the next element that is not confirmed, again while its retries last; false (and
		/// the stop) when all are confirmed or one was sent too often.
		/// </summary>
		private static bool ProcessNextBatchElement(PlvcManager plvcmanager, BatchProcessor.BatchElements batchElements, string iduserinterface, string idplvc, Action actionOnStop)
		{
			BatchProcessor.BatchElement element = batchElements?.GetNextElement();
			if (element == null || plvcmanager == null || element.RetriesExceeded == true)
			{
				if (element != null)
					element.Confirmed = false;
				actionOnStop();
				return false;
			}
			element.Retries = (element.Retries ?? -1) + 1;
			plvcmanager.SetDeviceDatumValue(idplvc, element.ParamName, element.Value);
			return true;
		}

		/// <summary>
		/// Create list of batch elements from preset file content (default)
		/// </summary>
		/// <param name="lines">preset file lines (preset file content)</param>
		private static BatchProcessor.BatchElements GetBatchElements(string[] lines, char separator, Action<string> logMessage)
		{
			var batchelements = new BatchProcessor.BatchElements();

			// The loop uses an index so that log messages can give the 1-based line number of the
			// file.
			for (var i = 0; i < lines.Length; i++)
			{
				// Do not get line that contains the IndicatorForLinesNotToBeProcessed string
				if (lines[i].Trim().StartsWith(IndicatorForLinesNotToBeProcessed))
				{
					logMessage($"Line {i + 1} not processed (skipping): {lines[i]}");
					continue;
				}

				try
				{
					// Any exception from the element constructor counts as invalid syntax. That
					// line is only logged and skipped, and the rest of the file is still read.
					batchelements.Add(new BatchProcessor.BatchElement(lines[i].Split(separator)));
				}
				catch (Exception)
				{
					logMessage($"Line {i + 1} not processed (error/invalid syntax): {lines[i]}");
					continue;
				}

				logMessage($"Line {i + 1} processed: {lines[i]}");
				// The last element is always the one added just above, because lines that fail to
				// parse leave the loop before this point.
				if (batchelements[batchelements.Count - 1].Id != "")
				{
					logMessage($"EntryID \"{batchelements[batchelements.Count - 1].Id}\" found. Response shall contain property \"EntryId\" with value \"{batchelements[batchelements.Count - 1].Id}\"");
				}
			}

			return batchelements;
		}


		/// <summary>
		/// Filters out elements where the key has no parameter
		/// </summary>
		private static BatchProcessor.BatchElements GetInvalidBatchElements(BatchProcessor.BatchElements batchElements, DeviceParameters deviceParameters)
		{
			// This keeps, rather than drops, the elements whose Key matches no parameter Name. The
			// match is exact and case-sensitive. With no device parameters, every element is
			// returned.
			return new BatchProcessor.BatchElements(batchElements.Where(p => !(deviceParameters.Get().Any(q => q.Name == p.Key))));
		}

		private static IEnumerable<BatchProcessor.FriendlyNameElement> GetPinAssignmentFriendlyNames(string[] lines, string indicatorForLinesWithPinningData, char[] seperator)
		{
			foreach (var line in lines)
			{
				// Unlike GetBatchElements, the line is not trimmed here, so an indented pinning
				// line is never recognised.
				if (line.StartsWith(indicatorForLinesWithPinningData))
				{
					// Splitting on both brackets turns "//Pinning[3]Name" into "//Pinning", "3"
					// and "Name". A line without exactly one bracket pair gives a different count
					// and is skipped without any log entry.
					var tmp = line.Split(seperator);
					if (tmp.Length == 3)
					{
						// This is a lazy iterator, so Convert.ToInt32 runs only when the caller
						// enumerates the result. A non-numeric or out-of-range pin then throws at
						// that point, not at the call.
						yield return new BatchProcessor.FriendlyNameElement()
						{
							Command = "PIN-ASSIGNMENT",
							Pin0 = Convert.ToInt32(tmp[1]),
							Value = tmp[2]
						};
					}
				}
			}
		}

        #endregion

        #region LogData

        /// <summary>
        /// Event Handler PropertyChanged
        /// </summary>
        private void EventHandler_LogData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The newest line stays in view.
			if (e.NewItems != null && e.NewItems.Count > 0)
				Dispatcher.BeginInvoke(new Action(() => DataGridLog.ScrollIntoView(e.NewItems[e.NewItems.Count - 1])));
		}

		#endregion
	}
}
