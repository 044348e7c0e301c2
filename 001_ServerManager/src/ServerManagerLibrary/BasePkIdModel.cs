/*
 * Adds an unsigned record identifier to the base model, with zero marking a model not yet stored.
 * The identifier is serialized right after the base version byte, and equality compares
 * identifiers alone.
 */
using System;
using System.IO;

namespace ServerManagerLibrary {
	[Serializable]
	public abstract class BasePkIdModel:BaseModel {
		public uint Id { get; set; }

		protected BasePkIdModel() {
		}

		protected BasePkIdModel(BinaryReader br):base(br) {
		}

		/// <summary>
		/// Copy takes the source Id since this Id starts at zero; copy=true then resets it so the
		/// duplicate counts as new.
		/// </summary>
		protected BasePkIdModel(BasePkIdModel model, bool copy) {
			Copy(model);
			if(copy) {
				Id = 0;
			} else {
				IsDirty = false;
			}
		}

		public override void Copy(BaseModel baseModel) {
			if(this == baseModel) {
				return;
			}

			base.Copy(baseModel);
			if(baseModel is BasePkIdModel model && Id == 0) {
				Id=model.Id;
			}
		}

		public bool IsNew => Id == 0;

		/// <inheritdoc />
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);
			Id = br.ReadUInt32();
		}

		/// <inheritdoc />
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(Id);
		}

		/// <inheritdoc />
		public override bool Equals(object obj) => obj is BasePkIdModel model ? Id == model.Id : false;
		/// <inheritdoc />
		public override int GetHashCode() => base.GetHashCode();
	}
}
