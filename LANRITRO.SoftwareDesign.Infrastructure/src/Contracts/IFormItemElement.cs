/*
 * A single form field: header, FormDataType, untyped value, read-only flag, sub-info and watermark
 * text, plus double-valued minimum and maximum limits and large and small change steps.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IFormItemElement
{
    string Header { get; set; }
    FormDataType DataType { get; set; }
    object Value { get; set; }
    bool IsReadOnly { get; set; }
    string SubInfo { get; set; }
    string Watermark { get; set; }
    double Maximum { get; set; }
    double Minimum { get; set; }
    double LargeChange { get; set; }
    double SmallChange { get; set; }
}
