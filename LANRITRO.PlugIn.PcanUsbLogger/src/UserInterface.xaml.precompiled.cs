/*
 * Resets and tears down the working state of this logger view. Open first runs base.Open. It then
 * does the rest synchronously on the UI dispatcher: it replaces the general Data list and
 * seventeen lists of each of two kinds (indices 00 to 16) with empty ones, collapses every
 * matching visibility property, prepares Data for temporary rows, calls ComboBoxIndicesInit and
 * fills the tables that look up AJ71 lists and visibilities by number. Close works in the opposite
 * direction: it disconnects, detaches this instance from each AJ71 protocol in the inbound and
 * outbound tables, stops those protocols, drops both tables and empties the queues before
 * base.Close runs. Warning 1591 (missing XML comment) is off for the whole file and is restored at
 * its end.
 */
#pragma warning disable 1591

namespace LANRITRO.PlugIn.PcanUsbLogger {
    
    
    /// <summary>
    /// UserInterface
    /// </summary>
    public partial class UserInterface : LANRITRO.UI.BaseUserInterface, LANRITRO.IO.Interfaces.IDataInEventPublisher {
        
        /// <summary>
        /// Runs base.Open before anything else, so the base class has done its own opening before
        /// this override swaps in new lists and tables.
        /// </summary>
        protected override void Open() {
                        
            // Überladene Funktion aus der Elterklasse aufrufen.
            base.Open();

            // Logs the Id of the instance being opened, so log lines from several open instances
            // can be told apart.
            Log.Debug("Id(" + this.Id + ")");

            // Dispatcher.Invoke is synchronous: the calling thread blocks until the UI thread has
            // run this whole block, so when Open returns, all lists, visibilities and tables
            // exist. The BindingLists are also created on the dispatcher's own thread.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {                    

                    // Each list is swapped under its own lock object. Code that holds the same
                    // lock while it works on a list finishes before the reference changes, and
                    // afterwards it sees the new, empty list. Rows from an earlier session go away
                    // with the old instance.
                    lock (this.lockData)
                    {
                        // BindingList erstellen.
                        this.Data = new System.ComponentModel.BindingList<ListElement>();
                    }
                    // Lists 00 to 16 hold ListElement rows. Each one follows the same pattern as
                    // Data and has its own lock, so a thread busy with one index does not block
                    // the others.
                    lock (this.lockDataPlvc00)
                    {
                        // BindingList erstellen.
                        this.DataPlvc00 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc01)
                    {
                        // BindingList erstellen.
                        this.DataPlvc01 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc02)
                    {
                        // BindingList erstellen.
                        this.DataPlvc02 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc03)
                    {
                        // BindingList erstellen.
                        this.DataPlvc03 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc04)
                    {
                        // BindingList erstellen.
                        this.DataPlvc04 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc05)
                    {
                        // BindingList erstellen.
                        this.DataPlvc05 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc06)
                    {
                        // BindingList erstellen.
                        this.DataPlvc06 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc07)
                    {
                        // BindingList erstellen.
                        this.DataPlvc07 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc08)
                    {
                        // BindingList erstellen.
                        this.DataPlvc08 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc09)
                    {
                        // BindingList erstellen.
                        this.DataPlvc09 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc10)
                    {
                        // BindingList erstellen.
                        this.DataPlvc10 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc11)
                    {
                        // BindingList erstellen.
                        this.DataPlvc11 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc12)
                    {
                        // BindingList erstellen.
                        this.DataPlvc12 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc13)
                    {
                        // BindingList erstellen.
                        this.DataPlvc13 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc14)
                    {
                        // BindingList erstellen.
                        this.DataPlvc14 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc15)
                    {
                        // BindingList erstellen.
                        this.DataPlvc15 = new System.ComponentModel.BindingList<ListElement>();
                    }
                    lock (this.lockDataPlvc16)
                    {
                        // BindingList erstellen.
                        this.DataPlvc16 = new System.ComponentModel.BindingList<ListElement>();
                    }                    
                    // The AJ71 lists hold ListElementAj71Base rows instead, again with one lock
                    // per index from 00 to 16. The index table further down refers to exactly
                    // these new instances.
                    lock (this.lockDataPlvcAj71_00)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_00 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_01)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_01 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_02)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_02 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_03)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_03 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_04)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_04 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_05)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_05 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_06)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_06 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_07)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_07 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_08)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_08 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_09)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_09 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_10)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_10 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_11)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_11 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_12)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_12 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_13)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_13 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_14)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_14 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_15)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_15 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }
                    lock (this.lockDataPlvcAj71_16)
                    {
                        // BindingList erstellen.
                        this.DataPlvcAj71_16 = new System.ComponentModel.BindingList<ListElementAj71Base>();
                    }

                    // All seventeen ListElement panels start out collapsed after every Open,
                    // whatever state they were in before.
                    this.VisibilityPlvc00 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc01 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc02 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc03 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc04 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc05 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc06 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc07 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc08 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc09 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc10 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc11 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc12 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc13 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc14 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc15 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvc16 = System.Windows.Visibility.Collapsed;

                    // The AJ71 panels are collapsed here too. These are the values the visibility
                    // table copies if it is still null further down.
                    this.VisibilityPlvcAj71_00 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_01 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_02 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_03 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_04 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_05 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_06 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_07 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_08 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_09 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_10 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_11 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_12 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_13 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_14 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_15 = System.Windows.Visibility.Collapsed;
                    this.VisibilityPlvcAj71_16 = System.Windows.Visibility.Collapsed;

                    // Sicherstellen, dass auch temporär Einträge hinzugefügt werden dürfen.
                    lock (this.lockData)
                    {
                        // Data is the only list that gets these flags here. The other lists keep
                        // the BindingList defaults they were created with.
                        this.Data.AllowEdit = true;
                        this.Data.AllowNew = true;
                        this.Data.AllowRemove = true;
                        // With RaiseListChangedEvents false, the BindingList adds and removes rows
                        // without raising ListChanged, so bound views are not told about them. A
                        // view only refreshes once the flag is set back or ResetBindings is
                        // called.
                        this.Data.RaiseListChangedEvents = false;
                    }

                    // Called only after all lists exist and all panels are collapsed, and inside
                    // the same dispatcher call, so it runs on the UI thread.
                    this.ComboBoxIndicesInit();
                
                    // The table is built on every Open, so it holds the lists just created above
                    // and not those of an earlier Open.
                    { 
                        // Maps keys 0 to 16 onto the AJ71 lists so a list can be picked by number.
                        // For example, key 5 yields DataPlvcAj71_05. A key outside 0 to 16 is not
                        // in the table, so the indexer throws KeyNotFoundException for it, while
                        // TryGetValue returns false.
                        this.dictProtocolAj71 = new System.Collections.Generic.Dictionary<int, System.ComponentModel.BindingList<ListElementAj71Base>>()
                        {
                            { 0, this.DataPlvcAj71_00 },
                            { 1, this.DataPlvcAj71_01 },
                            { 2, this.DataPlvcAj71_02 },
                            { 3, this.DataPlvcAj71_03 },
                            { 4, this.DataPlvcAj71_04 },
                            { 5, this.DataPlvcAj71_05 },
                            { 6, this.DataPlvcAj71_06 },
                            { 7, this.DataPlvcAj71_07 },
                            { 8, this.DataPlvcAj71_08 },
                            { 9, this.DataPlvcAj71_09 },
                            { 10, this.DataPlvcAj71_10 },
                            { 11, this.DataPlvcAj71_11 },
                            { 12, this.DataPlvcAj71_12 },
                            { 13, this.DataPlvcAj71_13 },
                            { 14, this.DataPlvcAj71_14 },
                            { 15, this.DataPlvcAj71_15 },
                            { 16, this.DataPlvcAj71_16 },
                        };
                    }

                    // Unlike the list table, the visibility table is built only while the field is
                    // null, which in the code shown means on the first Open. A later Open keeps
                    // the existing table as it is.
                    if (this.dictVisibilityAj71 == null)
                    { 
                        // Visibility is an enum and therefore a value type, so each entry is a
                        // copy of the property's value at this moment (Collapsed, as set above)
                        // and not a link to the property. Later changes to VisibilityPlvcAj71_xx
                        // do not show up in this table, and writing an entry does not change a
                        // property.
                        this.dictVisibilityAj71 = new System.Collections.Generic.Dictionary<int, System.Windows.Visibility>()
                        {
                            { 0, this.VisibilityPlvcAj71_00 },
                            { 1, this.VisibilityPlvcAj71_01 },
                            { 2, this.VisibilityPlvcAj71_02 },
                            { 3, this.VisibilityPlvcAj71_03 },
                            { 4, this.VisibilityPlvcAj71_04 },
                            { 5, this.VisibilityPlvcAj71_05 },
                            { 6, this.VisibilityPlvcAj71_06 },
                            { 7, this.VisibilityPlvcAj71_07 },
                            { 8, this.VisibilityPlvcAj71_08 },
                            { 9, this.VisibilityPlvcAj71_09 },
                            { 10, this.VisibilityPlvcAj71_10 },
                            { 11, this.VisibilityPlvcAj71_11 },
                            { 12, this.VisibilityPlvcAj71_12 },
                            { 13, this.VisibilityPlvcAj71_13 },
                            { 14, this.VisibilityPlvcAj71_14 },
                            { 15, this.VisibilityPlvcAj71_15 },
                            { 16, this.VisibilityPlvcAj71_16 },
                        };
                    }

                }));
        }

        /// <summary>
        /// Beendet die Empfangsthreads
        /// </summary>
        protected override void Close() {

            // The "start" marker shows when shutdown of this Id began. The steps below run in a
            // fixed order: connection, then protocols, then queues, then the base class.
            Log.Debug("Id(" + this.Id + ") start");

            // Disconnect runs before any protocol is stopped or unsubscribed.
            this.Disconnect();

            // The null check lets Close run when no inbound table was ever set up, or when an
            // earlier Close has already set it to null.
            if (this.dictPlvcDataInProtocolAj71 != null)
            {
                // Each inbound protocol is detached the same way: first this instance is removed
                // as a publisher, then the handler is unsubscribed, and only then is the protocol
                // stopped.
                foreach (System.Collections.Generic.KeyValuePair<int, LANRITRO.IO.Protocols.AJ71.ProtocolAj71> keyValuePair in this.dictPlvcDataInProtocolAj71)
                {
                    // The cast passes this instance under the IDataInEventPublisher interface it
                    // implements, which matches the type the protocol keeps publishers as.
                    keyValuePair.Value.RemoveEventPublisher((LANRITRO.IO.Interfaces.IDataInEventPublisher)this);
                    // After this, events the protocol raises no longer call
                    // EventHandler_ProtocolAj71_DataInEvent on this instance. Removing a handler
                    // that is not attached has no effect.
                    keyValuePair.Value.DataInEvent -= this.EventHandler_ProtocolAj71_DataInEvent;

                    // Stop comes after the unsubscribe, so anything the protocol raises while
                    // stopping does not reach this instance.
                    keyValuePair.Value.Stop();
                }

                // The table is emptied and then set to null. A second Close skips this block, and
                // code that tests the field for null treats the inbound side as gone.
                this.dictPlvcDataInProtocolAj71.Clear();
                this.dictPlvcDataInProtocolAj71 = null;
            }

            // The outbound table is handled in the same way. Its protocols were also subscribed to
            // DataInEvent with the same handler, so they are unsubscribed here too.
            if (this.dictPlvcDataOutProtocolAj71 != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<int, LANRITRO.IO.Protocols.AJ71.ProtocolAj71> keyValuePair in this.dictPlvcDataOutProtocolAj71)
                {
                    keyValuePair.Value.RemoveEventPublisher((LANRITRO.IO.Interfaces.IDataInEventPublisher)this);
                    keyValuePair.Value.DataInEvent -= this.EventHandler_ProtocolAj71_DataInEvent;

                    // Each outbound protocol is stopped only after this instance has been removed
                    // from it.
                    keyValuePair.Value.Stop();
                }

                // Like the inbound table, this one is emptied and nulled, so repeated calls to
                // Close stay harmless.
                this.dictPlvcDataOutProtocolAj71.Clear();
                this.dictPlvcDataOutProtocolAj71 = null;
            }

            // The null-conditional operator skips a queue that was never created. An existing
            // queue is emptied, and any entries still waiting in it are dropped without being
            // processed.
            this.queueDataIn?.Clear();
            this.queueStatus?.Clear();

            // base.Close runs last, after this class has released its own connection, protocols
            // and queues.
            base.Close();
        }
    }
}

#pragma warning restore 1591
