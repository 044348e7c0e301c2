using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This model represents a chart.
    /// It is added to a data source to be added to the UI.
    /// It contains a collection of VariableDataPoints so can trend a variable over a given period of time.
    /// </summary>
    public class ChartModel : BaseModel
    {
        /// <summary>
        /// Bump this and branch in SerializeIn when the field layout changes; only version 0 is
        /// accepted.
        /// </summary>
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Gets / Sets the Title for the chart.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets / Sets the Title for the Y-Axis of the chart.
        /// </summary>
        public string YAxixTitle { get; set; }

        /// <summary>
        /// Gets / Sets the current color index to use for this chart.
        /// </summary>
        public int ColorIndex { get; set; }

        /// <summary>
        /// Gets / Sets the <see cref="DataTableDataTypes"/> for this chart.
        /// </summary>
        public DataTableDataTypes DataType { get; set; }

        /// <summary>
        /// Gets / Sets the collection of VariableDataPoints that make up this chart.
        /// </summary>
        public List<VariableDataPoint> Models { get; set; }

        public Dictionary<string, List<VariableDataPoint>> SeriesModels { get; set; }

        public GenericComplexCriteria WarningCriteria { get; set; }
        public GenericComplexCriteria CriticalCriteria { get; set; }

        /// <summary>
        /// Gets / Sets the lowest value in the chart.
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// Gets / Sets the highest value in the chart.
        /// </summary>
        public double MaxValue { get; set; } = 100.0;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ChartModel() : base()
        {

        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ChartModel(BinaryReader br) : base(br)
        {

        }

        /// <summary>
        /// Deserializes from the BinaryReader, this model.
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < 0 || version > VERSION_0)
                throw new VersionException(this, version);

            this.Title = br.ReadString();
            this.YAxixTitle = br.ReadString();
            this.ColorIndex = br.ReadInt32();
            // DataType is stored as one byte, so its enum values must stay within 0 to 255.
            this.DataType = (DataTableDataTypes)br.ReadByte();

            // Each nullable member is preceded by a presence flag; when false, the member is left
            // as it was before reading.
            if (br.ReadBoolean())
            {
                int ctModels = br.ReadInt32();
                this.Models = new List<VariableDataPoint>();
                for (int i = 0; i < ctModels; i++)
                    this.Models.Add(new VariableDataPoint(br));
            }

            if (br.ReadBoolean())
            {
                int count = br.ReadInt32();
                this.SeriesModels = new Dictionary<string, List<VariableDataPoint>>();
                for (int i = 0; i < count; i++)
                {
                    string key = br.ReadString();
                    int ctModels = br.ReadInt32();
                    List<VariableDataPoint> models = new List<VariableDataPoint>();
                    for (int j = 0; j < ctModels; j++)
                        models.Add(new VariableDataPoint(br));
                    // Dictionary.Add throws on a repeated key; keys written from a dictionary are
                    // unique, so this only fails on corrupt data.
                    this.SeriesModels.Add(key, models);
                }
            }

            if (br.ReadBoolean())
                this.WarningCriteria = new GenericComplexCriteria(null, br);

            if (br.ReadBoolean())
                this.CriticalCriteria = new GenericComplexCriteria(null, br);

            // Min and max are written last, after the optional blocks, regardless of which blocks
            // were present.
            this.MinValue = br.ReadDouble();
            this.MaxValue = br.ReadDouble();
        }

        /// <summary>
        /// Serializes this model out to the BinaryWriter.
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.WriteString(this.Title);
            bw.WriteString(this.YAxixTitle);
            bw.Write(this.ColorIndex);
            bw.Write((byte)this.DataType);

            bw.Write(this.Models != null);
            if (this.Models != null)
            {
                bw.Write(this.Models.Count);
                foreach (VariableDataPoint model in this.Models)
                    model.SerializeOut(bw);
            }

            bw.Write(this.SeriesModels != null);
            if (this.SeriesModels != null)
            {
                bw.Write(this.SeriesModels.Count);
                foreach (KeyValuePair<string,List<VariableDataPoint>> pair in this.SeriesModels)
                {
                    bw.WriteString(pair.Key);
                    // A series whose list is null would throw here; Add always creates the list
                    // before storing points.
                    bw.Write(pair.Value.Count);
                    foreach (VariableDataPoint model in pair.Value)
                        model.SerializeOut(bw);
                }
            }

            bw.Write(this.WarningCriteria != null);
            if (this.WarningCriteria != null)
                this.WarningCriteria.SerializeOut(bw);

            bw.Write(this.CriticalCriteria != null);
            if (this.CriticalCriteria != null)
                this.CriticalCriteria.SerializeOut(bw);

            bw.Write(this.MinValue);
            bw.Write(this.MaxValue);
        }

        /// <summary>
        /// Adds a sample to the Models list.
        /// </summary>
        /// <param name="dateTime">The sample's date-time.</param>
        /// <param name="model">The <see cref="VariableModel"/> that contains the sample.</param>
        public void Add(DateTime dateTime, VariableModel model)
        {
            // The range only widens: it starts at 0 to 100, so a sample of 150 raises MaxValue to
            // 150 and a sample of 40 changes nothing.
            if (model.DoubleValue > this.MaxValue)
                this.MaxValue = model.DoubleValue;
            
            if (model.DoubleValue < this.MinValue)
                this.MinValue = model.DoubleValue;

            if (this.Models == null)
                this.Models = new List<VariableDataPoint>();

            this.Models.Add(new VariableDataPoint(dateTime, model));
        }

        /// <summary>
        /// Same range tracking as Add, but appends to the named series, creating the series list on
        /// its first sample.
        /// </summary>
        public void Add(string key, DateTime dateTime, VariableModel model)
        {
            if (model.DoubleValue > this.MaxValue)
                this.MaxValue = model.DoubleValue;

            if (model.DoubleValue < this.MinValue)
                this.MinValue = model.DoubleValue;

            if (this.SeriesModels == null)
                this.SeriesModels = new Dictionary<string, List<VariableDataPoint>>();

            if (!this.SeriesModels.ContainsKey(key))
                this.SeriesModels.Add(key, new List<VariableDataPoint>());

            this.SeriesModels[key].Add(new VariableDataPoint(dateTime, model));
        }
    }
}
