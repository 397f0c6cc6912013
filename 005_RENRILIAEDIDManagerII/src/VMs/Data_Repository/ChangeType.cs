/*
 * Tells whether a data repository change is an addition or a removal.
 */
using System.Windows;
using RENRILIA.Infrastructure.Interfaces;
using m = RENRILIA.EDIDEditor.Main;


namespace RENRILIA.EDIDManager.II.VMs.Data_Repository
{
    public enum ChangeType { Add, Remove }
}
