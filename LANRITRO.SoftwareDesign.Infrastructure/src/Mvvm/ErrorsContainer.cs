namespace LANRITRO.SoftwareDesign.Infrastructure.Mvvm;

/// <summary>
/// Validation errors by property name, for a view model that implements INotifyDataErrorInfo. Each
/// change of a property's errors is reported through the callback with the property's name.
/// </summary>
public class ErrorsContainer<T>
{
    private readonly Dictionary<string, List<T>> _errors = new();
    private readonly Action<string> _raiseErrorsChanged;

    public ErrorsContainer(Action<string> raiseErrorsChanged)
    {
        _raiseErrorsChanged = raiseErrorsChanged;
    }

    public bool HasErrors => _errors.Count > 0;

    /// <summary>Number of errors over all properties.</summary>
    public int ErrorCount => _errors.Values.Sum(errors => errors.Count);

    /// <summary>The property's errors; a null or empty name gives the errors of all properties.</summary>
    public IEnumerable<T> GetErrors(string propertyName) =>
        string.IsNullOrEmpty(propertyName) ? _errors.Values.SelectMany(errors => errors).ToList()
        : _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<T>();

    /// <summary>Replaces the property's errors; none clears them.</summary>
    public void SetErrors(string propertyName, IEnumerable<T> newErrors)
    {
        var errors = newErrors?.ToList() ?? new List<T>();
        if (errors.Count > 0)
            _errors[propertyName ?? string.Empty] = errors;
        else if (!_errors.Remove(propertyName ?? string.Empty))
            return;
        _raiseErrorsChanged(propertyName);
    }

    public void ClearErrors()
    {
        foreach (var propertyName in _errors.Keys.ToList())
            SetErrors(propertyName, null);
    }
}
