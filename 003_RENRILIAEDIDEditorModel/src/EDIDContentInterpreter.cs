/*
 * Base interpreter whose virtual Interpret returns an empty string unless a subclass overrides it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class EDIDContentInterpreter : IEDIDContentInterpreter
    {
        #region IEDIDContentInterpreter Members

        public virtual string Interpret()
        {
            return string.Empty;
        }

        #endregion
    }
}
