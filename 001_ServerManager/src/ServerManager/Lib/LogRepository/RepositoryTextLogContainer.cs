/*
 * Holds the host, full path and container name of one text log. It is filled from a data row or a
 * binary stream, and it writes itself back to a stream in the same field order.
 */
using System.Data;
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Forms;
namespace ServerManager.Lib.LogRepository
{
	public class RepositoryTextLogContainer
  {
    public string Host;
    public string FullPath;
    public string Container;

    public RepositoryTextLogContainer()
    {
    }

    public RepositoryTextLogContainer(DataRow dr)
    {
      this.Host = (string)dr["host"];
      this.FullPath = (string)dr["fullPath"];
      // The container name comes from the row's tableName column. A DBNull value in any of these
      // three columns makes the string cast throw InvalidCastException.
      this.Container = (string)dr["tableName"];
    }

    #region Serialization

    /// <summary>
    /// Reads host, full path and container in the order SerializeOut writes them, so changing
    /// either order breaks reading back.
    /// </summary>
    public RepositoryTextLogContainer(BinaryReader br)
    {
      Host = br.ReadString();
      FullPath = br.ReadString();
      Container = br.ReadString();
    }
      
    public void SerializeOut(BinaryWriter bw)
    {
      bw.Write(Host);
      bw.Write(FullPath);
      bw.Write(Container);
    }    

    #endregion Serialization
    
  }
}
