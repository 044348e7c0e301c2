using System;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp {
	/// <summary>
	/// FtpListResult: This class provides storage and access directory(LIST) information from FTP server.
	/// </summary>
	public class FtpListResult
	{
		/// <summary>
		/// When true, parse steps are traced to the console.
		/// </summary>
		bool DEBUG = false;
		
		/// <summary>
		/// File Type: the name is directory ?
		/// <br>if this item has type DIRECTORY , then the item is directory.</br>
		/// </summary>
		public const int DIRECTORY = 1;
		/// <summary>
		/// File Type: the name is file ?
		/// <br>if this item has type FILE, then the item is file.</br>
		/// </summary>
		public const int FILE = 2;
		/// <summary>
		/// File Type: the name is link ?
		/// <br>if this item has type LINK, the the item is a link.</br>
		/// </summary>
		public const int LINK = 3;
		/// <summary>
		/// File Type: the name is block device ?
		/// <br>if this item has type BLK_DEV, the the item is a block device.</br>
		/// </summary>
		public const int BLK_DEV = 4;
		/// <summary>
		/// File Type: the name is character device ?
		/// <br>if this item has type CHAR_DEV, the the item is a character device.</br>
		/// </summary>		
		public const int CHAR_DEV = 5;
		/// <summary>
		/// File Type: the name is other ?
		/// <br>if this item has type OTHERS, the the item is of some other type.</br>
		/// </summary>		
		public const int OTHERS = 6;
		
		/// <summary>
		/// Parallel arrays with one slot per listing line. index starts at -1, so Next must return
		/// true before any property is read.
		/// </summary>
		int[] type;
		int index = -1;
		long[] size;
		string[] permission;
		string[] owner;
		string[] group;
		string[] name;
		string[] date;
		
		/// <summary>
		/// Get the last modified date of the file.
		/// </summary>
		/// <returns></returns>		
		public string Date {
			get { return date[index]; }
		}
		/// <summary>
		/// Get group information about the file
		/// </summary>
		/// <returns></returns>
		public string Group {
			get { return group[index]; }
		}
		/// <summary>
		/// Get the name of the file.
		/// </summary>
		/// <returns></returns>
		public string Name {
			get { return name[index]; }
		}
		/// <summary>
		/// Get owner information of the file.
		/// </summary>
		/// <returns></returns>		
		public string Owner {
			get { return owner[index]; }
		}
		/// <summary>
		/// Get permission on the file.
		/// </summary>
		/// <returns></returns>
		public string Permission {
			get { return permission[index]; }
		}
		/// <summary>
		/// Get the size of the file
		/// </summary>
		/// <returns></returns>
		public long Size {
			get { return size[index]; }
		}
		/// <summary>
		/// Get the type of the file
		/// </summary>
		/// <returns></returns>
		public int Type {
			get { return type[index]; }
		}
		/// <summary>
		/// Check it allowed to read by owner.
		/// </summary>
		/// <returns></returns>
		public bool OwnerReadable {
			// permission has the type character stripped, so positions 0-8 are owner, group and
			// others rwx. An empty permission, as DOS listings give, makes every flag true.
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][0] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check it allowed to write by owner.
		/// </summary>
		/// <returns></returns>		
		public bool OwnerWritable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][1] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if owner can execute the file.
		/// </summary>
		/// <returns></returns>
		public bool OwnerExecutable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][2] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if group can read the file.
		/// </summary>
		/// <returns></returns>
		public bool GroupReadable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][3] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if group can write the file.
		/// </summary>
		/// <returns></returns>
		public bool GroupWritable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][4] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if the group can execute the file.
		/// </summary>
		/// <returns></returns>
		public bool GroupExecutable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][5] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if the global can read the file.
		/// </summary>
		/// <returns></returns>
		public bool GlobalReadable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][6] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if the global can write the file.
		/// </summary>
		/// <returns></returns>
		public bool GlobalWritable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][7] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Check if the global can execute the file.
		/// </summary>
		/// <returns></returns>
		public bool GlobalExecutable {
			get {
				if (permission[index].Equals("")) {
					return true;
				}
				if (permission[index][8] == '-') {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Get number of records
		/// </summary>
		/// <returns></returns>
		public int Count {
			get {
				if (name == null) {
					return 0;
				}
				return name.Length;
			}
		}
		/// <summary>
		/// Go to next record if it can.
		/// </summary>
		/// <returns>
		/// Return value has bool type. 
		/// <br>It is true, if FtpListResult points to next item</br>
		/// <br>It is false, if it cannot move to next item</br>
		/// </returns>
		public bool Next() {
			// Returns false on an empty or unparsed listing and leaves index unchanged.
			if (name != null && index < name.Length - 1) {
				index++;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Parse list (LIST) command returned string.
		/// </summary>
		/// <remarks>
		/// <br>Currently it can handle UNIX format and MS-DOS format</br>
		/// </remarks>
		/// <param name="strlist"></param>
		/// <param name="system_type"></param>
		public void ParseList(string strlist, String system_type) {
			// An empty strlist leaves the arrays null, so Count is 0. On non-Windows systems, a
			// first character that is not a Unix type letter is treated as a header line and
			// skipped. On Windows, such a listing is parsed as DOS format instead.
			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: Remote system type is " + system_type);
				System.Console.Out.WriteLine("FtpListResult: Parsing list ....... ");
			}
			
			if (strlist.Length > 0) {
				char t = strlist[0];
				/*
				 * The when connected with Serv-U ftp daemon (ver 2.5c with Win2k), 
				 * it sends "total 220" string. To handle this situation, we need
				 * to check string. 
				 */
				if (system_type.ToLower().IndexOf("windows") == -1) {
					if (t == 'd' || t == '-' || t == 'l' || t == 'b' || t == 'c') {
						parseUnixList(strlist, 0);
					} else {
						parseUnixList(strlist, 1);
					}
				} else {
					if (t == 'd' || t == '-' || t == 'l' || t == 'b' || t == 'c') {
						parseUnixList(strlist, 0);
					} else {
						parseDosList(strlist);
					}
				}

			} else {
				if (DEBUG) {
					System.Console.Out.WriteLine("FtpListResult: Length of String == 0, return.");
				}
			}
		}

		private void parseUnixList(string strlist, int skip) {
			String str;
			int ibegin;
			int iend;
			int count;
			
			// Each record is cut at '\n', or at the end of the string for the last one. The '\r'
			// before it is removed by the Trim of the name.
			count = countLine(strlist) - skip;
			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: Parse UNIX format list ...... skip " + skip + " line");
			}
			
			type = new int[count];
			permission  = new string[count];
			owner  = new string[count];
			group  = new string[count];
			size  = new long[count];
			name  = new string[count];
			date  = new string[count];			
			ibegin = 0;
			
			// skip first line
			if (skip == 1) {
				ibegin = strlist.IndexOf('\n') + 1;
			}
			
			for (int i = 0; i < count; i++) {
				iend = strlist.Substring(ibegin).IndexOf('\n');
				if (iend == -1) {
					iend = strlist.Length - ibegin;
				}
				str = strlist.Substring(ibegin, (ibegin + iend)-ibegin);
				if (DEBUG) {
					System.Console.Out.WriteLine("FtpListResult: " + str);
				}
				ibegin = ibegin + iend + 1;
				int dateTokenNum = 3;
				Tokenizer str_token = new Tokenizer(str, " ");
        string s;
				s = str_token.NextToken();
				type[i] = parseType(s);
				permission[i] = parsePermission(s);
				// The second column, the link count, is discarded.
				str_token.NextToken();
				owner[i] = str_token.NextToken();
				group[i] = str_token.NextToken();
				string devNo = "";
				if (type[i] == BLK_DEV || type[i] == CHAR_DEV) {
					// For devices the size slot then holds the second device number.
					devNo = str_token.NextToken();	// it ends with , (comma). for example, 2,1
				}
				date[i] = "";
				// When the size slot does not parse, the listing has no group column. In that case
				// the group token is the size, the token just read is the month, and only two date
				// tokens remain. Example: "-rw-r--r-- 1 u 1234 Jan 5 2020 f" gives size 1234 and
				// date "Jan 5 2020".
				try {
					size[i] = long.Parse(s = str_token.NextToken());
				} catch (FormatException)  {
					try {
						size[i] = long.Parse(group[i]);
					} catch (FormatException) {
						size[i] = long.Parse(devNo);
					}
					date[i] = s + " ";
					group[i] = "";
          dateTokenNum = 2;
				}
				for (int j = 0; j < dateTokenNum; j++) {
					if (j > 0) {
						date[i] = date[i] + " ";
					}
					date[i] = date[i] + str_token.NextToken();
				}
				// The name is the rest of the line, so names containing spaces stay whole. For
				// links, "a -> b" becomes "a".
				name[i] = str_token.NextToken("\n").Trim();
				if (type[i] == LINK) {
					int pos = name[i].LastIndexOf("->");
					if (pos > -1) {
						name[i] = name[i].Substring(0, pos).Trim();
					}
				}
			}
			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: Parse list finished.");
			}
		}
		
		/// <summary>
		/// Each line is expected as date, time, "&lt;DIR&gt;" or a size, then the name. Permission,
		/// owner and group are empty, and a size that is not a number throws FormatException.
		/// </summary>
		private void parseDosList(string strlist) {
			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: Parsing MS-DOS list ..... ");
			}
			
			int count = countLine(strlist);
			int ibegin = 0;
			String temp;
			int iend;
			
			type = new int[count];
			permission = new string[count];
			owner = new string[count];
			group = new string[count];
			size = new long[count];
			name = new string[count];
			date = new string[count];
			
			for (int i = 0; i < count; i++) {
				iend = strlist.Substring(ibegin).IndexOf('\n');
				if (iend == -1) {
					iend = strlist.Length - ibegin;
				}
				String t = strlist.Substring(ibegin, (ibegin + iend) - ibegin);
				ibegin = ibegin + iend + 1;

				permission[i] = "";
				owner[i] = "";
				group[i] = "";
				Tokenizer str_token = new Tokenizer(t, " ");
				// set date
				date[i] = str_token.NextToken() + " " + str_token.NextToken();
				
				// <dir> : file type = dir and size := 0
				// number : file type := file, nad size set
				temp = str_token.NextToken();
				if (temp.Equals("<DIR>")) {
					type[i] = DIRECTORY;
					size[i] = 0;
				} else {
					type[i] = FILE;
					size[i] = long.Parse(temp);
				}
				// set name
				// remove \r from name
				name[i] = str_token.NextToken("\n").Trim();
			}
			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: Parse finished.");
			}
		}
		
		private int parseType(string str) {
			int type;
			char c;
			
			c = str[0];
			if (c == 'd') {
				type = DIRECTORY;
			} else if (c == '-') {
				type = FILE;
			} else if (c == 'l') {
				type = LINK;
			} else if (c == 'b') {
				type = BLK_DEV;
			} else if (c == 'c') {
				type = CHAR_DEV;
			} else {
				type = OTHERS;
			}
			
			return type;
		}
		
		private string parsePermission(string str) {
			// Drops the type character, so "drwxr-xr-x" becomes "rwxr-xr-x".
			return str.Substring(1, str.Length - 1);
		}
		
		/// <summary>
		/// Counts '\n' terminators plus one unterminated tail. "a\nb\n" gives 2, "a\nb" gives 2,
		/// and "" gives 0.
		/// </summary>
		private int countLine(string str) {
			int iend = 0, count = 0;
			int ibegin = 0;
			
			while ((iend = str.Substring(ibegin).IndexOf("\n")) != -1) {
				count++;
				ibegin = ibegin + iend + 1;
			} 
			
			if (str.Substring(ibegin).Length > 0) {
				count++;
			}

			if (DEBUG) {
				System.Console.Out.WriteLine("FtpListResult: " + count + " number of lines counted.");
			}
			return count;
		}
	}
}
