/*
 * Exposes the application's IServiceProvider, through which callers resolve services.
 */
using System;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IApplication
{
    IServiceProvider ServiceProvider { get; }
}
