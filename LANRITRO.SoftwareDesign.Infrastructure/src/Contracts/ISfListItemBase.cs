// Darstellung von Low-Level Objekten
namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

/// <summary>
/// Shared base: the shown content, fixed at creation.
/// </summary>
public interface ISfListItemBase
{
  object Content { get; init; }
}
