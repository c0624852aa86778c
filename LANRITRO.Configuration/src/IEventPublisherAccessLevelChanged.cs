/*
 * Declares one event that implementers raise when an access level changes.
 */
using System;

namespace LANRITRO.Configuration
{
	public interface IEventPublisherAccessLevelChanged
	{
		/// <summary>
		/// Plain EventHandler, so no level value travels with the event.
		/// </summary>
		event EventHandler AccessLevelChanged;
	}
}
