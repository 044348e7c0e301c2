using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Extended AutoConfig model class.
    /// It adds a Monitor Status model to an AutoCongfigModel.
    /// </summary>
    public class AutoConfigModelEx : AutoConfigModel
    {
        /// <summary>
        /// The MonitorStatusModel.
        /// </summary>
        public MonitorStatusModel Status { get; set; } = new MonitorStatusModel();

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AutoConfigModelEx() : base()
        { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="model">AutoConfigModel to copy.</param>
        public AutoConfigModelEx(AutoConfigModel model) : base()
        {
            // Copy runs after the Status initializer, so Status stays a fresh default unless Copy
            // itself replaces it.
            this.Copy(model);
        }

        /// <summary>
        /// Deserializes from BinaryReader, the <see cref="AutoConfigModelEx"/>.
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            // Status is stored after all AutoConfigModel data, so base.SerializeIn must consume
            // its whole block first.
            base.SerializeIn(br);

            // MonitorStatusModel
            this.Status = new MonitorStatusModel(br);
        }

        /// <summary>
        /// Serializes the <see cref="AutoConfigModelEx"/> out to the BinaryWriter.
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Status must never be null here, since it is written without a presence flag and
            // always read back.
            this.Status.SerializeOut(bw);
        }
    }
}
