/*
 * A control that validates its text as the user types; a view model handed it through IValidationableVM.SetValidator can validate it and read its errors.
 */
namespace Lanterex.Windows.Controls
{
    using System.Collections.Generic;

    public interface ILiveValidationable
    {
        bool HasErrors { get; }

        IEnumerable<string> Errors { get; }

        bool Validate();

        void SuspendErrors(bool stopTimer = true);

        void ResumeErrors();
    }
}
