namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

/// <summary>
/// Header row of a list menu, above its items.
/// </summary>
public interface ISfListHeader : ISfListItemBase
{
}
