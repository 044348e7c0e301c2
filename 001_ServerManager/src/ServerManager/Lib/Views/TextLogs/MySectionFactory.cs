using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Views.TextLogs
{
  /// <summary>
  /// Text log lists draw their "mark" and "flag" columns as icons; other columns are plain text.
  /// The names must match the Column names of BaseTextLogViewCtrl and TextLogCtrl.
  /// </summary>
  public class MySectionFactory : SectionFactory
  {
    public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
    {
      switch (hcs.Column.Name)
      {
        case "mark":
          return new MarkCellSection(host, hcs, item);
        case "flag":
          return new FlagCellSection(host, hcs, item);
        default:
          return new CellSection(host, hcs, item);
      }
    }
  }
}
