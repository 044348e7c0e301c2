/*
 * Picks the drawing section for each list cell by its column's name: "level", "mark" and "flag"
 * get their own sections, any other column the plain CellSection.
 */
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Views.EventLogs
{
  public class MySectionFactory : SectionFactory
  {
    public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
    {
      switch (hcs.Column.Name)
      {
        case "level":
          return new LevelCellSection(host, hcs, item);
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
