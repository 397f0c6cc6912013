/*
 * Holds one read-only option, set once at construction, for whether contact mute is visible; it
 * defaults to false.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Contracts.Flags;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels.Flags
{
    public class ControlConfigViewFlags : IControlConfigViewFlags
    {
        public ControlConfigViewFlags(bool isContactMuteVisible = false)
        {
            IsContactMuteVisible = isContactMuteVisible;
        }

        public bool IsContactMuteVisible { get; }
    }
}
