/*
 * View model for one parameter value cell. It shows CellValue as text, in decimal or hex depending
 * on IsHex, and shows the other form as the tooltip. The ValText setter parses and range-checks
 * the typed text through GetValueFromString, then writes the value to the device under the
 * settings service's ActualizeLock write lock and clears errors. Each parse, length or range
 * failure goes through SetError, which records the message for INotifyDataErrorInfo bindings and
 * logs it, then throws so the write is skipped. Only the type names StringT, IntegerT and
 * UIntegerT are converted; any other name records an error and throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LANRITRO.Extensions;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Prism.Mvvm;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.ViewModels;

public class DataValueViewModel : ViewModelBase, INotifyDataErrorInfo
{
	private readonly IAppSettingsService settingsService;
	private readonly Models.ParameterRecordModel model;
	private readonly ILogger logger;
	private string valText;
	private bool isHex;
	/// <summary>
	/// Holds a boxed value whose type depends on the data type: string for StringT, long for
	/// IntegerT and ulong for UIntegerT, as the casts in ObjValueToStringHex require.
	/// </summary>
	private Object cellValue;

	/// <summary>
	/// the value text (can be hex or integer depending CellValue and IsHex)
	/// </summary>
	public string ValText
	{
		get
		{
			return GetValText();
		}
		set
		{
			// Parsing runs before the lock is taken, so invalid input throws with the error
			// already set, the lock is never entered, nothing is written and CellValue keeps its
			// previous value.
			var inputValue = GetValueFromString(value);
			try
			{
				// Holding the write lock keeps the device write and the cell update from
				// overlapping with other holders of ActualizeLock.
				this.settingsService.ActualizeLock.EnterWriteLock();//lock actualizing
				model.WriteValueWithDataType(settingsService.GetDeviceOrNull(), inputValue);
				logger.LogInformation($"Value has been written to Device: {model.ParRecord.ParameterName}: {value.ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")}");
				SetProperty(ref valText, value);
				// The parsed value is stored rather than the text, so input such as "0x1F" is
				// shown again in decimal or hex according to IsHex the next time ValText is read.
				this.CellValue = inputValue;
				this.ErrorsContainer.ClearErrors();
				this.HasErrors = ErrorsContainer.HasErrors;
				this.ErrorCount = ErrorsContainer.ErrorCount;
				this.RaiseErrorsChanged(nameof(ValText));
			}
			finally
			{
				this.settingsService.ActualizeLock.ExitWriteLock();//release actualizing
				// This is raised even when the device write throws, so the binding reads ValText
				// again from the unchanged CellValue and the rejected text is replaced.
				RaisePropertyChanged(nameof(ValText));
				RaisePropertyChanged(nameof(HasErrors));
			}
		}
	}

	/// <summary>
	/// tooltip (shows alternative representation as ValText)
	/// </summary>
	public string ValToolTip
	{
		get
		{
			return GetValTooltip();
		}
	}

	public int ParameterLength
	{
		get
		{
			return model.ParRecord.ParameterLength;
		}
	}

	/// <summary>
	/// Returns null when the type name is null. Otherwise it is true for any name containing
	/// "integer" in any case, which covers both IntegerT and UIntegerT.
	/// </summary>
	public bool? ParameterIsNumber
	{
		get
		{
			//check if name contains integer
			return this.model.ParRecord.ParameterDataTypeName?.ToLower()?.Contains("integer");
		}
	}

	public string DataTypeName
	{
		get
		{
			return this.model.ParRecord.ParameterDataTypeName;
		}
	}

	/// <summary>
	/// show the T value as Hex
	/// </summary>
	public bool IsHex
	{
		get
		{
			return isHex;
		}

		set
		{
			SetProperty(ref isHex, value);
		}
	}

	public bool IsInputVal
	{
		get
		{
			// The check is case-insensitive, so any 'w' or 'W' in the rights string makes the cell
			// editable.
			return model.ParRecord.ParameterRights.ToLower().Contains('w');
		}
	}

	public object CellValue
	{
		get
		{
			return cellValue;
		}

		set
		{
			SetProperty(ref cellValue, value);
			// ValText and ValToolTip are both computed from CellValue, so both are raised again
			// after every change.
			RaisePropertyChanged(nameof(ValText));
			RaisePropertyChanged(nameof(ValToolTip));
		}
	}

	public Object ParameterLow
	{
		get
		{
			return model.ParRecord.ParameterLow;
		}
	}

	public Object ParameterUp
	{
		get
		{
			return model.ParRecord.ParameterUp;
		}
	}

	public DataValueViewModel(Models.ParameterRecordModel model, Object val, IAppSettingsService settingsService, ILoggerFactory loggerFactory)
	{
		logger = loggerFactory.CreateLogger(GetType().Name);
		this.settingsService = settingsService;
		this.model = model;
		// Assigning through the property raises the change notifications, so the initial value
		// appears in bindings.
		this.CellValue = val;
	}

	#region validation

	private LANRITRO.SoftwareDesign.Infrastructure.Mvvm.ErrorsContainer<string> errorsContainer;
	private LANRITRO.SoftwareDesign.Infrastructure.Mvvm.ErrorsContainer<string> ErrorsContainer
	{
		get
		{
			// The container is created on first use and reports each change back through
			// RaiseErrorsChanged.
			return errorsContainer ?? (errorsContainer = new LANRITRO.SoftwareDesign.Infrastructure.Mvvm.ErrorsContainer<string>(RaiseErrorsChanged));
		}
	}

	private void RaiseErrorsChanged(string propertyName)
	{
		this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
	}

	public bool HasErrors
	{
		get;
		private set;
	}

	public int ErrorCount
	{
		get;
		private set;
	}

	public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

	public IEnumerable GetErrors(string propertyName)
	{
		return this.ErrorsContainer.GetErrors(propertyName);
	}

	#endregion

	#region Private

	/// <summary>
	/// returns the correct Val-Text (as Hex or as string)
	/// </summary>
	/// <returns></returns>
	private string GetValText()
	{
		// Each read refreshes the valText cache from CellValue, so SetProperty in the setter
		// compares against the current display string.
		return valText = ObjValueToStringHex(this.IsHex, this.CellValue);
	}

	/// <summary>
	/// returns tooltip
	/// </summary>
	/// <returns></returns>
	private string GetValTooltip()
	{
		// The tooltip uses the opposite form to ValText. For UIntegerT with length 8 holding 200
		// and IsHex false, ValText is "200" and the tooltip is "0xC8".
		return ObjValueToStringHex(!this.IsHex, this.CellValue);
	}

	/// <summary>
	/// converts dataType and value to string
	/// </summary>
	/// <param name="asHex"></param>
	/// <param name="dataValue"></param>
	/// <returns></returns>
	private string ObjValueToStringHex(bool asHex, object dataValue)
	{
		var result = string.Empty;

		if (dataValue is not null)
		{
			switch (DataTypeName)
			{
				case "StringT": { result = dataValue as string; break; }
				// A boxed value of any other integer type fails these unboxing casts with
				// InvalidCastException.
				case "IntegerT": { result = SignedToStringHex(asHex, (long)dataValue, ParameterLength); break; }
				case "UIntegerT": { result = UnsignedToStringHex(asHex, (ulong)dataValue, ParameterLength); break; }
				// Reaching this branch from a property getter means that reading ValText or
				// ValToolTip for such a parameter throws.
				default: { SetError(nameof(ValText), $"Input Error:{model.ParRecord.ParameterName}: Unknown type ({DataTypeName}) - no conversion implemented!"); throw new Exception($"{model.ParRecord.ParameterName}: Unknown type ({DataTypeName}) - no conversion implemented!"); }
			}
		}

		return result;
	}

	/// <summary>
	/// converts datatype and string value to unknown object , which must be convert to 
	/// </summary>
	/// <param name="stringValue"></param>
	/// <returns></returns>
	/// <exception cref="ArgumentException"></exception>
	private Object GetValueFromString(string stringValue)
	{
		switch (DataTypeName)
		{
			case "StringT":
				{
					// The length is counted in characters and checked against ParameterLength.
					if (stringValue.Length > this.ParameterLength)
					{
						SetError(nameof(ValText), $"Input Error: {this.model.ParRecord.ParameterName}: Parameter-Value is a to long string (max.Characters: {this.ParameterLength}) -  Length is: {stringValue.Length}");
						throw new ArgumentException($"{this.model.ParRecord.ParameterName}: Parameter-Value is a to long string (max.Characters: {this.ParameterLength}) -  Length is: {stringValue.Length}");
					}
					return stringValue;
				}
			case "IntegerT":
				{
					var valueS = GetSignedValueFromString(stringValue);
					// The bounds are unboxed as long here, and as ulong for UIntegerT below, so
					// ParameterLow and ParameterUp must hold boxed values of exactly that type.
					if (!valueS.IsBetween((long)(this.ParameterLow), (long)(this.ParameterUp)))
					{
						SetError(nameof(ValText), $"{model.ParRecord.ParameterName}: Parameter-Value is not in Range {this.ParameterLow} : {this.ParameterUp}");
						throw new ArgumentException($"{this.model.ParRecord.ParameterName}: Parameter-Value is not in Range {this.ParameterLow} : {this.ParameterUp}");
					}
					return valueS;
				}
			case "UIntegerT":
				{
					var valueU = GetUnsignedValueFromString(stringValue);
					if (!valueU.IsBetween((ulong)(this.ParameterLow), (ulong)(this.ParameterUp)))
					{
						SetError(nameof(ValText), $"Input Error: {this.model.ParRecord.ParameterName}: Parameter-Value is not in Range {this.ParameterLow} : {this.ParameterUp}");
						throw new ArgumentException($"{this.model.ParRecord.ParameterName}: Parameter-Value is not in Range {this.ParameterLow} : {this.ParameterUp}");
					}
					return valueU;
				}
			default: { SetError(nameof(ValText), $"Input Error: {model.ParRecord.ParameterName}: Unknown type ({DataTypeName}) - no conversion implemented!"); throw new Exception($"{model.ParRecord.ParameterName}: Unknown type ({DataTypeName}) - no conversion implemented!"); }
		}
	}

	private void SetError(string propertyName, string errorDescription)
	{
		// This replaces any earlier message for the property with this single one. HasErrors and
		// ErrorCount are then copied from the container so bindings to them update.
		this.ErrorsContainer.SetErrors(propertyName, new List<string> { errorDescription });
		this.HasErrors = ErrorsContainer.HasErrors;
		this.ErrorCount = ErrorsContainer.ErrorCount;
		logger.LogError(errorDescription);
		RaisePropertyChanged(propertyName);
		RaiseErrorsChanged(propertyName);
		RaisePropertyChanged(nameof(HasErrors));
	}

	/// <summary>
	/// returns string value depending hex
	/// </summary>
	/// <param name="hex"></param>
	/// <param name="value"></param>
	/// <param name="length"></param>
	/// <returns></returns>
	public static string SignedToStringHex(bool hex, long value, int length)
	{
		// l is the number of hex digits needed for length, rounded up. For example, length 12
		// gives 15/4 = 3, so -1, formatted as "FFFFFFFFFFFFFFFF", is shown as "0xFFF", keeping
		// only the last three digits.
		var l = (length + 3) / 4;
		var readValueAsHex = value.ToString("X16");
		return hex ? "0x" + readValueAsHex[^l..] : value.ToString();
	}

	/// <summary>
	/// returns string value depending hex
	/// </summary>
	/// <param name="hex"></param>
	/// <param name="value"></param>
	/// <param name="length"></param>
	/// <returns></returns>
	public static string UnsignedToStringHex(bool hex, ulong value, int length)
	{
		// For example, length 8 gives 11/4 = 2, so 200, formatted as "00000000000000C8", is shown
		// as "0xC8".
		var l = (length + 3) / 4;
		var readValueAsHex = value.ToString("X16");
		return hex ? "0x" + readValueAsHex[^l..] : value.ToString();
	}

	/// <summary>
	/// converts string value to parameter-value
	/// </summary>
	/// <param name="text"></param>
	private long GetSignedValueFromString(string text)
	{
		// Surrounding whitespace is trimmed first, so empty or whitespace-only input is rejected
		// as a null value. "0x1F" and "1Fh" are both parsed as hex, giving 31.
		var inputValue = text.Trim();
		long valueS;
		if (inputValue.Length > 0)
		{
			var numberstyle = GetNumberStyle(inputValue);
			var digits = GetNumberString(inputValue);

			try
			{
				// Format and overflow failures from the parser become an error on ValText plus an
				// ArgumentException that carries the parser's message.
				valueS = long.Parse(digits, numberstyle);
			}
			catch (Exception ex)
			{
				SetError(nameof(ValText), "Input Error: " + model.ParRecord.ParameterName + ": Parameter - Value: " + ex.Message);
				throw new ArgumentException(model.ParRecord.ParameterName + ": Parameter-Value: " + ex.Message);
			}
		}
		else
		{
			SetError(nameof(ValText), "Input Error: " + model.ParRecord.ParameterName + ": Parameter-Value:  null Value");
			throw new ArgumentException(model.ParRecord.ParameterName + ": Parameter-Value:  null Value");
		}
		return valueS;
	}

	/// <summary>
	/// converts string value to parameter-value
	/// </summary>
	/// <param name="text"></param>
	private ulong GetUnsignedValueFromString(string text)
	{
		// The steps match the signed parser. A negative number such as "-1" is accepted by the
		// Integer style but fails ulong.Parse, and is reported like any other parse error.
		var inputValue = text.Trim();
		ulong valueU;

		if (inputValue.Length > 0)
		{
			var numberstyle = GetNumberStyle(inputValue);
			var digits = GetNumberString(inputValue);

			try
			{
				valueU = ulong.Parse(digits, numberstyle);
			}
			catch (Exception ex)
			{
				SetError(nameof(ValText), "Input Error: " + model.ParRecord.ParameterName + ": Parameter-Value: " + ex.Message);
				throw new ArgumentException(model.ParRecord.ParameterName + ": Parameter-Value: " + ex.Message);
			}
		}
		else
		{
			SetError(nameof(ValText), "Input Error: " + model.ParRecord.ParameterName + ": Parameter-Value:  null Value");
			throw new ArgumentException(model.ParRecord.ParameterName + ": Parameter-Value:  null Value");
		}
		return valueU;
	}

	/// <summary>
	/// detect the numbervalue as string (to prevent wrong string-2-long conversion
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	private static System.Globalization.NumberStyles GetNumberStyle(string str)
	{
		// Both markers are matched case-insensitively, so "0X10" and "10H" are also read as hex.
		// Text with neither marker is parsed as a decimal with an optional sign.
		return (str.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) || str.EndsWith("h", StringComparison.CurrentCultureIgnoreCase)) ? System.Globalization.NumberStyles.HexNumber : System.Globalization.NumberStyles.Integer;
	}

	/// <summary>
	/// remove 0x and h in numberstring to prevent wrong string-2-long conversion
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	private static string GetNumberString(string str)
	{
		// This strips the marker that GetNumberStyle detected: "0x1F" and "1Fh" both become "1F".
		// When both markers are present the prefix wins, so "0x1Fh" keeps its h and then fails hex
		// parsing.
		return str.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase)
			? str[2..]
			: str.EndsWith("h", StringComparison.CurrentCultureIgnoreCase)
				? str[..^1]
				: str;
	}

	#endregion
}
