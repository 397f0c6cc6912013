/*
 * Exposes a maximum FRL rate label, and extends no other interface.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IHDMIVersion21SummaryVM
    {
        string MaxFRLRateLabel { get;  }
    }
}
