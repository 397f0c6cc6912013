using RENRILIA.Infrastructure.BaseClasses;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.Infrastructure.ViewModels.PopulationVM;

namespace RENRILIA.EDIDManager.II.Services
{
    public enum EDIDLibraryFolders { None, All, Downloads, LanterexFactoryDefault }
}
