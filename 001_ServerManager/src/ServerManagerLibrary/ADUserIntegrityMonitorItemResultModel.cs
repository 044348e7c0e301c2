/*
 * Carries a keyed result that pairs a baseline property map with a current property map, and
 * reports a trigger when EqualsEx says the two differ. Clear sets the baseline by snapshotting the
 * current map. A result only counts as valid once its baseline holds at least one entry. Both maps
 * are written after the base data, behind a version byte, by one helper shared by normal and
 * history output, and SerializeIn reads them back in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    public class ADUserIntegrityMonitorItemResultModel : BaseKeyResultModel
    {
        private const byte VERSION_0 = 0;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.ADUserIntegrityMonitorItem; }
        }

        /// <summary>
        /// The reference the current values are compared against; while it is empty, IsDataValid
        /// stays false and so IsTriggered stays false.
        /// </summary>
        public Dictionary<string, object> BaselineProperties = new Dictionary<string, object>();
        public Dictionary<string, object> CurrentProperties = new Dictionary<string, object>();

        public ADUserIntegrityMonitorItemResultModel()
            : base()
        {
        }

        public ADUserIntegrityMonitorItemResultModel(string key)
            : base(key)
        {
        }

        public ADUserIntegrityMonitorItemResultModel(string key, Exception ex)
            : base(key, ex)
        {
        }

        public ADUserIntegrityMonitorItemResultModel(string key, ResultState monitorState, string message)
           : base(key, monitorState, message)
        {
        }

        public ADUserIntegrityMonitorItemResultModel(BinaryReader br)
            : base(br)
        {
        }

        public ADUserIntegrityMonitorItemResultModel(ADUserIntegrityMonitorItemResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new ADUserIntegrityMonitorItemResultModel(this);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is ADUserIntegrityMonitorItemResultModel model)
            {
                // Assigns references, so after Copy both models share the same two dictionaries
                // and an edit through either shows in both.
                BaselineProperties = model.BaselineProperties;
                CurrentProperties = model.CurrentProperties;
            }
        }

        public ADUserIntegrityMonitorItemResultModel GetBaseLineResultModel()
        {
            // The new model gets only the key and a reference to this model's baseline dictionary;
            // its CurrentProperties stays a fresh empty map.
            return new ADUserIntegrityMonitorItemResultModel(Key)
            {
                BaselineProperties = BaselineProperties
            };
        }

        public override bool IsDataValid
        {
            get
            {
                if (!base.IsDataValid)
                {
                    return false;
                }

                // Even when the base checks pass, a model whose baseline has no entries, such as
                // one just built from a key, is invalid.
                return BaselineProperties.Count > 0;
            }
        }

        public override string DisplayMessage
        {
            get
            {
                // An explicit Message wins; otherwise a valid model shows OK, and only an invalid
                // one with no message falls back to the base text.
                if (!string.IsNullOrEmpty(Message))
                {
                    return Message;
                }

                if (IsDataValid)
                {
                    return Resources.OK;
                }

                return base.DisplayMessage;
            }
        }

        public override void Clear(string message)
        {
            base.Clear(message);

            if (CurrentProperties != null)
            {
                // Copies the current map into a new dictionary, so later in-place edits to
                // CurrentProperties do not change the new baseline; a null current map leaves an
                // empty baseline instead.
                BaselineProperties = new Dictionary<string, object>(CurrentProperties);
            }
            else
            {
                BaselineProperties = new Dictionary<string, object>();
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();
            // Only version 0 is accepted; any other byte, such as 1, throws before either map is
            // read.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Reads into the existing dictionaries in the order SerializeOutCommon writes them:
            // baseline first, then current.
            BaselineProperties.SerializeIn(br);
            CurrentProperties.SerializeIn(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);
            SerializeOutCommon(bw);
        }

        /// <summary>
        /// Shared by SerializeOut and SerializeOutToHistory, so both streams carry the same version
        /// byte and map layout after their base data.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);
            BaselineProperties.SerializeOut(bw);
            CurrentProperties.SerializeOut(bw);
        }

        public bool IsTriggered
        {
            get
            {
                // Requires a valid, non-empty baseline first, so a model never triggers before a
                // baseline exists; after that it triggers whenever EqualsEx reports the maps as
                // different.
                return IsDataValid && !BaselineProperties.EqualsEx(CurrentProperties);
            }
        }

    }

}
