/*
 * Repositions a log reader just past the last record already processed, which is identified by its
 * text. A first Advance pass counts every record equal to lastLine. The file is then reopened and
 * moved to the last of those occurrences. Start-delimited records replay a stored line count,
 * while other formats rerun Advance and stop at the final match. When nothing matches, or the
 * second pass finds fewer matches, the returned reader sits at the start of the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog
{
	public static class TruncateHelper
	{
		public static StreamReader AdvanceToLastPosition(EntryPatternCfg cfg, string fileName, StreamReader sr,
			string lastLine, IStatus observer)
		{
			int lineNumber;
			// A maxCount of 0 makes Advance scan to the end of the file and count all matches, so
			// lineNumber refers to the last match found.
			int cnt = Advance(cfg, sr, lastLine, 0, out lineNumber);
			// The counting pass consumed the stream, so a fresh reader at the file start is opened
			// before positioning.
			sr.Close();
			sr = CBFile.OpenStreamReader(fileName, true);

			if (cnt > 0)
			{
				// Start-delimited records record the matching line count,
				// so the reader can be replayed line by line.
				if (cfg.DelimitLines && cfg.DelimiterType == DelimiterTypes.STARTS_WITH)
				{
					// Advance through some reads
					for (int i = 0; i < lineNumber; i++)
					{
						sr.ReadLine();
					}
					observer.Status(Priority.Info, String.Format(
						"Found last read line within truncated file.  Last line: {0}", lastLine));
				}
				else
				{
					// This pass stops at the cnt-th match, which is the last occurrence, and
					// leaves the reader right after it; for example, lastLine seen 3 times gives
					// cnt 3, and this pass returns on the third.
					int cnt2 = Advance(cfg, sr, lastLine, cnt, out lineNumber);
					if (cnt2 == cnt)
					{
						observer.Status(Priority.Info, String.Format(
							"Found last read line within truncated file.  Last line: {0}", lastLine));
					}
					else
					{
						// This pass found fewer matches than the first, so the reader is reset to
						// the file start.
						sr.Close();
						sr = CBFile.OpenStreamReader(fileName, true);
					}
				}
			}

			return sr;
		}

		/// <summary>
		/// Counts records whose text equals lastLine and returns as soon as the count reaches a
		/// positive maxCount. lineNumber is set only for STARTS_WITH records: it holds how many
		/// lines to read to land just past the last counted record.
		/// </summary>
		private static int Advance(EntryPatternCfg cfg, StreamReader sr, string lastLine, int maxCount, out int lineNumber)
		{
			lineNumber = 0;
			string line = null;
			string collectedLines = null;

			int cnt = 0;
			int recordCnt = 0;
			if (!cfg.DelimitLines)
			{
				// Iterate through until end of file and then be positioned correctly for
				// the next line.
				while (!sr.EndOfStream)
				{
					// Each line is its own record, so after an early return the reader already
					// sits after the matched line.
					line = sr.ReadLine();
					if (Compare(line, lastLine) == 0)
					{
						cnt++;
						if (maxCount > 0 && cnt == maxCount)
						{
							return cnt;
						}
					}
				}
			}
			else
			{
				switch (cfg.DelimiterType)
				{
					case DelimiterTypes.STARTS_WITH:
						bool isFirst = true;
						StringBuilder sb = new StringBuilder(4096);
						while (!sr.EndOfStream)
						{
							line = sr.ReadLine();
							recordCnt++;
							// An empty first line is dropped; any other first line opens the first
							// record.
							if (isFirst)
							{
								isFirst = false;
								if (!String.IsNullOrEmpty(line))
								{
									sb.AppendLine(line);
								}
							}
							else
							{
								// With an empty Delimiter, a blank line closes the current record.
								if (cfg.Delimiter == String.Empty)
								{
									// Attempt to backup, since the record ended properly.
									if (line == String.Empty)
									{
										if (Compare(sb.ToString(), lastLine) == 0)
										{
											cnt++;
											lineNumber = (recordCnt - 1);
											if (maxCount > 0 && cnt == maxCount)
											{
												return cnt;
											}
										}
										sb.Length = 0;
									}
								}
								else
								{
									bool isMatch = false;
									if (cfg.UseRegEx)
									{
										if (Regex.IsMatch(line, cfg.Delimiter))
										{
											isMatch = true;
										}
									}
									else
									{
										if (line.StartsWith(cfg.Delimiter))
										{
											isMatch = true;
										}
									}

									if (isMatch)
									{
										if (Compare(sb.ToString(), lastLine) == 0)
										{
											cnt++;
											lineNumber = (recordCnt - 1);
											if (maxCount > 0 && cnt == maxCount)
											{
												return cnt;
											}
										}
										sb.Length = 0;
									}
								}
								// The line that closed the previous record, either the delimiter
								// line or a blank, opens the new one.
								sb.AppendLine(line);
							}
						}

						collectedLines = sb.ToString();
						if (!String.IsNullOrEmpty(collectedLines) &&
							(Compare(collectedLines, lastLine) == 0))
						{
							cnt++;
							// The final record runs to the end of the file, so all its lines are replayed.
							lineNumber = recordCnt;
							// The end of the file has been reached, so any positive maxCount
							// returns here even when cnt falls short of it.
							if (maxCount > 0)
							{
								return cnt;
							}
						}
						break;
					case DelimiterTypes.ENDS_WITH:

						while (!sr.EndOfStream)
						{
							line = sr.ReadLine();
							if (collectedLines == null)
							{
								collectedLines = line;
							}
							else
							{
								// Lines are joined with \r\n and no trailing break, so a matching
								// delimiter line belongs to the record it ends.
								collectedLines = collectedLines + "\r\n" + line;
							}

							if (cfg.EndDelimiter == String.Empty)
							{
								// A blank terminator leaves collectedLines ending in \r\n, which
								// Compare strips before matching.
								if (line == String.Empty)
								{
									if (Compare(collectedLines, lastLine) == 0)
									{
										cnt++;
										if (maxCount > 0 && cnt == maxCount)
										{
											return cnt;
										}
									}
									collectedLines = null;
								}
							}
							else
							{
								bool isMatch = false;
								if (cfg.UseRegEx)
								{
									if (Regex.IsMatch(line, cfg.EndDelimiter))
									{
										isMatch = true;
									}
								}
								else
								{
									if (line.EndsWith(cfg.EndDelimiter))
									{
										isMatch = true;
									}
								}

								if (isMatch)
								{
									if (Compare(collectedLines, lastLine) == 0)
									{
										cnt++;
										if (maxCount > 0 && cnt == maxCount)
										{
											return cnt;
										}
									}
									collectedLines = null;
								}
							}
						}

						// Trailing text with no end delimiter still counts as a record.
						if (!String.IsNullOrEmpty(collectedLines) &&
							(Compare(collectedLines, lastLine) == 0))
						{
							cnt++;
							if (maxCount > 0)
							{
								return cnt;
							}
						}
						break;
				}
			}
			return cnt;
		}

		private static int Compare(string currentLine, string lastLine)
		{
			// StringBuilder.AppendLine and blank terminators leave a closing line break. One
			// trailing \r\n is removed before comparing, and a result of 0 means equal.
			if (currentLine.EndsWith("\r\n"))
			{
				currentLine = currentLine.Remove(currentLine.Length - 2);
			}
			return String.Compare(currentLine, lastLine);
		}
	}
}
