/*
 * Performance counter queries that narrow step by step: categories of a host, instances of a
 * category, counters of an instance, and one counter's value. Each body starts with the host id
 * from the base class and then adds the strings that pick the next level, in order.
 */
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public abstract class BasePerformanceCounterCategoriesCommand : Command
	{
		public HostCfg cfg;

		protected BasePerformanceCounterCategoriesCommand( HostCfg cfg, ushort command ) : base(command)
		{
			this.cfg = cfg;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			// Subclasses call this first, so the host id always leads the body.
			bw.Write( cfg.Id );
		}
	}

	public class GetPerformanceCounterCategoriesCommand : BasePerformanceCounterCategoriesCommand
	{
		public string[] Categories;

		public GetPerformanceCounterCategoriesCommand( HostCfg cfg ) : base( cfg, 2336 )
		{
		}
	}

	public class GetPerformanceCounterInstancesCommand : BasePerformanceCounterCategoriesCommand
	{
		public string[] Instances;

		string category;

		public GetPerformanceCounterInstancesCommand( HostCfg cfg, string category ) : base( cfg, 2337 )
		{
			this.category = category;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			base.WriteBody( bw );
			bw.WriteString( category );
		}
	}

	public class GetPerformanceCountersCommand : BasePerformanceCounterCategoriesCommand
	{
		public string[] Counters;

		string category;
		string instance;

		public GetPerformanceCountersCommand( HostCfg cfg, string category, string instance ) : base( cfg, 2338 )
		{
			this.category = category;
			this.instance = instance;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			base.WriteBody( bw );
			bw.WriteString( category );
			// Category is written before instance, and the value command below keeps the same
			// prefix and adds the counter.
			bw.WriteString( instance );
		}
	}

	public class GetPerformanceCounterValueCommand : BasePerformanceCounterCategoriesCommand
	{
		/// <summary>
		/// A public field for the result; this class only writes the request.
		/// </summary>
		public float Value;

		string category;
		string instance;
		string counter;

		public GetPerformanceCounterValueCommand( HostCfg cfg, string category, string instance, string counter ) : base( cfg, 2339 )
		{
			this.category = category;
			this.instance = instance;
			this.counter = counter;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			base.WriteBody( bw );
			bw.WriteString( category );
			bw.WriteString( instance );
			bw.WriteString( counter );
		}
	}
}
