/*
 * Contract for elements that expose an active flag and an event for its changes.
 */
using System;

namespace MelriVan.Common
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
