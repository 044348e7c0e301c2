using System;
using System.IO;

namespace ServerManagerLibrary {
	/// <summary>
	/// This represents the base data model for binary serialization.
	/// </summary>
	[Serializable]
	public class BaseModel:IBaseModel, XPlatformShared.Protocols.ISerializable {
		/// <summary>
		/// The unique ID used to distinguish models in the session.
		/// </summary>
		public int localId=1;
		/// <summary>
		/// Each class in the chain writes its own version byte, so a saved model holds one version
		/// byte per level, base first.
		/// </summary>
		private const byte VERSION_0=0;
		/// <summary>
		/// Shared by every model type and never reset, so local IDs only grow across the session.
		/// </summary>
		private static int globalId;
		/// <summary>
		/// Tracking changes in data state (for efficiency, but primarily for list where children reference parents)
		/// </summary>
		protected bool isDirty;
		/// <summary>
		/// Opacity to apply when disabled
		/// </summary>
		public double DISABLED_OPACITY = 0.76;
		/// <summary>
		/// Base constructor reading the model from a binary stream
		/// </summary>
		/// <param name="br">Binary reader connected to file</param>
		protected BaseModel(BinaryReader br):this() {
			// Runs after the parameterless constructor, so the model gets a fresh local ID before
			// its fields are read.
			SerializeIn(br);
		}
		public BaseModel() {
			// Pre-increments the shared counter, so the first model created in a session gets 1.
			localId = globalId = globalId+1;
		}
		/// <summary>
		/// Exposes dirty state
		/// </summary>
		public virtual bool IsDirty {
			get => isDirty;
			set => isDirty=value;
		}
		public virtual void Copy(BaseModel model) {
		}
		/// <summary>
		/// Read model from binary file
		/// </summary>
		/// <param name="br">Binary reader connected to file</param>
		public virtual void SerializeIn(BinaryReader br) {
			int version = br.ReadByte();
			// Older readers refuse files written by a newer base version rather than misreading
			// the bytes that follow.
			if(version > VERSION_0) {
				throw new VersionException(this, version);
			}
		}
		/// <summary>
		/// Write model to binary file
		/// </summary>
		/// <param name="bw">Binary writer connected to file</param>
		public virtual void SerializeOut(BinaryWriter bw) {
			bw.Write(VERSION_0);
		}

		/// <summary>
		/// Gets a string representation of the item's validation logic.
		/// </summary>
		public virtual string this[string columnName] => null;

		public virtual string GenerateNameFromValues() {
			return null;
		}
	}
}
