/*
 * Describes a plug-in by identity metadata and the types supplying its interface, tree item and
 * menu.
 */
using System;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.PlugIn
{
	public interface IIsVisualToolPlugIn : IInitializeable
	{
        string FriendlyName { get; }
		string Guid { get; }
		string Version { get; }
		/// <summary>
		/// Nullable, so a build date may be absent.
		/// </summary>
		DateTime? BuildDate { get; }
		Type UserInterface { get; }
		Type TreeItem { get; }
		Type Menu { get; }
	}
}
