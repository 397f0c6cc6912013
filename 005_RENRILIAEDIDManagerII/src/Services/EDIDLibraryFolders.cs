/*
 * Lists EDID library folder choices: none, all, or one specific folder.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDManager.II.Services
{
    public enum EDIDLibraryFolders { None, All, Downloads, LanterexFactoryDefault }
}
