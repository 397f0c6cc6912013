using RENRILIA.EDIDManager.II.Enums;

namespace RENRILIA.EDIDManager.II.Validation
{
    public class EDIDValidationResult
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RENRILIA.EDIDManager.II.Validation.EDIDValidationResult"/> class.
        /// </summary>
        /// <param name="isValid">If set to <c>true</c> is valid.</param>
        /// <param name="mismatchType">Mismatch type.</param>
        public EDIDValidationResult(bool isValid, MismatchTypes mismatchType)
        {
            IsValid = isValid;
            MismatchType = mismatchType;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets a value indicating whether this <see cref="RENRILIA.EDIDManager.II.Validation.EDIDValidationResult"/> is valid.
        /// </summary>
        /// <value><c>true</c> if is valid; otherwise, <c>false</c>.</value>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the type of the mismatch.
        /// </summary>
        /// <value>The type of the mismatch.</value>
        public MismatchTypes MismatchType { get; private set; }
        #endregion
    }
}
