/*
 * Defines the XML shapes of a parameter file, a per-parameter model that reads and writes one
 * device parameter over ISDU, and a list model that polls every registered parameter in the
 * background. ReadAllParametersAsync starts an endless loop. Each pass holds ParListLock for
 * reading across the whole list and holds the settings service's ActualizeLock for writing around
 * each single device read. A read value that differs from the stored one is written into the
 * record and published as a SetParameterValueEvent, so subscribers hear only about changes.
 * AddParameterModel and ClearParameterModels take no lock, so changes that can overlap a pass need
 * ParListLock's write lock around them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using LANRITRO.IOLink.IODDReader;
using System.Threading.Tasks;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using System.Threading;
using Prism.Events;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.Models
{
    /// <summary>
    /// Root of a parameter file. The vendor and product fields are attributes on the root, and
    /// because the array carries XmlElement, each entry is a repeated Parameter element directly
    /// under the root with no wrapping list element.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ParameterFileModel
    {
        [XmlElement("Parameter")]
        public ParameterListParameter[] ParameterInFile { get; set; }
        [XmlAttribute]
        public string VendorName { get; set; }
        [XmlAttribute]
        public string VendorId { get; set; }
        [XmlAttribute]
        public string ProductName { get; set; }
        [XmlAttribute]
        public string ProductId { get; set; }
        public ParameterFileModel()
        {
        }
    }

    /// <summary>
    /// One parameter entry, stored entirely as attributes. Index is a ushort and SubIndex a byte,
    /// while the value is always kept as text.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class ParameterListParameter
    {
        [XmlAttribute]
        public ushort Index { get; set; }
        [XmlAttribute]
        public byte SubIndex { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string VariablenId { get; set; }
    }

    public class ParameterListModel
    {
        private readonly IAppSettingsService settingsService;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;
        /// <summary>
        /// Public so that code outside this class can take the write lock when it changes the list
        /// while the polling loop enumerates it under the read lock.
        /// </summary>
        public ReaderWriterLockSlim ParListLock = new ReaderWriterLockSlim();

        private readonly System.Collections.Generic.List<ParameterRecordModel> parameterModelsList = new System.Collections.Generic.List<ParameterRecordModel>();

        /// <summary>
        /// Polling passes run only while this is true and the settings report a connection;
        /// otherwise the loop just sleeps.
        /// </summary>
        public bool ParameterIsNavigated { get; set; } = true;

        public ParameterListModel(IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator)
        {
            this.settingsService = settingsService;
            this.eventAggregator = eventAggregator;
            this.logger = loggerFactory.CreateLogger(GetType().Name);
        }

        public void AddParameterModel(ParameterRecordModel model)
        {
            this.parameterModelsList.Add(model);
        }

        public void ClearParameterModels()
        {
            this.parameterModelsList.Clear();
        }

        /// <summary>
        /// Runs the polling loop on a thread-pool task and returns to the caller at the await.
        /// Because the loop never exits, the awaited task never completes and nothing after the
        /// await runs.
        /// </summary>
        public async void ReadAllParametersAsync()
        {
            var task = new Task(() =>
            {
                this.InnerReadAllParameters();
            });
            task.Start();
            await task;
        }

        private void InnerReadAllParameters()
        {
            // Waits 3000 ms before the first pass. After that, passes repeat every 800 ms, or 900
            // ms after a lost device.
            Thread.Sleep(3000);
            while (true)
            { 
                var sleepTime = 800;
                if (settingsService.Connection && this.ParameterIsNavigated)
                {
                    try
                    {
                        this.ParListLock.EnterReadLock();
                        foreach (var par in this.parameterModelsList)
                        {
                            // Checked again for each parameter, so a disconnect ends the pass
                            // early instead of failing on every remaining read.
                            if (!settingsService.Connection)
                                break;
                            try
                            {
                                // Held for exactly one device read, so other users of
                                // ActualizeLock can get the device between parameters rather than
                                // waiting for the whole pass.
                                settingsService.ActualizeLock.EnterWriteLock();
                                var val = par.ReadValueWithDataType(settingsService.GetDeviceOrNull());
                                // A null stored value always counts as a change. Otherwise
                                // object.Equals compares the boxed values, so a stored int 5
                                // against a read long 5 is also treated as a change and published.
                                if (par.ParRecord.ParameterValue == null || !par.ParRecord.ParameterValue.Equals(val))
                                {
                                    par.ParRecord.ParameterValue = val;
                                    this.eventAggregator.GetEvent<SetParameterValueEvent>().Publish(par);
                                }

                            }
                            catch (Exception e)
                            {
                                // If the device is still present, the failure is logged and the
                                // loop moves on to the next parameter. If the device is gone, the
                                // pass stops and the next one is delayed to 900 ms.
                                if (settingsService.GetDeviceOrNull() != null && settingsService.GetDeviceOrNull().IsPresent)
                                    logger.LogDebug($"{nameof(this.InnerReadAllParameters)}: {par.ParRecord.ParameterId}: {e.Message}");
                                else
                                {
                                    logger.LogDebug($"{nameof(this.InnerReadAllParameters)}: Error Device lost: {e.Message} ");
                                    sleepTime = 900;
                                    break;
                                }
                            }
                            finally
                            {
                                settingsService.ActualizeLock.ExitWriteLock();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.LogDebug($"{nameof(this.InnerReadAllParameters)}: Error: {e.Message}");
                    }
                    finally
                    {
                        // Paired with the EnterReadLock at the start of the try, so the read lock
                        // is released after every pass, including one ended by a break or an
                        // exception.
                        this.ParListLock.ExitReadLock();
                    }
                }
                Thread.Sleep(sleepTime);
            }
        }
    }

    public class ParameterRecordModel
    {
        public IoddVariableRecord ParRecord = new IoddVariableRecord();

        /// <summary>
        /// Opens the device, then reads the record's index and subindex as string, long or ulong,
        /// chosen by ParameterDataTypeName. With a null device, the three known types return null.
        /// Any other type name throws, and ParameterListModel catches and logs that per parameter.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Unused Parameter")]
        public object ReadValueWithDataType(IDevice Device)
        {
            Device?.Open();
            switch (this.ParRecord.ParameterDataTypeName)
            {
                case "StringT":
                    return Device?.ReadISDUParam<string>((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex);
                case "IntegerT":
                    return Device?.ReadISDUParam<long>((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex);
                case "UIntegerT":
                    return Device?.ReadISDUParam<ulong>((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex);
                default:
                    throw new Exception("Unknown type - no conversion implemented!");
            }
        }


        /// <summary>
        /// Uses the same type choice as the read method. For the integer types, a value that is not
        /// exactly a boxed long or ulong writes nothing and throws nothing.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Unused Parameter")]
        public void WriteValueWithDataType(IDevice Device, object value)
        {
            Device?.Open();
            switch (this.ParRecord.ParameterDataTypeName)
            {
                case "StringT":
                    var strValue = value as string;
                    // For strings, ParameterLength is passed unchanged as the length, whereas the
                    // integer branches below treat it as a number of bits.
                    Device?.WriteISDUParam((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex, strValue, (int)this.ParRecord.ParameterLength);
                    break;
                case "IntegerT":
                    if (value is long)
                    {
                        var intValue = (long)value;
                        // (bits + 7) / 8 in integer division gives 8 bits → 1 byte, 12 and 16 → 2
                        // and 32 → 4.
                        Device?.WriteISDUParam((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex, intValue, (int)(this.ParRecord.ParameterLength + 7) / 8); // Bit -> Byte 
                    }
                    break;
                case "UIntegerT":
                    if (value is ulong)
                    {
                        var uIntValue = (ulong)value;
                        // For example, a ParameterLength of 24 bits gives (24 + 7) / 8 = 3 bytes,
                        // and 1 bit still gives 1 byte.
                        Device?.WriteISDUParam((ushort)this.ParRecord.Index, (ushort)this.ParRecord.Subindex, uIntValue, (int)(this.ParRecord.ParameterLength + 7) / 8); // Bit -> Byte 
                    }
                    break;
                default:
                    throw new Exception("Unknown type - no conversion implemented!");
            }
        }
    }

    /// <summary>
    /// Its payload is the whole model, so subscribers read the new value from
    /// ParRecord.ParameterValue.
    /// </summary>
    public class SetParameterValueEvent : PubSubEvent<ParameterRecordModel>
    {
    }

    public interface IParameterRecordModel
    {
        object ReadValueWithDataType(Hardware.Interface.IDevice Device);
        void WriteValueWithDataType(Hardware.Interface.IDevice Device, object value);
    }
}
