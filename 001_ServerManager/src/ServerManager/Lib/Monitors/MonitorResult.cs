/*
 * Holds the outcome of one monitor run: a start and end time, a monitor state and a message.
 * Constructors build fresh, cleared, copied, database-row and binary-stream results. A result
 * starts as Initialized, and while it stays in that state the three time strings are null, so
 * tables and ToString show blank times. ClearState and the state-and-message constructor both give
 * a result whose end equals its start. SerializeOut writes the binary record, and the three
 * virtual SerializeOut*Variables methods and LoadDetailVariables are hooks for derived results,
 * which here write that same record or do nothing.
 */
using System;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using ServerManager.Lib.Properties;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors
{
    public class MonitorResult : BaseResult
    {
        #region constructors
        /// <summary>
        /// A new result stays Initialized until a run sets another state, which keeps
        /// StartTimeString, EndTimeString and DurationString null.
        /// </summary>
        public MonitorResult()
        {
            MonitorState = MonitorStates.Initialized;
        }

        public MonitorResult(DateTime startTime)
            : base(startTime)
        {
            MonitorState = MonitorStates.Initialized;
        }

        /// <summary>
        /// Used in Dats.ClearResults to clear out a result
        /// </summary>
        /// <param name="monitorState"></param>
        /// <param name="message"></param>
        public MonitorResult(MonitorStates monitorState, string message)
        {
            // Start and end are set to the same moment, so a result built this way covers no time.
            EndTime = StartTime = DateTime.Now;
            MonitorState = monitorState;
            this.message = message;
        }

        public MonitorResult(BaseResult result)
            : base(result)
        {
        }
        
        public MonitorResult(DataRow dr)
            :base(dr)
        {
        }

        public MonitorResult(BinaryReader br)
            : base(br)
        {
        }
        #endregion

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.Monitor;
            }
        }

        /// <summary>
        /// Keeps the original start but sets the end equal to it, so the cleared result spans no
        /// time and shows the given message in the Clear state.
        /// </summary>
        public void ClearState(string message)
        {
            MonitorState = MonitorStates.Clear;
            this.message = message;
            this.EndTime = StartTime;
        }

        #region binary serialize/deserialize
        /// <summary>
        /// Writes start ticks, end ticks, the state and the message in that fixed order, and
        /// anything reading the record back has to use the same order. A null SaveMessage is
        /// written as an empty string because BinaryWriter.Write(string) throws on null, so after a
        /// round trip a null message comes back as empty.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(StartTime.Ticks);
            bw.Write(EndTime.Ticks);
            bw.Write(State);
            if (SaveMessage != null)
            {
                bw.Write(SaveMessage);
            }
            else
            {
                bw.Write(String.Empty);
            }
        }

        /// <summary>
        /// Empty hook that derived results can override to load extra values from the stored state
        /// and the host template container; the base result has none to load.
        /// </summary>
        public virtual void LoadDetailVariables(BaseMonitorStateDat state, HostTemplateContainer container)
        {
        }

        /// <summary>
        /// Detail, runtime and state records all use the plain SerializeOut layout unless a derived
        /// result overrides them.
        /// </summary>
        public virtual void SerializeOutDetailVariables(BinaryWriter bw)
        {
            SerializeOut(bw);
        }

        public virtual void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            SerializeOut(bw);
        }

        public virtual void SerializeOutStateVariables(BinaryWriter bw)
        {
            SerializeOut(bw);
        }
        #endregion binary serialize/deserialize

        #region Messages
        public virtual string ShortMessage
        {
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Null when the state is OK, so only non-OK results yield a message for triggering; every
        /// other state returns the raw message.
        /// </summary>
        public virtual string TriggerMessage
        {
            get
            {
                if (MonitorState == MonitorStates.OK)
                {
                    return null;
                }
                else
                {
                    return message;
                }
            }
        }
        #endregion
        
        public virtual void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            tbl.AddRow(
            	MonitorState.ToString(), 
            	hostCfg.LongDisplay, 
            	Message, 
            	StartTimeString
			);
        }
        
        public virtual void ToTxt(TemplateCfg templateCfg, AsciiTable tbl)
        {
            tbl.AddRow(
            	MonitorState.ToString(), 
            	templateCfg.Name, 
            	Message, 
            	StartTimeString
			);
        }

        /// <summary>
        /// Valid data to save to sample files, used for Log Monitoring
        /// </summary>
        public virtual bool IsDataValid
        {
            // Only OK, Trigger and PrevTrigger count as valid, so Initialized, Clear and every
            // other state are kept out of sample files.
            get
            {
                return
                    MonitorState == MonitorStates.OK ||
                    MonitorState == MonitorStates.Trigger ||
                    MonitorState == MonitorStates.PrevTrigger;
            }
        }

        #region time methods
        public string StartTimeString
        {
            get
            {
                if (MonitorState == MonitorStates.Initialized)
                {
                    return null;
                }
                else
                {
                    return StartTime.ToString();
                }
            }
        }

        public string EndTimeString
        {
            get
            {
                if (MonitorState == MonitorStates.Initialized)
                {
                    return null;
                }
                else
                {
                    return EndTime.ToString();
                }
            }
        }

        public string DurationString
        {
            get
            {
                if (MonitorState == MonitorStates.Initialized)
                {
                    return null;
                }
                else
                {
                    return Duration.ToDetailString();
                }
            }
        }
        #endregion

        /// <summary>
        /// String.Format renders the null time strings of an Initialized result as empty text,
        /// which leaves extra spaces between the state and the message.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1} {2} {3}",
                MonitorState,
                StartTimeString,
                DurationString,
                Message
            );
        }

        /// <summary>
        /// Builds the copy through the BaseResult copy constructor, so this version always returns
        /// a plain MonitorResult; a derived result keeps its own type only by overriding this
        /// method.
        /// </summary>
        public virtual MonitorResult CreateCopy()
        {
            return new MonitorResult(this);
        }
    }
}
