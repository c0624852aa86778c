/*
 * Exposes one ParameterRecordModel for binding. Each parameter property reads and writes the
 * model's record directly and raises a change notification. The derived properties
 * ParameterIsNumber and IsReadOnlyParameter are re-raised when the property they depend on
 * changes. The shown value lives in a DataValueViewModel created on the first SetParameterValue,
 * which also writes the value into the record. Device reads go through the model.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Models;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using System;


namespace LANRITRO.IOLink.Tool.Modules.Parameterise.ViewModels
{
    /// <summary>
    /// View model for the parameter records.
    /// </summary>
    public class ParameterRecordViewModel : ViewModelBase
    {
        // Fields
        // =============================================================================================
        public ParameterRecordModel Model { get; }

        private readonly IAppSettingsService settingsService;

        /// <summary>
        /// Kept so it can be handed to the DataValueViewModel when SetParameterValue first creates
        /// it.
        /// </summary>
        private readonly ILoggerFactory loggerFactory;

        private readonly ILogger logger;

        private bool isVisible;
        private string menuTopName;
        private string menuSubName;

        private DataValueViewModel dataValue;

        // Properties
        // ============================================================================================
        public bool IsVisible
        {
            get => this.isVisible;
            set => this.SetProperty(ref this.isVisible, value);
        }

        public string MenuTopName
        {
            get => this.menuTopName;
            set => this.SetProperty(ref this.menuTopName, value);
        }

        public string MenuSubName
        {
            get => this.menuSubName;
            set => this.SetProperty(ref this.menuSubName, value);
        }

        public ushort Index
        {
            get => (ushort)Model.ParRecord.Index; set 
            {
                Model.ParRecord.Index = value;
                this.RaisePropertyChanged();
            }
        }

        public byte SubIndex
        {
            // Narrows the record's subindex to a byte on every read of this property.
            get => (byte)Model.ParRecord.Subindex;
            set { Model.ParRecord.Subindex = value;
                this.RaisePropertyChanged();
            }
        }

        public string ParameterName
        {
            get => Model.ParRecord.ParameterName;
            set { Model.ParRecord.ParameterName = value;
                this.RaisePropertyChanged();
            }
        }

        public string ParameterId
        {
            get => Model.ParRecord.ParameterId;
            set { Model.ParRecord.ParameterId = value;
                this.RaisePropertyChanged();
            }
        }

        public string ParameterDataTypeName
        {
            get => Model.ParRecord.ParameterDataTypeName;
            set { Model.ParRecord.ParameterDataTypeName = value;
                this.RaisePropertyChanged();
                // Raised here because ParameterIsNumber is computed from this name and has no
                // setter of its own.
                RaisePropertyChanged(nameof(this.ParameterIsNumber));
            }
        }

        /// <summary>
        /// For example, "IntegerT" and "UIntegerT" give true, "StringT" gives false, and a null
        /// type name gives null.
        /// </summary>
        public bool? ParameterIsNumber => this.ParameterDataTypeName?.ToLower()?.Contains("integer");

        public int ParameterLength
        {
            get => Model.ParRecord.ParameterLength;
            set { Model.ParRecord.ParameterLength = value;
                this.RaisePropertyChanged();
            }
        }

        public string ParameterDescription
        {
            get => Model.ParRecord.ParameterDescription;
            set { Model.ParRecord.ParameterDescription = value;
                this.RaisePropertyChanged();
            }
        }

        public string ParameterRights
        {
            get => Model.ParRecord.ParameterRights;
            set { Model.ParRecord.ParameterRights = value;
                // IsReadOnlyParameter is computed from the rights string, so it is re-raised
                // whenever the rights change.
                this.RaisePropertyChanged(nameof(this.IsReadOnlyParameter));
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Writable only if the rights contain a 'w' in either case: "rw" gives false and "ro"
        /// gives true. ParameterRights must not be null when this is read.
        /// </summary>
        public bool IsReadOnlyParameter => !this.ParameterRights.ToLower().Contains('w');

        public object ParameterLow
        {
            get => Model.ParRecord.ParameterLow;
            set { Model.ParRecord.ParameterLow = value;
                this.RaisePropertyChanged();
            }
        }

        public object ParameterUp
        {
            get => Model.ParRecord.ParameterUp;
            set { Model.ParRecord.ParameterUp = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Read through DataValue, so SetParameterValue must have run at least once before this is
        /// read.
        /// </summary>
        public string ValToolTip => this.DataValue.ValToolTip;

        public DataValueViewModel DataValue
        {
            get => this.dataValue;
            set => this.SetProperty(ref this.dataValue, value);
        }

        // Constructors
        // ============================================================================================
        public ParameterRecordViewModel(IAppSettingsService settingsService, ILoggerFactory loggerFactory)
        {
            this.loggerFactory = loggerFactory;
            this.logger = loggerFactory.CreateLogger(this.GetType().Name);
            // Each view model owns a fresh model with an empty record. The property setters below
            // fill that record.
            this.Model = new ParameterRecordModel();
            this.settingsService = settingsService;
            this.IsVisible = true;
        }

        // Methods
        // =============================================================================================
        public void SetParameterValue(object val)
        {
            // On the first call, the value view model is built from the model and the initial
            // value.
            if (this.DataValue == null)
            {
                this.DataValue = new DataValueViewModel(this.Model, val, this.settingsService, this.loggerFactory);
            }
            else
            {
                // Assigns only when the value differs. When CellValue is null, ?. gives null, ??
                // turns that into false, and the negation makes the condition true, so the value
                // is assigned.
                if (!(this.DataValue.CellValue?.Equals(val) ?? false))
                    this.DataValue.CellValue = val;
            }
            // Keeps the record's stored value in step with what is shown. The polling loop in
            // ParameterListModel compares its device reads against this field.
            Model.ParRecord.ParameterValue = val;
        }


        /// <summary>
        /// Opens the device and returns whatever the model reads, including the exception for an
        /// unknown data type name.
        /// </summary>
        public object ReadParameterValueFromDevice(LANRITRO.IOLink.Tool.Hardware.Interface.IDevice device)
        {
            return this.Model.ReadValueWithDataType(device);
        }
    }
}
