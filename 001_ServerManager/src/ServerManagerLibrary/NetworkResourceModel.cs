/*
 * Describes a network resource with four enum values, written as 32-bit integers, and four strings
 * after a version byte. Name removes a leading double backslash from the remote name, so
 * "\\server\share" becomes "server\share".
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
	public class NetworkResourceModel : BaseModel
	{
		const byte VERSION_0 = 0;

		public WNetRscScope Scope;
		public WNetRscType Type;
		public WNetRscDisplay DisplayType;
		public WNetRscUsage Usage;
		public string LocalName;
		public string RemoteName;
		public string Comment;
		public string Provider;

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			int version = br.ReadByte();

			// Only version 0 is known; any newer version byte throws before fields are read.
			if (version > VERSION_0)
			{
				throw new VersionException(this, version);
			}

			// Each enum is cast straight from its stored integer, so the values must line up with
			// the order SerializeOut writes.
			Scope = (WNetRscScope)br.ReadInt32();
			Type = (WNetRscType)br.ReadInt32();
			DisplayType = (WNetRscDisplay)br.ReadInt32();
			Usage = (WNetRscUsage)br.ReadInt32();
			LocalName = br.ReadString();
			RemoteName = br.ReadString();
			Comment = br.ReadString();
			Provider = br.ReadString();
		}
		
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(VERSION_0);
			bw.Write((Int32)Scope);
			bw.Write((Int32)Type);
			bw.Write((Int32)DisplayType);
			bw.Write((Int32)Usage);
			bw.WriteString(LocalName);
			bw.WriteString(RemoteName);
			bw.WriteString(Comment);
			bw.WriteString(Provider);
		}

		public string Name
		{
			get
			{
				if (RemoteName.StartsWith(@"\\"))
				{
					return RemoteName.Remove(0, 2);
				}
				return RemoteName;
			}
		}
	}
}
