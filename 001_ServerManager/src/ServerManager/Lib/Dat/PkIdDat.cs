/*
 * Keeps a counter that gives subclasses increasing uint ids and persists it as a version byte
 * followed by the uint32 next id.
 */
using System;
using System.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Dat
{
	public abstract class PkIdDat : BaseDat
	{
		private uint nextId = 1;
		private byte VERSION_1 = 1;

		protected PkIdDat(Dats dats) : base(dats) { }
		protected PkIdDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }
		protected PkIdDat(Dats dats, string fileName) : base(dats, fileName) { }
		protected PkIdDat(Dats dats, string fileName, bool isCommon) : base(dats, fileName, isCommon) { }
		protected PkIdDat(Dats dats, string fileName, bool isCommon, bool watch) : base(dats, fileName, isCommon, watch) { }
		protected PkIdDat(Dats dats, string fileName, bool isCommon, bool watch, bool isFullPath) : base(dats, fileName, isCommon, watch, isFullPath) { }
		protected PkIdDat(Dats dats, BinaryReader br) : base(dats, br) {}

		/// <summary>
		/// Copies the counter, so the copy continues the same id sequence.
		/// </summary>
		protected PkIdDat(PkIdDat dat) : this(dat.ipcClient, dat.dats)
		{
			this.nextId = dat.nextId;
		}

		protected override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(nextId);
		}

		protected override void SerializeIn(BinaryReader br)
		{
			byte version = br.ReadByte();
			// Only version 1 is accepted; a version of 0 or anything newer throws.
			if (version > VERSION_1 || version == 0) throw new Exception("PkIdDat: Invalid version");
			this.nextId = br.ReadUInt32();
		}

		/// <summary>
		/// Returns the current value and then increments it: a fresh store returns 1, then 2.
		/// </summary>
		protected uint GetNextId() { return this.nextId++; }
	}
}
