/*
 * An immutable report row carrying one title. The report builders use it for indented section
 * headers and, with an empty string, for spacer rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  class TitleIndentedVM : ITitleIndentedVM
  {
    #region Constructors

    public TitleIndentedVM(string title)
    {
      _title = title;
    }

    #endregion

    #region Properties

    public string Title
    {
      get { return _title; }
    }

    #endregion

    #region Fields

    private readonly string _title;

    #endregion

  }
}
