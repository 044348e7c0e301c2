using System;
using System.IO;
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This model represents grouped key/value pairs parsed from a text message.
    ///   
    ///   Name        Value               Data Types                      Min Version
    ///   ----        -----               ----------                      -----------
    ///   version     0x00                byte
    ///   flag        0x00/0x01           boolean
    ///   groups      [count]             int32
    ///   group       string              String
    ///   values      [count]             int32
    ///   key         string              String
    ///   value       string              String
    ///   
    /// </summary>
    [Serializable]
    public class GroupKeyValuePairMessageModel : BaseModel
    {
        #region - Class Data Members -

        private const byte VERSION_0 = 0x00;
        #endregion

        #region - Instance Data Members -
        public string Description { get; private set; }

        public Dictionary<string, Dictionary<string, string>> Values;
        #endregion

        #region - Constructors -
        /// <summary>
        /// Default constructor, just creates a empty model object.
        /// </summary>
        public GroupKeyValuePairMessageModel()
            : base()
        {
        }

        /// <summary>
        /// The constructor used to parse the information from a serialized byte array. 
        /// </summary>
        /// <param name="br">The binary reader to access the serialized data for this object.</param>
        public GroupKeyValuePairMessageModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// The constructor used to copy all the information from one model to another.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        public GroupKeyValuePairMessageModel(GroupKeyValuePairMessageModel model) : this()
        {
            this.Copy(model);
        }

        /// <summary>
        /// The constructor used to parse a text message
        /// </summary>
        /// <param name="message">The text message to parse.</param>
        public GroupKeyValuePairMessageModel(string message)
        {
            // Lines with a colon start a group or a key/value pair; later lines without a colon
            // are appended to the last key. Blank lines are skipped.
            StringReader sr = new StringReader(message);
            this.Values = new Dictionary<string, Dictionary<string, string>>();
            string group = null;
            string key = null;
            int lineNumber = 0;
            while (true)
            {
                var line = sr.ReadLine();
                lineNumber++;
                if (line == null)
                {
                    break;
                }
                else if (!String.IsNullOrEmpty(line.Trim()))
                {
                    if (line.IndexOf(':') == -1)
                    {
                        // A continuation line is only appended when the previous line set a key; a
                        // group header resets key to null, so text after a header is dropped.
                        if (key != null)
                        {
                            if (this.Values.ContainsKey(group))
                            {
                                var dict = this.Values[group];
                                if (dict.ContainsKey(key))
                                {
                                    // Continuation lines are joined with CRLF after trimming, e.g.
                                    // "a" then "b" gives "a\r\nb".
                                    dict[key] += "\r\n" + line.Trim();
                                }
                            }
                        }
                        // JIRA CBSM-609-RELATIONAL-OPERATOR-CLEANUP
                        else if (lineNumber == 1)
                        {
                            if (line.EndsWith("."))
                            {
                                Description = line.Trim();
                            }
                        }
                    }
                    else
                    {
                        key = null;
                        // Inside a group the split stops at the first colon so values may contain
                        // colons; before any group, every colon splits, so "a:b:c" gives three
                        // items and is ignored.
                        var items = group != null ?
                            line.Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries) :
                            line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                        if (items != null)
                        {
                            if (items.Length > 0)
                            {
                                if (items.Length == 1)
                                {
                                    if (items[0].Length > 0)
                                    {
                                        group = items[0].Trim();
                                        // The group was just trimmed, so this check only fails on
                                        // an empty result, which is skipped.
                                        if (group.Length > 0 && !char.IsWhiteSpace(group[0]))
                                        {
                                            if (!this.Values.ContainsKey(group))
                                            {
                                                this.Values.Add(group, new Dictionary<string, string>());
                                            }
                                        }
                                    }
                                }
                                else if (items.Length == 2)
                                {
                                    // A pair with no leading whitespace is top level and goes into
                                    // the default group; that also changes the current group for
                                    // later indented lines.
                                    if (!char.IsWhiteSpace(items[0][0]))
                                    {
                                        group = Resources.NONE;     // create a default group
                                        key = items[0].Trim();
                                        string value = items[1].Trim();
                                        if (!this.Values.ContainsKey(group))
                                        {
                                            this.Values.Add(group, new Dictionary<string, string>());
                                        }
                                        var dict = this.Values[group];
                                        // The first value for a key wins; later duplicates are
                                        // ignored.
                                        if (!dict.ContainsKey(key))
                                        {
                                            dict.Add(key, value);
                                        }
                                    }
                                    else
                                    {
                                        // Indented pairs are only kept once a group has been seen;
                                        // before that they are dropped.
                                        if (!String.IsNullOrEmpty(group))
                                        {
                                            key = items[0].Trim();
                                            string value = items[1].Trim();
                                            if (!this.Values.ContainsKey(group))
                                            {
                                                this.Values.Add(group, new Dictionary<string, string>());
                                            }
                                            var dict = this.Values[group];
                                            if (!dict.ContainsKey(key))
                                            {
                                                dict.Add(key, value);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// Copy the contents from one model to another.  This is required for classes that don't
        /// have an exact type like this one folder model does.
        /// </summary>
        /// <param name="baseModel">The item to copy from.</param>
        public override void Copy(BaseModel baseModel)
        {
            // Call base class first
            base.Copy(baseModel);

            // Copy the exact values from the object.
            GroupKeyValuePairMessageModel groupKeyValuePairMessageModel = baseModel as GroupKeyValuePairMessageModel;
            // if it is not null, then are same types are the objects
            if ((groupKeyValuePairMessageModel != null) && (groupKeyValuePairMessageModel.Values != null))
            {
                // Copy builds new dictionaries so the copy and source do not share mutable state;
                // the Description is not copied.
                this.Values = new Dictionary<string, Dictionary<string, string>>();
                foreach (var group in groupKeyValuePairMessageModel.Values)
                {
                    this.Values.Add(group.Key, new Dictionary<string, string>());
                    var d0 = this.Values[group.Key];
                    foreach (var kvp in group.Value)
                    {
                        d0.Add(kvp.Key, kvp.Value);
                    }
                }
            }
        }
        #endregion

        #region - Serialization Methods  -

        /// <summary>
        /// Only the Values dictionary is read; Description is not part of the stream.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            // Call base class first
            base.SerializeIn(br);

            // get the version
            int version = br.ReadByte();

            // Check to see if this is a support version
            if (version > VERSION_0)
            {
                // Defect #906, relocated out of constructors
                throw new VersionException(this, version);
            }

            // has a dictionary?
            if (br.ReadBoolean())
            {
                // Values is created before the loop, so a stream whose flag is true but whose
                // group count is zero still yields an empty dictionary, not null.
                this.Values = this.Values ?? new Dictionary<string, Dictionary<string, string>>();
                int groupCount = br.ReadInt32();
                for (int x = 0; x < groupCount; x++)
                {
                    string group = br.ReadString();
                    if (!this.Values.ContainsKey(group))
                    {
                        this.Values.Add(group, new Dictionary<string, string>());

                    }
                    var dict = this.Values[group];

                    int valueCount = br.ReadInt32();
                    for (int y = 0;  y < valueCount; y++)
                    {
                        var key = br.ReadString();
                        var value = br.ReadString();
                        // Duplicate keys in the stream are ignored, keeping the first value, to
                        // match the text parser.
                        if (!dict.ContainsKey(key))
                        {
                            dict.Add(key, value);
                        }
                    }
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // Call the base class method to serialize those properties
            base.SerializeOut(bw);

            // write the version to serialize
            bw.Write(VERSION_0);
            // The flag byte keeps a null dictionary apart from an empty one across a round trip.
            if (this.Values == null)
            {
                // JIRA #862, empty root element
                bw.Write(false);
            }
            else
            {
                bw.Write(true);     // dictionary is present
                bw.Write(this.Values.Count);
                foreach (var group in this.Values)
                {
                    bw.WriteString(group.Key);
                    bw.Write(group.Value.Count);
                    foreach (var kvp in group.Value)
                    {
                        bw.WriteString(kvp.Key);
                        bw.WriteString(kvp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Description is not compared; two models are equal when their nested dictionaries hold
        /// the same groups, keys and values regardless of order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            // safe cast original model as this type
            GroupKeyValuePairMessageModel other = obj as GroupKeyValuePairMessageModel;
            if (other == null)
            {
                return false;
            }

            // compare the value
            if ((this.Values == null) && (other.Values != null))
            {
                return false;
            }
            if ((this.Values != null) && (other.Values == null))
            {
                return false;
            }

            if ((this.Values != null) && (other.Values != null))
            {
                // Equal counts plus every key of this found in the other proves both hold the same
                // group set.
                if (this.Values.Count != other.Values.Count)
                {
                    return false;
                }

                foreach (var kvp in this.Values)
                {
                    if (!other.Values.ContainsKey(kvp.Key))
                    {
                        return false;
                    }
                    var innerDict = other.Values[kvp.Key];
                    if (!kvp.Value.EqualsEx(innerDict))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class and ignores Values, which Equals compares.
            return base.GetHashCode();
        }
        #endregion
    }
}
