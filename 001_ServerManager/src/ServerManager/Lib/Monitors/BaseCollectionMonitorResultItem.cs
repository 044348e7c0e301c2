using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors {

  public class BaseCollectionMonitorResultItem:MonitorResult {

    public string Key;

    public BaseCollectionMonitorResultItem() { }

    public BaseCollectionMonitorResultItem(string key) {
      Key = key;
    }

    public BaseCollectionMonitorResultItem(string key,Exception ex) {
      Key = key;
      Exception = ex;
    }

    public BaseCollectionMonitorResultItem(string key,MonitorStates state,string message):
    base(state,message) {
      Key = key;
    }

    /// <summary>
    /// Use to create one from a DataRow.
    /// </summary>
    /// <param name="dr"></param>
    public BaseCollectionMonitorResultItem(DataRow dr):base(dr) {
      // we need the index after the base class reads in
      int iField = 5;
      // Index 5 is the first column after the fields the base DataRow constructor reads, so Key
      // must stay at this position in the query.
      Key = DBBase.GetString(dr,iField++);
    }

    public BaseCollectionMonitorResultItem(BinaryReader br):base(br) {
      // Key is read after the base fields, the same order SerializeOut writes them; changing
      // either side breaks stored streams.
      Key = br.ReadString();
    }

    public BaseCollectionMonitorResultItem(BaseCollectionMonitorResultItem itemResult):
    base(itemResult) {
      Key = itemResult.Key;
    }

    public BaseCollectionMonitorResultItem(BaseCollectionMonitorResult result):base(result) {}

    public override void SerializeOut(BinaryWriter bw) {
      base.SerializeOut(bw);
      // BinaryWriter.Write(string) throws on null, so a null Key is stored as empty and reads back
      // as empty, not null.
      if( Key==null ) {
        Key = string.Empty;
      }
      bw.Write(Key);
    }

    // THIS is the full message for the item
    public override string ItemMessage {
      get {
        string result = Message;
        if( string.IsNullOrEmpty(Key) ) {
          if( ! string.IsNullOrEmpty(result) ) {
            return result;
          }
        }
        // NOW we might have a message
        else if( ! string.IsNullOrEmpty(result) ) {
          // A message that already starts with the quoted key is returned as is, so the key is not
          // prefixed twice.
          if( result.StartsWith(string.Format("'{0}':",Key)) ) {
            return result;
          }
          return string.Format("'{0}': {1}",Key,result);
        }
        // Returns null when the message is empty, even if Key is set.
        return null;
      }
    }


    #region "For saving monitor results"

    /// <summary>
    /// Meant to overridden to set to return a string saved in db col mon_instance_mon_data_item_rel.msg
    /// </summary>
    public override string SaveMessage {
      get {
        // if ok, don't store message (not saving anyway)
        if( MonitorState==MonitorStates.OK ) {
          return null;
        }
        return message;
      }
    }
    #endregion

    public override string ToString() {
      return Key;
    }

    public virtual void ToTxt(HostCfg hostCfg,AsciiTable tbl,GroupBys groupBy) {
      switch( groupBy ) {
      case GroupBys.Monitor:
      case GroupBys.MonInstance:
      tbl.AddRow(MonitorState.ToString(),
        hostCfg.LongDisplay,Key,Message,StartTimeString);
      break;
      // Other groupings use the base ToTxt overload without the groupBy argument.
      default:
      ToTxt(hostCfg,tbl);
      break;
      }
    }
  }
}
