/*
 * Plain data holders for monitor charts: a Series has a title and a growing list of timestamped
 * DataPoint samples, each storing a byte value.
 */
using System;
using System.Collections.Generic;

namespace ServerManager.Lib.Monitors.ServerMonitors
{
	public class DataPoint
	{
		public DateTime DateTime;
		public byte Value;

		public DataPoint(DateTime dateTime, byte value)
		{
			DateTime = dateTime;
			Value = value;
		}
	}

	public class Series
	{
		public string Title;

		public List<DataPoint> DataPoints = new List<DataPoint>();

		public Series(string yAxisTitle)
		{
			this.Title = yAxisTitle;
		}
	}
}
