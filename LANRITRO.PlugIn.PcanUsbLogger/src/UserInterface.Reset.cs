/*
 * Handles the reset command for this partial user-interface class by emptying every data list it
 * holds and then refreshing the bindings on those lists. The lists fall into two groups of
 * seventeen: DataPlvc00 to DataPlvc16, handled together with the general Data list, and
 * DataPlvcAj71_00 to DataPlvcAj71_16. Each group goes through the same four passes: clear, enable
 * list-changed notifications, reset bindings, and disable notifications again. After both groups,
 * the tab selection returns to the first tab. Every list access takes a lock on that list, so
 * these steps stay serialized with other code that locks the same objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.Base;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.UI;
using System.Dynamic;
using log4net.Plugin;
using LANRITRO.UI.Menu;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
    {
        /// <summary>
        /// Runs synchronously and ignores its argument, so any EventArgs instance, or null, can be
        /// passed. Nothing is returned; the result is seen only through the emptied lists, the
        /// refreshed bindings and the tab index. If any step throws, the steps after it do not run.
        /// For example, a lock on a null list throws ArgumentNullException, and the lists before it
        /// would stay cleared while the rest keep their data and the end log line is skipped.
        /// </summary>
        public void ProcessCommandEventReset(EventArgs e)
        {
            // Pairs with the "end" message at the bottom, so a log holding "start" without "end"
            // for the same Id shows that the reset stopped partway through.
            Log.Debug("Id(" + Id + ") start");

            // Each lock is held for exactly one call and released before the next lock is taken.
            // No two of these locks are ever held at once, so this method cannot take them in an
            // order that conflicts with another thread.
            lock (Data)
            {
                Data.Clear();
            }

            // First pass over the seventeen DataPlvc lists, numbered 00 through 16, in ascending
            // order. This pass only empties them; the later passes notify the views bound to them.
            lock (DataPlvc00)
            {
                DataPlvc00.Clear();
            }
            lock (DataPlvc01)
            {
                DataPlvc01.Clear();
            }
            lock (DataPlvc02)
            {
                DataPlvc02.Clear();
            }
            lock (DataPlvc03)
            {
                DataPlvc03.Clear();
            }
            lock (DataPlvc04)
            {
                DataPlvc04.Clear();
            }
            lock (DataPlvc05)
            {
                DataPlvc05.Clear();
            }
            lock (DataPlvc06)
            {
                DataPlvc06.Clear();
            }
            lock (DataPlvc07)
            {
                DataPlvc07.Clear();
            }
            lock (DataPlvc08)
            {
                DataPlvc08.Clear();
            }
            lock (DataPlvc09)
            {
                DataPlvc09.Clear();
            }
            lock (DataPlvc10)
            {
                DataPlvc10.Clear();
            }
            lock (DataPlvc11)
            {
                DataPlvc11.Clear();
            }
            lock (DataPlvc12)
            {
                DataPlvc12.Clear();
            }
            lock (DataPlvc13)
            {
                DataPlvc13.Clear();
            }
            lock (DataPlvc14)
            {
                DataPlvc14.Clear();
            }
            lock (DataPlvc15)
            {
                DataPlvc15.Clear();
            }
            lock (DataPlvc16)
            {
                DataPlvc16.Clear();
            }

            // Second pass. Notifications are switched on for Data and the DataPlvc lists only
            // after all of them are empty. The refresh that follows therefore reports the empty
            // state, and the clears above are not echoed item by item by the list.
            lock (Data)
            {
                Data.RaiseListChangedEvents = true;
            }

            // The same ascending order, 00 to 16, is kept in every pass. This keeps the passes
            // easy to compare with one another when a list is added or removed.
            lock (DataPlvc00)
            {
                DataPlvc00.RaiseListChangedEvents = true;
            }
            lock (DataPlvc01)
            {
                DataPlvc01.RaiseListChangedEvents = true;
            }
            lock (DataPlvc02)
            {
                DataPlvc02.RaiseListChangedEvents = true;
            }
            lock (DataPlvc03)
            {
                DataPlvc03.RaiseListChangedEvents = true;
            }
            lock (DataPlvc04)
            {
                DataPlvc04.RaiseListChangedEvents = true;
            }
            lock (DataPlvc05)
            {
                DataPlvc05.RaiseListChangedEvents = true;
            }
            lock (DataPlvc06)
            {
                DataPlvc06.RaiseListChangedEvents = true;
            }
            lock (DataPlvc07)
            {
                DataPlvc07.RaiseListChangedEvents = true;
            }
            lock (DataPlvc08)
            {
                DataPlvc08.RaiseListChangedEvents = true;
            }
            lock (DataPlvc09)
            {
                DataPlvc09.RaiseListChangedEvents = true;
            }
            lock (DataPlvc10)
            {
                DataPlvc10.RaiseListChangedEvents = true;
            }
            lock (DataPlvc11)
            {
                DataPlvc11.RaiseListChangedEvents = true;
            }
            lock (DataPlvc12)
            {
                DataPlvc12.RaiseListChangedEvents = true;
            }
            lock (DataPlvc13)
            {
                DataPlvc13.RaiseListChangedEvents = true;
            }
            lock (DataPlvc14)
            {
                DataPlvc14.RaiseListChangedEvents = true;
            }
            lock (DataPlvc15)
            {
                DataPlvc15.RaiseListChangedEvents = true;
            }
            lock (DataPlvc16)
            {
                DataPlvc16.RaiseListChangedEvents = true;
            }

            // Third pass. ResetBindings is called while notifications are on, so any view bound to
            // these lists receives one refresh for the whole list instead of a change per removed
            // entry. Moving this pass before the second pass would let the refresh be suppressed.
            lock (Data)
            {
                Data.ResetBindings();
            }

            // At this point every DataPlvc list is already empty. A view that refreshes here
            // therefore shows no rows for any of the seventeen DataPlvc lists.
            lock (DataPlvc00)
            {
                DataPlvc00.ResetBindings();
            }
            lock (DataPlvc01)
            {
                DataPlvc01.ResetBindings();
            }
            lock (DataPlvc02)
            {
                DataPlvc02.ResetBindings();
            }
            lock (DataPlvc03)
            {
                DataPlvc03.ResetBindings();
            }
            lock (DataPlvc04)
            {
                DataPlvc04.ResetBindings();
            }
            lock (DataPlvc05)
            {
                DataPlvc05.ResetBindings();
            }
            lock (DataPlvc06)
            {
                DataPlvc06.ResetBindings();
            }
            lock (DataPlvc07)
            {
                DataPlvc07.ResetBindings();
            }
            lock (DataPlvc08)
            {
                DataPlvc08.ResetBindings();
            }
            lock (DataPlvc09)
            {
                DataPlvc09.ResetBindings();
            }
            lock (DataPlvc10)
            {
                DataPlvc10.ResetBindings();
            }
            lock (DataPlvc11)
            {
                DataPlvc11.ResetBindings();
            }
            lock (DataPlvc12)
            {
                DataPlvc12.ResetBindings();
            }
            lock (DataPlvc13)
            {
                DataPlvc13.ResetBindings();
            }
            lock (DataPlvc14)
            {
                DataPlvc14.ResetBindings();
            }
            lock (DataPlvc15)
            {
                DataPlvc15.ResetBindings();
            }
            lock (DataPlvc16)
            {
                DataPlvc16.ResetBindings();
            }

            // Fourth pass. Notifications are switched off again once the refresh has been raised.
            // Later changes to Data and the DataPlvc lists are then not reported per change, and
            // the lists are left in that quiet state when the method returns.
            lock (Data)
            {
                Data.RaiseListChangedEvents = false;
            }

            // This pass also covers all seventeen DataPlvc lists. A list left out here would keep
            // raising change notifications after the reset, unlike the others.
            lock (DataPlvc00)
            {
                DataPlvc00.RaiseListChangedEvents = false;
            }
            lock (DataPlvc01)
            {
                DataPlvc01.RaiseListChangedEvents = false;
            }
            lock (DataPlvc02)
            {
                DataPlvc02.RaiseListChangedEvents = false;
            }
            lock (DataPlvc03)
            {
                DataPlvc03.RaiseListChangedEvents = false;
            }
            lock (DataPlvc04)
            {
                DataPlvc04.RaiseListChangedEvents = false;
            }
            lock (DataPlvc05)
            {
                DataPlvc05.RaiseListChangedEvents = false;
            }
            lock (DataPlvc06)
            {
                DataPlvc06.RaiseListChangedEvents = false;
            }
            lock (DataPlvc07)
            {
                DataPlvc07.RaiseListChangedEvents = false;
            }
            lock (DataPlvc08)
            {
                DataPlvc08.RaiseListChangedEvents = false;
            }
            lock (DataPlvc09)
            {
                DataPlvc09.RaiseListChangedEvents = false;
            }
            lock (DataPlvc10)
            {
                DataPlvc10.RaiseListChangedEvents = false;
            }
            lock (DataPlvc11)
            {
                DataPlvc11.RaiseListChangedEvents = false;
            }
            lock (DataPlvc12)
            {
                DataPlvc12.RaiseListChangedEvents = false;
            }
            lock (DataPlvc13)
            {
                DataPlvc13.RaiseListChangedEvents = false;
            }
            lock (DataPlvc14)
            {
                DataPlvc14.RaiseListChangedEvents = false;
            }
            lock (DataPlvc15)
            {
                DataPlvc15.RaiseListChangedEvents = false;
            }
            lock (DataPlvc16)
            {
                DataPlvc16.RaiseListChangedEvents = false;
            }


            // The DataPlvcAj71 group starts only after the first group has finished all four
            // passes. For a short time the first group is already reset and refreshed while this
            // group still holds its old entries.
            lock (DataPlvcAj71_00)
            {
                DataPlvcAj71_00.Clear();
            }
            lock (DataPlvcAj71_01)
            {
                DataPlvcAj71_01.Clear();
            }
            lock (DataPlvcAj71_02)
            {
                DataPlvcAj71_02.Clear();
            }
            lock (DataPlvcAj71_03)
            {
                DataPlvcAj71_03.Clear();
            }
            lock (DataPlvcAj71_04)
            {
                DataPlvcAj71_04.Clear();
            }
            lock (DataPlvcAj71_05)
            {
                DataPlvcAj71_05.Clear();
            }
            lock (DataPlvcAj71_06)
            {
                DataPlvcAj71_06.Clear();
            }
            lock (DataPlvcAj71_07)
            {
                DataPlvcAj71_07.Clear();
            }
            lock (DataPlvcAj71_08)
            {
                DataPlvcAj71_08.Clear();
            }
            lock (DataPlvcAj71_09)
            {
                DataPlvcAj71_09.Clear();
            }
            lock (DataPlvcAj71_10)
            {
                DataPlvcAj71_10.Clear();
            }
            lock (DataPlvcAj71_11)
            {
                DataPlvcAj71_11.Clear();
            }
            lock (DataPlvcAj71_12)
            {
                DataPlvcAj71_12.Clear();
            }
            lock (DataPlvcAj71_13)
            {
                DataPlvcAj71_13.Clear();
            }
            lock (DataPlvcAj71_14)
            {
                DataPlvcAj71_14.Clear();
            }
            lock (DataPlvcAj71_15)
            {
                DataPlvcAj71_15.Clear();
            }
            lock (DataPlvcAj71_16)
            {
                DataPlvcAj71_16.Clear();
            }

            // Notifications are enabled only after all seventeen DataPlvcAj71 lists have been
            // cleared. This matches the order used for the first group.
            lock (DataPlvcAj71_00)
            {
                DataPlvcAj71_00.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_01)
            {
                DataPlvcAj71_01.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_02)
            {
                DataPlvcAj71_02.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_03)
            {
                DataPlvcAj71_03.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_04)
            {
                DataPlvcAj71_04.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_05)
            {
                DataPlvcAj71_05.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_06)
            {
                DataPlvcAj71_06.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_07)
            {
                DataPlvcAj71_07.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_08)
            {
                DataPlvcAj71_08.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_09)
            {
                DataPlvcAj71_09.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_10)
            {
                DataPlvcAj71_10.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_11)
            {
                DataPlvcAj71_11.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_12)
            {
                DataPlvcAj71_12.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_13)
            {
                DataPlvcAj71_13.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_14)
            {
                DataPlvcAj71_14.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_15)
            {
                DataPlvcAj71_15.RaiseListChangedEvents = true;
            }
            lock (DataPlvcAj71_16)
            {
                DataPlvcAj71_16.RaiseListChangedEvents = true;
            }

            // One refresh per DataPlvcAj71 list, raised while its notifications are on. Each bound
            // view therefore redraws once, showing an empty list.
            lock (DataPlvcAj71_00)
            {
                DataPlvcAj71_00.ResetBindings();
            }
            lock (DataPlvcAj71_01)
            {
                DataPlvcAj71_01.ResetBindings();
            }
            lock (DataPlvcAj71_02)
            {
                DataPlvcAj71_02.ResetBindings();
            }
            lock (DataPlvcAj71_03)
            {
                DataPlvcAj71_03.ResetBindings();
            }
            lock (DataPlvcAj71_04)
            {
                DataPlvcAj71_04.ResetBindings();
            }
            lock (DataPlvcAj71_05)
            {
                DataPlvcAj71_05.ResetBindings();
            }
            lock (DataPlvcAj71_06)
            {
                DataPlvcAj71_06.ResetBindings();
            }
            lock (DataPlvcAj71_07)
            {
                DataPlvcAj71_07.ResetBindings();
            }
            lock (DataPlvcAj71_08)
            {
                DataPlvcAj71_08.ResetBindings();
            }
            lock (DataPlvcAj71_09)
            {
                DataPlvcAj71_09.ResetBindings();
            }
            lock (DataPlvcAj71_10)
            {
                DataPlvcAj71_10.ResetBindings();
            }
            lock (DataPlvcAj71_11)
            {
                DataPlvcAj71_11.ResetBindings();
            }
            lock (DataPlvcAj71_12)
            {
                DataPlvcAj71_12.ResetBindings();
            }
            lock (DataPlvcAj71_13)
            {
                DataPlvcAj71_13.ResetBindings();
            }
            lock (DataPlvcAj71_14)
            {
                DataPlvcAj71_14.ResetBindings();
            }
            lock (DataPlvcAj71_15)
            {
                DataPlvcAj71_15.ResetBindings();
            }
            lock (DataPlvcAj71_16)
            {
                DataPlvcAj71_16.ResetBindings();
            }

            // Notifications are switched off again, leaving the DataPlvcAj71 lists in the same
            // quiet state as Data and the DataPlvc lists.
            lock (DataPlvcAj71_00)
            {
                DataPlvcAj71_00.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_01)
            {
                DataPlvcAj71_01.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_02)
            {
                DataPlvcAj71_02.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_03)
            {
                DataPlvcAj71_03.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_04)
            {
                DataPlvcAj71_04.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_05)
            {
                DataPlvcAj71_05.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_06)
            {
                DataPlvcAj71_06.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_07)
            {
                DataPlvcAj71_07.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_08)
            {
                DataPlvcAj71_08.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_09)
            {
                DataPlvcAj71_09.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_10)
            {
                DataPlvcAj71_10.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_11)
            {
                DataPlvcAj71_11.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_12)
            {
                DataPlvcAj71_12.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_13)
            {
                DataPlvcAj71_13.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_14)
            {
                DataPlvcAj71_14.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_15)
            {
                DataPlvcAj71_15.RaiseListChangedEvents = false;
            }
            lock (DataPlvcAj71_16)
            {
                DataPlvcAj71_16.RaiseListChangedEvents = false;
            }

            // Runs after every list has been emptied and refreshed, so whichever view the first
            // tab shows (index 0) is displayed already without data.
            TabControlSelectedIndex = 0;

            // Written only when every step above finished without an exception.
            Log.Debug("Id(" + Id + ") end");
        }
    }
}
