/*
 * Enumerates three language codes: DE, EN and CN.
 */
using Prism.Ioc;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

public enum Language
{
  DE,
  EN,
  CN
}
