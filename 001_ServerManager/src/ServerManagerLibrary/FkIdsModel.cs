/*
 * Holds a set of unsigned foreign-key ids, each written as four bytes through the base id model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary {
	[Serializable]
	public class FkIdsModel:BaseIdsModel<uint> {
		public FkIdsModel() {
		}

		public FkIdsModel(BinaryReader br):base(br) {
		}

		public FkIdsModel(FkIdsModel model):base(model) {
		}

		protected override uint Read(BinaryReader br) => br.ReadUInt32();
		protected override void Write(BinaryWriter br, uint value) {
			br.Write(value);
		}

		/// <summary>
		/// Merges several selections: every id found in any model is added once, then given an
		/// intermediate state looked up across all models, and the result starts clean.
		/// </summary>
		public static FkIdsModel GetIntermediateStates(List<FkIdsModel> values) {
			FkIdsModel items = new FkIdsModel();
			foreach(uint item in Distinct(values)) {
				items.AddId(item);
			}
			foreach(uint id in items.Ids) {
				bool? value = values.GetBool(id);
				items.SetIntermediateState(id, value);
			}
			items.IsDirty = false;
			return items;
		}

		private static IEnumerable<uint> Distinct(List<FkIdsModel> values) {
			HashSet<uint> ids = new HashSet<uint>();
			foreach(FkIdsModel model in values) {
				foreach(uint id in model.Ids) {
					if(!ids.Contains(id)) {
						ids.Add(id);
					}
				}
			}
			return ids;
		}
	}
}
