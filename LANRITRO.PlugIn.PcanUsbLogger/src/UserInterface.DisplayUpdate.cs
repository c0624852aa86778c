/*
 * Periodic display refresh for the plugin's user interface, driven by the timer callback
 * OnTimeout. Each tick first drains the data-in and status semaphores, calling one handler per
 * pending signal, then refreshes connection and activity state unconditionally. The list work then
 * runs synchronously on the dispatcher, and only when the check against dateTimeListUpdated and
 * IntervalDataDisplayUpdate passes; that stamp is renewed inside the same block. In that pass, 35
 * lists (Data, DataPlvc00 to DataPlvc16 and DataPlvcAj71_00 to DataPlvcAj71_16) are trimmed to
 * DataMaxCount and briefly allowed to raise change events so that one reset notification reaches
 * their bindings. They are then silenced again and drive the per-list visibility flags and the
 * reset and export commands, and every list is touched only while its own lock object is held.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using log4net;
    using LANRITRO.UI.Menu;
    using LANRITRO.UI;
    using LANRITRO.IO;
    using LANRITRO.IO.Interfaces;
    using System.Windows.Controls.Primitives;
    using LANRITRO.Devices;
    using LANRITRO.Base;
    using LANRITRO.Base.ExtensionMethods;
    using LANRITRO.Devices.Plvc;

    public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
    {
        /// <summary>
        /// Runs on every timer tick. The first five calls run on the timer's thread; the list work
        /// is marshalled to the UI thread, because ResetBindings and the Visibility and CanExecute
        /// setters reach WPF bindings that must be touched from the dispatcher thread. Each signal
        /// of a semaphore stands for one queued event, and every event queued is taken.
        /// </summary>
        protected override void OnTimeout()
        {
            // The base timeout handling runs before any of this class's own work, so it has
            // finished before the semaphores are drained on this tick.
            base.OnTimeout();
            // WaitOne with a zero timeout never blocks: it takes one count and returns true if the
            // semaphore is signalled, and returns false at once otherwise. The loop ends as soon
            // as the count reaches zero. A signal released while OnDataIn runs is picked up by a
            // later turn of this same loop, so a steady stream of signals keeps the loop running
            // and delays everything after it on this tick.
            while (semaphoreDataIn.WaitOne(0))
                this.OnDataIn();
            // Status signals are drained only after every data-in signal, so on a tick where both
            // are pending, all queued OnDataIn calls come before any OnStatusChanged call.
            while (semaphoreStatus.WaitOne(0))
                this.OnStatusChanged();
            // These two calls are gated by no semaphore or interval check; they run once on every
            // tick, after both queues are empty, whether or not anything changed.
            this.OnIsConnectedChanged();
            this.OnIsActiveChanged();
            // Dispatcher.Invoke is synchronous: the timer thread waits here until the delegate has
            // finished on the UI thread, so one tick's list refresh never overlaps the next tick's
            // draining on this same thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // Throttle for the whole list refresh. The comparison is strict, so a value
                // exactly equal to IntervalDataDisplayUpdate still skips the block. Every tick
                // that skips it leaves all lists, flags and commands as the last pass set them.
                if (dateTimeListUpdated.TotalMillisecondsToNow() > IntervalDataDisplayUpdate)
                {
                    // The stamp is renewed before the lists are processed, so the time this pass
                    // itself takes counts toward the next interval rather than extending it.
                    dateTimeListUpdated = DateTime.Now;

                    // Trimming removes from index 0 until Count is no more than DataMaxCount, so
                    // the items kept are the last ones in the list. For example, with DataMaxCount
                    // 500 and Count 503, three RemoveAt(0) calls leave 500 items; a list at or
                    // under the limit is left alone. Once an earlier pass has turned
                    // RaiseListChangedEvents off, these removals raise no per-item change events,
                    // and the single reset below covers them instead.
                    lock (lockData)
                        while (Data.Count > DataMaxCount)
                            Data.RemoveAt(0);
                    // The same cap is applied to each of the seventeen DataPlvc lists in turn.
                    // Each list has its own lock, and no lock is held while another is taken, so
                    // there is no lock order between lists to keep, and a holder of one list's
                    // lock delays only that list's step.
                    lock (lockDataPlvc00)
                        while (DataPlvc00.Count > DataMaxCount)
                            DataPlvc00.RemoveAt(0);
                    lock (lockDataPlvc01)
                        while (DataPlvc01.Count > DataMaxCount)
                            DataPlvc01.RemoveAt(0);
                    lock (lockDataPlvc02)
                        while (DataPlvc02.Count > DataMaxCount)
                            DataPlvc02.RemoveAt(0);
                    lock (lockDataPlvc03)
                        while (DataPlvc03.Count > DataMaxCount)
                            DataPlvc03.RemoveAt(0);
                    lock (lockDataPlvc04)
                        while (DataPlvc04.Count > DataMaxCount)
                            DataPlvc04.RemoveAt(0);
                    lock (lockDataPlvc05)
                        while (DataPlvc05.Count > DataMaxCount)
                            DataPlvc05.RemoveAt(0);
                    lock (lockDataPlvc06)
                        while (DataPlvc06.Count > DataMaxCount)
                            DataPlvc06.RemoveAt(0);
                    lock (lockDataPlvc07)
                        while (DataPlvc07.Count > DataMaxCount)
                            DataPlvc07.RemoveAt(0);
                    lock (lockDataPlvc08)
                        while (DataPlvc08.Count > DataMaxCount)
                            DataPlvc08.RemoveAt(0);
                    lock (lockDataPlvc09)
                        while (DataPlvc09.Count > DataMaxCount)
                            DataPlvc09.RemoveAt(0);
                    lock (lockDataPlvc10)
                        while (DataPlvc10.Count > DataMaxCount)
                            DataPlvc10.RemoveAt(0);
                    lock (lockDataPlvc11)
                        while (DataPlvc11.Count > DataMaxCount)
                            DataPlvc11.RemoveAt(0);
                    lock (lockDataPlvc12)
                        while (DataPlvc12.Count > DataMaxCount)
                            DataPlvc12.RemoveAt(0);
                    lock (lockDataPlvc13)
                        while (DataPlvc13.Count > DataMaxCount)
                            DataPlvc13.RemoveAt(0);
                    lock (lockDataPlvc14)
                        while (DataPlvc14.Count > DataMaxCount)
                            DataPlvc14.RemoveAt(0);
                    lock (lockDataPlvc15)
                        while (DataPlvc15.Count > DataMaxCount)
                            DataPlvc15.RemoveAt(0);
                    lock (lockDataPlvc16)
                        while (DataPlvc16.Count > DataMaxCount)
                            DataPlvc16.RemoveAt(0);

                    // update bindings
                    lock (lockData)
                        Data.RaiseListChangedEvents = true;
                    // Change notification is switched on for every list of this group before any
                    // reset is raised. It is switched off only after the last reset, because
                    // ResetBindings notifies bound views only while RaiseListChangedEvents is
                    // true.
                    lock (lockDataPlvc00)
                        DataPlvc00.RaiseListChangedEvents = true;
                    lock (lockDataPlvc01)
                        DataPlvc01.RaiseListChangedEvents = true;
                    lock (lockDataPlvc02)
                        DataPlvc02.RaiseListChangedEvents = true;
                    lock (lockDataPlvc03)
                        DataPlvc03.RaiseListChangedEvents = true;
                    lock (lockDataPlvc04)
                        DataPlvc04.RaiseListChangedEvents = true;
                    lock (lockDataPlvc05)
                        DataPlvc05.RaiseListChangedEvents = true;
                    lock (lockDataPlvc06)
                        DataPlvc06.RaiseListChangedEvents = true;
                    lock (lockDataPlvc07)
                        DataPlvc07.RaiseListChangedEvents = true;
                    lock (lockDataPlvc08)
                        DataPlvc08.RaiseListChangedEvents = true;
                    lock (lockDataPlvc09)
                        DataPlvc09.RaiseListChangedEvents = true;
                    lock (lockDataPlvc10)
                        DataPlvc10.RaiseListChangedEvents = true;
                    lock (lockDataPlvc11)
                        DataPlvc11.RaiseListChangedEvents = true;
                    lock (lockDataPlvc12)
                        DataPlvc12.RaiseListChangedEvents = true;
                    lock (lockDataPlvc13)
                        DataPlvc13.RaiseListChangedEvents = true;
                    lock (lockDataPlvc14)
                        DataPlvc14.RaiseListChangedEvents = true;
                    lock (lockDataPlvc15)
                        DataPlvc15.RaiseListChangedEvents = true;
                    lock (lockDataPlvc16)
                        DataPlvc16.RaiseListChangedEvents = true;
                    // ResetBindings sends one reset notification per list, which makes bound views
                    // reread the whole list instead of following single insertions and removals.
                    // The three loops must keep this order (enable, reset, disable); a reset
                    // issued while the flag is still false would reach no view.
                    lock (lockData)
                        Data.ResetBindings();
                    lock (lockDataPlvc00)
                        DataPlvc00.ResetBindings();
                    lock (lockDataPlvc01)
                        DataPlvc01.ResetBindings();
                    lock (lockDataPlvc02)
                        DataPlvc02.ResetBindings();
                    lock (lockDataPlvc03)
                        DataPlvc03.ResetBindings();
                    lock (lockDataPlvc04)
                        DataPlvc04.ResetBindings();
                    lock (lockDataPlvc05)
                        DataPlvc05.ResetBindings();
                    lock (lockDataPlvc06)
                        DataPlvc06.ResetBindings();
                    lock (lockDataPlvc07)
                        DataPlvc07.ResetBindings();
                    lock (lockDataPlvc08)
                        DataPlvc08.ResetBindings();
                    lock (lockDataPlvc09)
                        DataPlvc09.ResetBindings();
                    lock (lockDataPlvc10)
                        DataPlvc10.ResetBindings();
                    lock (lockDataPlvc11)
                        DataPlvc11.ResetBindings();
                    lock (lockDataPlvc12)
                        DataPlvc12.ResetBindings();
                    lock (lockDataPlvc13)
                        DataPlvc13.ResetBindings();
                    lock (lockDataPlvc14)
                        DataPlvc14.ResetBindings();
                    lock (lockDataPlvc15)
                        DataPlvc15.ResetBindings();
                    lock (lockDataPlvc16)
                        DataPlvc16.ResetBindings();
                    // Turning notification off again keeps the lists quiet until the next pass.
                    // Items added or removed between passes raise no change events, so bound views
                    // keep showing the state of the last reset until this block runs again.
                    lock (lockData)
                        Data.RaiseListChangedEvents = false;
                    lock (lockDataPlvc00)
                        DataPlvc00.RaiseListChangedEvents = false;
                    lock (lockDataPlvc01)
                        DataPlvc01.RaiseListChangedEvents = false;
                    lock (lockDataPlvc02)
                        DataPlvc02.RaiseListChangedEvents = false;
                    lock (lockDataPlvc03)
                        DataPlvc03.RaiseListChangedEvents = false;
                    lock (lockDataPlvc04)
                        DataPlvc04.RaiseListChangedEvents = false;
                    lock (lockDataPlvc05)
                        DataPlvc05.RaiseListChangedEvents = false;
                    lock (lockDataPlvc06)
                        DataPlvc06.RaiseListChangedEvents = false;
                    lock (lockDataPlvc07)
                        DataPlvc07.RaiseListChangedEvents = false;
                    lock (lockDataPlvc08)
                        DataPlvc08.RaiseListChangedEvents = false;
                    lock (lockDataPlvc09)
                        DataPlvc09.RaiseListChangedEvents = false;
                    lock (lockDataPlvc10)
                        DataPlvc10.RaiseListChangedEvents = false;
                    lock (lockDataPlvc11)
                        DataPlvc11.RaiseListChangedEvents = false;
                    lock (lockDataPlvc12)
                        DataPlvc12.RaiseListChangedEvents = false;
                    lock (lockDataPlvc13)
                        DataPlvc13.RaiseListChangedEvents = false;
                    lock (lockDataPlvc14)
                        DataPlvc14.RaiseListChangedEvents = false;
                    lock (lockDataPlvc15)
                        DataPlvc15.RaiseListChangedEvents = false;
                    lock (lockDataPlvc16)
                        DataPlvc16.RaiseListChangedEvents = false;
                    // Visibility is derived after trimming. The null-conditional makes a null list
                    // compare as false, so a null or empty list gives Collapsed and a list with at
                    // least one item gives Visible: Count 0 gives Collapsed, Count 1 gives
                    // Visible. The lock is released between the reset and this read, so the count
                    // read here may include items added in between.
                    lock (lockDataPlvc00)
                        VisibilityPlvc00 = DataPlvc00?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc01)
                        VisibilityPlvc01 = DataPlvc01?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc02)
                        VisibilityPlvc02 = DataPlvc02?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc03)
                        VisibilityPlvc03 = DataPlvc03?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc04)
                        VisibilityPlvc04 = DataPlvc04?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc05)
                        VisibilityPlvc05 = DataPlvc05?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc06)
                        VisibilityPlvc06 = DataPlvc06?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc07)
                        VisibilityPlvc07 = DataPlvc07?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc08)
                        VisibilityPlvc08 = DataPlvc08?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc09)
                        VisibilityPlvc09 = DataPlvc09?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc10)
                        VisibilityPlvc10 = DataPlvc10?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc11)
                        VisibilityPlvc11 = DataPlvc11?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc12)
                        VisibilityPlvc12 = DataPlvc12?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc13)
                        VisibilityPlvc13 = DataPlvc13?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc14)
                        VisibilityPlvc14 = DataPlvc14?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc15)
                        VisibilityPlvc15 = DataPlvc15?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvc16)
                        VisibilityPlvc16 = DataPlvc16?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                    // The DataPlvcAj71 group goes through the same four steps as the DataPlvc
                    // group, but only after that group's visibility flags are set. Within this
                    // method the two groups therefore never have notification enabled at the same
                    // time, and Data has no counterpart in this group.
                    lock (lockDataPlvcAj71_00)
                        while (DataPlvcAj71_00.Count > DataMaxCount)
                            DataPlvcAj71_00.RemoveAt(0);
                    lock (lockDataPlvcAj71_01)
                        while (DataPlvcAj71_01.Count > DataMaxCount)
                            DataPlvcAj71_01.RemoveAt(0);
                    lock (lockDataPlvcAj71_02)
                        while (DataPlvcAj71_02.Count > DataMaxCount)
                            DataPlvcAj71_02.RemoveAt(0);
                    lock (lockDataPlvcAj71_03)
                        while (DataPlvcAj71_03.Count > DataMaxCount)
                            DataPlvcAj71_03.RemoveAt(0);
                    lock (lockDataPlvcAj71_04)
                        while (DataPlvcAj71_04.Count > DataMaxCount)
                            DataPlvcAj71_04.RemoveAt(0);
                    lock (lockDataPlvcAj71_05)
                        while (DataPlvcAj71_05.Count > DataMaxCount)
                            DataPlvcAj71_05.RemoveAt(0);
                    lock (lockDataPlvcAj71_06)
                        while (DataPlvcAj71_06.Count > DataMaxCount)
                            DataPlvcAj71_06.RemoveAt(0);
                    lock (lockDataPlvcAj71_07)
                        while (DataPlvcAj71_07.Count > DataMaxCount)
                            DataPlvcAj71_07.RemoveAt(0);
                    lock (lockDataPlvcAj71_08)
                        while (DataPlvcAj71_08.Count > DataMaxCount)
                            DataPlvcAj71_08.RemoveAt(0);
                    lock (lockDataPlvcAj71_09)
                        while (DataPlvcAj71_09.Count > DataMaxCount)
                            DataPlvcAj71_09.RemoveAt(0);
                    lock (lockDataPlvcAj71_10)
                        while (DataPlvcAj71_10.Count > DataMaxCount)
                            DataPlvcAj71_10.RemoveAt(0);
                    lock (lockDataPlvcAj71_11)
                        while (DataPlvcAj71_11.Count > DataMaxCount)
                            DataPlvcAj71_11.RemoveAt(0);
                    lock (lockDataPlvcAj71_12)
                        while (DataPlvcAj71_12.Count > DataMaxCount)
                            DataPlvcAj71_12.RemoveAt(0);
                    lock (lockDataPlvcAj71_13)
                        while (DataPlvcAj71_13.Count > DataMaxCount)
                            DataPlvcAj71_13.RemoveAt(0);
                    lock (lockDataPlvcAj71_14)
                        while (DataPlvcAj71_14.Count > DataMaxCount)
                            DataPlvcAj71_14.RemoveAt(0);
                    lock (lockDataPlvcAj71_15)
                        while (DataPlvcAj71_15.Count > DataMaxCount)
                            DataPlvcAj71_15.RemoveAt(0);
                    lock (lockDataPlvcAj71_16)
                        while (DataPlvcAj71_16.Count > DataMaxCount)
                            DataPlvcAj71_16.RemoveAt(0);
                    // Enabling again covers all seventeen lists before the first reset, mirroring
                    // the first group. Moving any of these lines below its ResetBindings call
                    // would make that list's reset raise nothing.
                    lock (lockDataPlvcAj71_00)
                        DataPlvcAj71_00.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_01)
                        DataPlvcAj71_01.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_02)
                        DataPlvcAj71_02.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_03)
                        DataPlvcAj71_03.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_04)
                        DataPlvcAj71_04.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_05)
                        DataPlvcAj71_05.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_06)
                        DataPlvcAj71_06.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_07)
                        DataPlvcAj71_07.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_08)
                        DataPlvcAj71_08.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_09)
                        DataPlvcAj71_09.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_10)
                        DataPlvcAj71_10.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_11)
                        DataPlvcAj71_11.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_12)
                        DataPlvcAj71_12.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_13)
                        DataPlvcAj71_13.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_14)
                        DataPlvcAj71_14.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_15)
                        DataPlvcAj71_15.RaiseListChangedEvents = true;
                    lock (lockDataPlvcAj71_16)
                        DataPlvcAj71_16.RaiseListChangedEvents = true;
                    // One reset per DataPlvcAj71 list, for the same reason as above. A list that
                    // received no new items since the last pass still gets its reset, so its bound
                    // view rereads it on every pass through this block.
                    lock (lockDataPlvcAj71_00)
                        DataPlvcAj71_00.ResetBindings();
                    lock (lockDataPlvcAj71_01)
                        DataPlvcAj71_01.ResetBindings();
                    lock (lockDataPlvcAj71_02)
                        DataPlvcAj71_02.ResetBindings();
                    lock (lockDataPlvcAj71_03)
                        DataPlvcAj71_03.ResetBindings();
                    lock (lockDataPlvcAj71_04)
                        DataPlvcAj71_04.ResetBindings();
                    lock (lockDataPlvcAj71_05)
                        DataPlvcAj71_05.ResetBindings();
                    lock (lockDataPlvcAj71_06)
                        DataPlvcAj71_06.ResetBindings();
                    lock (lockDataPlvcAj71_07)
                        DataPlvcAj71_07.ResetBindings();
                    lock (lockDataPlvcAj71_08)
                        DataPlvcAj71_08.ResetBindings();
                    lock (lockDataPlvcAj71_09)
                        DataPlvcAj71_09.ResetBindings();
                    lock (lockDataPlvcAj71_10)
                        DataPlvcAj71_10.ResetBindings();
                    lock (lockDataPlvcAj71_11)
                        DataPlvcAj71_11.ResetBindings();
                    lock (lockDataPlvcAj71_12)
                        DataPlvcAj71_12.ResetBindings();
                    lock (lockDataPlvcAj71_13)
                        DataPlvcAj71_13.ResetBindings();
                    lock (lockDataPlvcAj71_14)
                        DataPlvcAj71_14.ResetBindings();
                    lock (lockDataPlvcAj71_15)
                        DataPlvcAj71_15.ResetBindings();
                    lock (lockDataPlvcAj71_16)
                        DataPlvcAj71_16.ResetBindings();
                    // Silenced again until the next pass, as with the first group.
                    lock (lockDataPlvcAj71_00)
                        DataPlvcAj71_00.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_01)
                        DataPlvcAj71_01.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_02)
                        DataPlvcAj71_02.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_03)
                        DataPlvcAj71_03.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_04)
                        DataPlvcAj71_04.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_05)
                        DataPlvcAj71_05.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_06)
                        DataPlvcAj71_06.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_07)
                        DataPlvcAj71_07.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_08)
                        DataPlvcAj71_08.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_09)
                        DataPlvcAj71_09.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_10)
                        DataPlvcAj71_10.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_11)
                        DataPlvcAj71_11.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_12)
                        DataPlvcAj71_12.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_13)
                        DataPlvcAj71_13.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_14)
                        DataPlvcAj71_14.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_15)
                        DataPlvcAj71_15.RaiseListChangedEvents = false;
                    lock (lockDataPlvcAj71_16)
                        DataPlvcAj71_16.RaiseListChangedEvents = false;

                    // Same rule as for the first group: a null or empty list gives Collapsed, and
                    // one or more items gives Visible, read after this group's trim.
                    lock (lockDataPlvcAj71_00)
                        VisibilityPlvcAj71_00 = DataPlvcAj71_00?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_01)
                        VisibilityPlvcAj71_01 = DataPlvcAj71_01?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_02)
                        VisibilityPlvcAj71_02 = DataPlvcAj71_02?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_03)
                        VisibilityPlvcAj71_03 = DataPlvcAj71_03?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_04)
                        VisibilityPlvcAj71_04 = DataPlvcAj71_04?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_05)
                        VisibilityPlvcAj71_05 = DataPlvcAj71_05?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_06)
                        VisibilityPlvcAj71_06 = DataPlvcAj71_06?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_07)
                        VisibilityPlvcAj71_07 = DataPlvcAj71_07?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_08)
                        VisibilityPlvcAj71_08 = DataPlvcAj71_08?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_09)
                        VisibilityPlvcAj71_09 = DataPlvcAj71_09?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_10)
                        VisibilityPlvcAj71_10 = DataPlvcAj71_10?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_11)
                        VisibilityPlvcAj71_11 = DataPlvcAj71_11?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_12)
                        VisibilityPlvcAj71_12 = DataPlvcAj71_12?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_13)
                        VisibilityPlvcAj71_13 = DataPlvcAj71_13?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_14)
                        VisibilityPlvcAj71_14 = DataPlvcAj71_14?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_15)
                        VisibilityPlvcAj71_15 = DataPlvcAj71_15?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    lock (lockDataPlvcAj71_16)
                        VisibilityPlvcAj71_16 = DataPlvcAj71_16?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                    // Data drives command state instead of a visibility flag. Reset and export are
                    // both allowed only while Data holds at least one item, and the two always
                    // change together.
                    lock (lockData)
                    {
                        // As with the visibility checks, a null Data makes this comparison false,
                        // so both commands are disabled and no exception is thrown here.
                        if (Data?.Count > 0)
                        {
                            CanExecuteReset = true;
                            CanExecuteExport = true;
                        }
                        else
                        {
                            // Both flags are written on every pass, even when unchanged, so they
                            // follow the Data count as of the last pass, not as of the last item
                            // added.
                            CanExecuteReset = false;
                            CanExecuteExport = false;
                        }
                    }
                }
            }));
        }
    }
}
