/*
 * Exposes one flag telling whether the contact mute control is shown.
 */
using System;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Contracts.Flags
{
    public interface IControlConfigViewFlags
    {
        bool IsContactMuteVisible { get; }
    }
}
