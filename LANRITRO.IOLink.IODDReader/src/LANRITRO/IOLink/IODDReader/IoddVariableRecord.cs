/*
 * Flattens one IODD variable into a record of index, subindex, data type name, length, limits,
 * access rights, texts and id, filled from a device description either by index or by id. All
 * three initializers return whether a variable was found; only the index path writes placeholder
 * error values on a miss, while the other two leave the record unchanged.
 */
using System;

namespace LANRITRO.IOLink.IODDReader
{
    public class IoddVariableRecord
    {
        public ushort Index { get; set; }
        public byte Subindex { get; set; }
        public string? ParameterName { get; set; }
        public string? ParameterDataTypeName { get; set; }
        public int ParameterLength { get; set; }
        public string? ParameterDescription { get; set; }
        public string? ParameterRights { get; set; }
        public string? ParameterId { get; set; }
        public object? ParameterLow { get; set; }
        public object? ParameterUp { get; set; }
        public object? ParameterValue { get; set; }

        /// <summary>
        /// Subindex is stored before the lookup because InitilizeWithVariable never sets it. On a
        /// miss, Index, Subindex and errorString are kept so a caller can still show which address
        /// failed, and ParameterValue becomes the literal "Error"; on a hit ParameterValue is left
        /// untouched.
        /// </summary>
        public bool InitializeWithIndexSubindex(IDeviceDescription iodd, ushort index, byte subindex, string errorString = "Error")
        {
            Subindex = subindex;
            var variable = iodd.GetVariableOrNullByIndex(index);
            if (variable != null)
            {
                InitilizeWithVariable(iodd, variable);
            }
            else
            {
                Index = index;
                Subindex = subindex;
                ParameterName = errorString;
                ParameterValue = "Error";
            }
            return variable != null;
        }

        public bool InitializeWithId(IDeviceDescription iodd, string id)
        {
            return InitilizeWithVariable(iodd, iodd.GetVariableOrNullById(id));
        }

        public bool InitilizeWithVariable(IDeviceDescription iodd, Iodd.V1_1.VariableT? variable)
        {
            if (variable != null)
            {
                Index = variable.index;
                // The type name is the runtime class of the variable's data-type item, and the
                // length computed next feeds both limit calculations, so it must be set before
                // them.
                ParameterDataTypeName = variable.Item.GetType().Name;
                ParameterLength = IoddHelper.GetDefinedLengthOfValue(variable);
                ParameterRights = variable?.accessRights.ToString();
                ParameterLow = IoddHelper.GetLowerValue(variable, ParameterLength);
                ParameterUp = IoddHelper.GetUpperValue(variable, ParameterLength);
                ParameterDescription = iodd.GetTextByTextId(variable?.Description?.textId!);
                ParameterName = iodd.GetTextByTextId(variable?.Name?.textId!);
                ParameterId = variable.id;
            }
            return variable != null;
        }

    }
}
