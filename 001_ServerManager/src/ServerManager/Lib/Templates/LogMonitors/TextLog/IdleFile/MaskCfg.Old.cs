using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net.Sftp;
using ServerManager.Lib.Src.Lib.Net.Sockets.IpList;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Summary description for MaskCfg.
	/// </summary>
	public class MaskCfg
	{
		public String Key;
        public Int64 ThresholdTicks;

		/// <summary>
		/// The default threshold is 15 minutes, which is 9,000,000,000 ticks at 10,000,000 ticks
		/// per second.
		/// </summary>
		public MaskCfg()
            : base()
		{
            this.Key = String.Empty;
            this.ThresholdTicks = TimeSpan.FromMinutes( 15 ).Ticks;
		}

        public MaskCfg( String key, TimeSpan threshold )
            : base()
		{
            this.Key = key;
            this.ThresholdTicks = threshold.Ticks;
		}

        /// <summary>
        /// The layout is the same for every version: the key as a length-prefixed string, then the
        /// threshold ticks.
        /// </summary>
        public MaskCfg( BinaryReader br, Byte version )
            : base()
        {
            this.Key = br.ReadString();
            this.ThresholdTicks = br.ReadInt64();
        }

        public void SerializeOut( BinaryWriter bw, Byte version )
        {
            bw.Write( this.Key );
            bw.Write( this.ThresholdTicks );
        }

        /// <summary>
        /// Matches the mask against the host's UNC path. When not-found errors are ignored, no matches gives an empty list.
        /// Otherwise, when nothing matched, the mask's parent folder is checked, and the method
        /// throws only when that folder is missing. If the folder exists, an empty list comes back
        /// without error.
        /// </summary>
        public List<String> GetMatchingFiles( Hosts.HostCfg hostCfg, Boolean ignoreFileNotFoundErrors )
        {
            List<String> files = new List<String>();

            // Compile the host filename pattern.
            files.AddRange( PathPatternFileFinder.GetMatchingFiles( String.Empty, hostCfg.GetUncPath( this.Key ) ) );

            if( ignoreFileNotFoundErrors == false )
            {
                if( files.Count == 0 )
                {
                    String unc = hostCfg.GetUncPath( this.Key );
                    // Example: \\srv\share\logs\app.log splits into "", "", srv, share, logs,
                    // app.log, which is 6 parts. The parent is \\srv\share\logs and the
                    // grandparent is \\srv\share. Paths of 3 or fewer parts skip the check.
                    String[] uncElements = unc.Split( '\\' );

                    if( uncElements.Length > 3 )
                    {
                        StringWriter sw1 = new StringWriter();
                        for( Int32 pi = 0; pi < uncElements.Length - 1; pi++ )
                        {
                            if( pi > 0 )
                            {
                                sw1.Write( "\\" );
                            }

                            sw1.Write( uncElements[ pi ] );
                        }

                        PathPatternFileFinder finder = new PathPatternFileFinder();
                        if (finder.GetMatchingFiles( sw1.ToString(), uncElements[ uncElements.Length - 1 ] ).Length == 0 )
                        {
                            StringWriter sw2 = new StringWriter();
                            for( Int32 pi = 0; pi < uncElements.Length - 2; pi++ )
                            {
                                if( pi > 0 )
                                {
                                    sw2.Write( "\\" );
                                }

                                sw2.Write( uncElements[ pi ] );
                            }

                            // A bare drive such as "C:" gets a backslash so the search starts at
                            // the drive root, not the drive's current folder.
                            if( sw2.ToString().EndsWith( ":" ) == true )
                            {
                                sw2.Write( "\\" );
                            }

                            if( finder.GetMatchingDirectories( sw2.ToString(), uncElements[ uncElements.Length - 2 ], true ).Length == 0 )
                            {
                                throw new FileNotFoundException( sw1.ToString() );
                            }
                        }
                    }
                }
            }

			return files;
        }

        /// <summary>
        /// For SFTP the mask is matched on the remote host through the SFTP client, as
        /// BaseMaskCfg does. When nothing matches, the key itself is returned. GetResultItem then
        /// looks up that path and reports or ignores the missing file.
        /// </summary>
        public List<String> GetMatchingFiles( Renci.SshNet.SftpClient sftpClient, Boolean ignoreFileNotFoundErrors )
        {
            List<String> files = new List<String>();

            files.AddRange( BaseMaskCfg.GetMatchingFiles( sftpClient, this.Key, ignoreFileNotFoundErrors ) );

            if( files.Count == 0 )
            {
                files.Add( this.Key );
            }

            return files;
        }

        /// <summary>
        /// Status prints this key as the message prefix when no file name is set.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }
}
