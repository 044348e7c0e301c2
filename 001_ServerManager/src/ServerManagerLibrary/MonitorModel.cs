/*
 * Pairs a host with a template to form one executable monitor, keyed by the code "m" together with
 * the host and template ids.
 */
using System;

namespace ServerManagerLibrary
{
  public class MonitorModel : IExecutableModel, IKeyParameters
  {
    #region properties
        
    public HostModel Host { get; set; }

    public TemplateModel Template { get; set; }

    #endregion

    #region public constructors

    public MonitorModel(HostModel host, TemplateModel template)
    {
      this.Host = host;

      this.Template = template;
    }

    #endregion

    public String KeyCode
    { 
      get
      {
        return "m";
      }
    }

    public uint[] GetKeyParameters()
    {
      return new uint[] { this.Host.Id, this.Template.Id };
    }

    public ulong HashCode
    {
      get
      {
        return MonitorModel.GetHashCode(this.Host, this.Template);
      }
    }

    public TemplateTypes Type
    {
      get
      {
        // A missing template gives TemplateTypes.None instead of an exception.
        return this.Template?.Type ?? TemplateTypes.None;
      }
    }

    public override string ToString()
    {
      return string.Format("{0} | {1}", Host, Template.Name);
    }

    public static ulong GetHashCode(HostModel host, TemplateModel template)
    {
      // The host id fills the upper 32 bits and the template id the lower 32, so host 3 with
      // template 5 gives 0x0000000300000005; both ids fit in 32 bits, so each pair gets its own
      // value.
      return (ulong)host.Id << 32 | (ulong)template.Id;
    }

    public UInt16 RetainHistoryDays
    {
      get
      {
        return this.Template.RetainHistoryDays;
      }
    }

    public string Name
    {
      get
      {
        return String.Format("{0} | {1}", Host, Template.Name);
      }
    }
  }
}
