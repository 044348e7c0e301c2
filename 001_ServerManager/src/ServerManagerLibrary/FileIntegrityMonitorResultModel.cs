using System;
using System.Diagnostics.CodeAnalysis;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Result list for the file integrity template. It adds nothing to the base list; it only
	/// reports its result type and copies as its own type.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class FileIntegrityMonitorResultModel : BaseListCollectionResultModel
	{
		/// <inheritdoc />
		public override ResultTypes ResultType => ResultTypes.FileIntegrityMonitor;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorResultModel"/> class.
		/// </summary>
		/// <created>04/22/2014</created>
		public FileIntegrityMonitorResultModel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorResultModel"/> class.
		/// </summary>
		/// <param name="startTime">The time when the monitor began checking for key events.</param>
		/// <created>04/22/2014</created>
		public FileIntegrityMonitorResultModel(DateTime startTime) : base(startTime)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorResultModel"/> class.
		/// </summary>
		/// <param name="br">A <see cref="System.IO.BinaryReader"/> for deserializing the model.</param>
		/// <created>04/22/2014</created>
		public FileIntegrityMonitorResultModel(System.IO.BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileIntegrityMonitorResultModel"/> class.
		/// </summary>
		/// <param name="model">The model to make a copy of.</param>
		/// <created>04/22/2014</created>
		public FileIntegrityMonitorResultModel(FileIntegrityMonitorResultModel model) : base(model)
		{
		}

		/// <inheritdoc />
		public override ResultModel CreateCopy()
		{
			// Copies keep this type, so ResultType stays FileIntegrityMonitor on a copy.
			return new FileIntegrityMonitorResultModel(this);
		}
	}
}
