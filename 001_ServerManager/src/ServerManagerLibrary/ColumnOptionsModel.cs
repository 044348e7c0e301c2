/*
 * Keeps an on/off option per column key in a dictionary, serialized after the base version byte
 * with its own format 0. Add creates the dictionary on first use and only inserts new keys,
 * SetColumnOption only changes existing keys, and GetColumnOption answers false for keys it does
 * not hold.
 */
using ServerManagerLibrary;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary {
	[Serializable]
	public class ColumnOptionsModel:BaseModel {
		private const byte VERSION_0 = 0;

		public Dictionary<string, bool> Models { get; private set;}

		public ColumnOptionsModel() {
		}

		public ColumnOptionsModel(Dictionary<string, bool> models) {
			Models = models;
		}

		public ColumnOptionsModel(BinaryReader br):base(br) {
		}

		public ColumnOptionsModel(ColumnOptionsModel model) {
			Copy(model);
		}

		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);
			if(baseModel is ColumnOptionsModel model) {
				Models = model.Models.Copy();
			}
		}

		public void Add(string key, bool value) {
			if(Models == null) {
				Models = new Dictionary<string, bool>();
			}
			if(!Models.ContainsKey(key)) {
				Models[key] = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Keys not already present are ignored, so an option must first be registered through Add.
		/// </summary>
		public void SetColumnOption(string key, bool value) {
			if(Models.ContainsKey(key)) {
				Models[key] = value;
				isDirty = true;
			}
		}

		public bool GetColumnOption(string key) {
			if(Models.ContainsKey(key)) {
				if(Models[key] == true) {
					return true;
				} else {
					return false;
				}
			}
			return false;
		}

		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);
			int version = br.ReadByte();
			if(version != VERSION_0) {
				throw new VersionException(this, version);
			}
			// Format 0 is the only one accepted; the dictionary is rebuilt from the stream.
			Models = new Dictionary<string, bool>().SerializeIn(br);
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(VERSION_0);
			Models.SerializeOut(bw);
		}

		/// <summary>
		/// Equal when both hold the same keys with the same values; dictionary order does not
		/// matter.
		/// </summary>
		public override bool Equals(object obj) {
			if(this == obj) {
				return true;
			}
			if(obj is ColumnOptionsModel model) {
				if(Models.Count != model.Models.Count) {
					return false;
				}
				foreach(KeyValuePair<string, bool> item in Models) {
					if(!model.Models.ContainsKey(item.Key)) {
						return false;
					}
					if(model.Models[item.Key] != item.Value) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public override int GetHashCode() => base.GetHashCode();
	}
}
