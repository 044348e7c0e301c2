namespace ServerManager.Lib.Export
{
  /// <summary>
  /// One section of an HTML export template, e.g. the text between the GROUP_BY_HOST markers.
  /// StartTagPos/EndTagPos span the markers, StartPos/EndPos the text inside them (Value).
  /// A section that holds entries is split into HeaderValue, its odd and even EntrySections and
  /// FooterValue; Child is the section nested in it (e.g. the log groups inside a host group).
  /// </summary>
  public class HtmlSection
  {
    public SectionTagType SectionTagType;

    public int StartTagPos;
    public int StartPos;
    public int EndPos;
    public int EndTagPos;

    public string Value;
    public string HeaderValue;
    public string FooterValue;

    public HtmlSection Child;
    public HtmlSection[] EntrySections;

    public HtmlSection(SectionTagType sectionTagType)
    {
      this.SectionTagType = sectionTagType;
    }
  }
}
