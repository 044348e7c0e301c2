/*
 * Holds WMI quota figures for one host, or an error message when they could not be obtained. The
 * figures are memory per host and for all hosts, threads and handles per host, and a process
 * limit. Setters mark the model dirty when a value changes, and SerializeIn and SerializeOut use
 * version 0 with the fields in a fixed order. Kvps and AppendKvps turn the figures into labeled
 * entries, with memory formatted by ToFileSystemString, and ToString puts those entries on one
 * line. When Error is set, the error entry replaces all the figures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class WmiQuotaModel: BaseModel
    {
        private const byte VERSION_0 = 0;

        private uint hostId;
        
        private UInt64 memoryPerHost;
        
        private UInt64 memoryAllHosts;

        private UInt32 threadsPerHost;
        
        private UInt32 handlesPerHost;
        
        private UInt64 processLimitAllHosts;

        /// <summary>
        /// If state = Idle, the current config does not support WMI.
        /// </summary>
        private string error;

        public WmiQuotaModel()
        {}

        public WmiQuotaModel(uint hostId)
        {
            this.hostId = hostId;
        }

        public WmiQuotaModel(BinaryReader br) : base(br)
        {}

        public WmiQuotaModel(WebProxyModel model)
        {
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Copies the host Id and the five quota figures; a source of any other type gets only
            // the base copy.
            if (baseModel is WmiQuotaModel clone)
            {
                this.hostId = clone.hostId;
                this.memoryPerHost = clone.memoryPerHost;
                this.memoryAllHosts = clone.memoryAllHosts;
                this.threadsPerHost = clone.threadsPerHost;
                this.handlesPerHost = clone.handlesPerHost;
                this.processLimitAllHosts = clone.processLimitAllHosts;
            }


        }

        /// <summary>
        /// Quota figures stay zero, and ex must not be null because its Message is read.
        /// </summary>
        public WmiQuotaModel(uint hostId, Exception ex)
        {
            this.hostId = hostId;
            this.error = ex.Message;
        }

        #region Properties

        public uint HostId
        {
            get { return hostId; }
            set
            {
                if (hostId != value)
                {
                    hostId = value;
                    isDirty = true;
                }
            }
        }

        public UInt32 ThreadsPerHost
        {
            get { return threadsPerHost; }
            set
            {
                if (threadsPerHost != value)
                {
                    threadsPerHost = value;
                    isDirty = true;
                }
            }
        }

        public UInt32 HandlesPerHost
        {
            get { return handlesPerHost; }
            set
            {
                if (handlesPerHost != value)
                {
                    handlesPerHost = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 MemoryPerHost
        {
            get { return memoryPerHost; }
            set
            {
                if (memoryPerHost != value)
                {
                    memoryPerHost = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 MemoryAllHosts
        {
            get { return memoryAllHosts; }
            set
            {
                if (memoryAllHosts != value)
                {
                    memoryAllHosts = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 ProcessLimitAllHosts
        {
            get { return processLimitAllHosts; }
            set
            {
                if (processLimitAllHosts != value)
                {
                    processLimitAllHosts = value;
                    isDirty = true;
                }
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                if (error != value)
                {
                    error = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Serialize

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();

            // The version comes from a single byte, so 0 is the only value that passes.
            if (version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Order must match SerializeOut, with the error string last.
            this.hostId = br.ReadUInt32();
            this.memoryPerHost = br.ReadUInt64();
            this.memoryAllHosts = br.ReadUInt64();
            this.threadsPerHost = br.ReadUInt32();
            this.handlesPerHost = br.ReadUInt32();
            this.processLimitAllHosts = br.ReadUInt64();
            this.error = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(this.hostId);
            bw.Write(this.memoryPerHost);
            bw.Write(this.memoryAllHosts);
            bw.Write(this.threadsPerHost);
            bw.Write(this.handlesPerHost);
            bw.Write(this.processLimitAllHosts);
            bw.WriteString(this.error);
        }
        #endregion Serialize

        public override string ToString()
        {
            // Formats the same entries that Kvps builds.
            return Kvps.ToLine();
        }

        public Dictionary<string, object> Kvps
        {
            get
            {
                // A non-empty Error gives a dictionary with that single entry.
                if (!String.IsNullOrEmpty(this.Error))
                {
                    return new Dictionary<string, object>() { { Resources.ERROR, error }};
                }
                else
                {
                    // A new dictionary is built on each read; memory values become formatted
                    // strings, while the counts stay numeric.
                    return new Dictionary<string, object>()
                    {
                        { Resources.WMI_MEMORY_PER_HOST, this.memoryPerHost.ToFileSystemString()},
                        { Resources.WMI_MEMORY_ALL_HOSTS, this.memoryAllHosts.ToFileSystemString()},
                        { Resources.WMI_THREADS_PER_HOST, this.threadsPerHost },
                        { Resources.WMI_HANDLES_PER_HOST, this.handlesPerHost },
                        { Resources.WMI_PROCESS_LIMIT_ALL_HOSTS, this.processLimitAllHosts }
                    };
                };

            }
        }

        /// <summary>
        /// Adds to the caller's dictionary and returns it; Dictionary.Add throws ArgumentException
        /// when a key is already there, for example when this is called twice on the same
        /// dictionary.
        /// </summary>
        public Dictionary<string, object> AppendKvps(Dictionary<string, object> kvps)
        {
            if (!String.IsNullOrEmpty(this.Error))
            {
                kvps.Add(Resources.ERROR, error);
            }
            else
            {
                kvps.Add(Resources.WMI_MEMORY_PER_HOST, this.memoryPerHost.ToFileSystemString());
                kvps.Add(Resources.WMI_MEMORY_ALL_HOSTS, this.memoryAllHosts.ToFileSystemString());
                kvps.Add(Resources.WMI_THREADS_PER_HOST, this.threadsPerHost);
                kvps.Add(Resources.WMI_HANDLES_PER_HOST, this.handlesPerHost);
                kvps.Add(Resources.WMI_PROCESS_LIMIT_ALL_HOSTS, this.processLimitAllHosts);
            };

            return kvps;
        }
    }
}
