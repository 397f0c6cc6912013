/*
 * A view model that is handed the live-validating control bound to it as Validator.
 */
namespace Lanterex.Windows.Controls
{
    public interface IValidationableVM
    {
        void SetValidator(ILiveValidationable validator);
    }
}
