/*
 * Implements a small FTP client on raw sockets: one control socket carries CRLF commands, and a
 * new passive-mode data socket is opened for each transfer. Every command goes through
 * SendCommand, which by default reads the reply through ReadResponse into the shared fields result
 * and resultCode; callers inspect those fields right after the call. Connect must succeed before
 * ChangeDirectory, DeleteFile, Stor or Retr, because each of them checks connected first. Close
 * and Cancel tear down both sockets and reset the tracked directory and system type. Events report
 * status text, commands sent (with the password masked), each reply line received, and bytes
 * uploaded.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;

using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp 
{

  public class FtpClient 
  {
    /// <summary>
    /// Milliseconds; applied as both the send and receive timeout on the control socket and on each
    /// data socket.
    /// </summary>
    private const int SOCKET_TIMEOUT = 30000;
    private object synchObject = new object();

    /// <summary>
    /// The text of the last reply line, without CRLF; resultCode holds its three-digit code.
    /// </summary>
    private string result;
    /// <summary>
    /// Shared by ReadToEOL, as its write position, and by retr, as its receive count.
    /// </summary>
    private int bytes;
    private int resultCode;
    /// <summary>
    /// One control reply line must fit in these 512 bytes, or ReadToEOL throws "Buffer overflow".
    /// </summary>
    private byte[] buffer = new byte[512];
    /// <summary>
    /// Tracked on the client side by cwd rather than read from the PWD reply; empty means the login
    /// directory.
    /// </summary>
    private string currentDirectory = "";
    private ListItem[] listItems = new ListItem[0];
    private Socket clientSocket;
    private Socket dataSocket;
    private bool connected; 
    private FtpClientConnection conn;
    private string system;

    public delegate void StatusHandler(Priority pri, string msg);
    public delegate void SendStatusHandler(string msg);
    public delegate void RecvStatusHandler(string msg);
    public delegate void BytesWrittenHandler(int count);
    public event StatusHandler Status;
    public event SendStatusHandler SendStatus;
    public event RecvStatusHandler RecvStatus;
    public event BytesWrittenHandler BytesWritten;

    public FtpClient(FtpClientConnection conn) 
    {
      this.conn = conn;
    }

    public string CurrentDirectory 
    {
      get { return currentDirectory; }
    }
    public ListItem[] DirectoryItems 
    {
      get { return listItems; }
    }
    public bool IsConnected 
    {
      get { return connected; }
    }

    public void Connect() 
    {
      try 
      {
        // Drops any earlier session, so calling Connect again does not leave stale sockets open.
        Close();
        status(Priority.Info, "Opening connection to " + conn.Host + "...");
        clientSocket = new Socket(AddressFamily.InterNetwork, 
          SocketType.Stream, ProtocolType.Tcp);
        
        clientSocket.SetSocketOption(SocketOptionLevel.Socket, 
          SocketOptionName.ReceiveTimeout, SOCKET_TIMEOUT);
        clientSocket.SetSocketOption(SocketOptionLevel.Socket, 
          SocketOptionName.SendTimeout, SOCKET_TIMEOUT);
        clientSocket.Connect(conn.Host, conn.Port);
        
        ReadResponse();
        // 220 is the server greeting; anything else aborts before login.
        if (resultCode != 220) {
          throw new FtpException(result);
        }

        string user = conn.Anonymous ? "anonymous" : conn.User;
        string pswd = conn.Anonymous ? "anonymous" : conn.Pswd;
        
        SendCommand("USER " + user);
        // 230 means the user is logged in without a password; 331 means a password is required
        // next.
        if (resultCode != 331 && resultCode != 230) {
          throw new FtpException(result);
        }
        
        if (resultCode == 331) {
          SendCommand("PASS " + pswd);
          if (resultCode != 230 && resultCode != 202) {
            throw new FtpException(result);
          }
        }

        // Set before ChangeDirectory, because that method refuses to run unless connected is true.
        connected = true;
        status(Priority.Notice, "Connected to " + conn.Host);

        if (conn.Dir != null && conn.Dir.Length > 0) {
          ChangeDirectory(conn.Dir);
        }
        syst();
      } catch (Exception) {
        Close();
        throw;
      }
    }

    private void CloseSocket()
    {
      try
      {
        if (clientSocket != null)
          clientSocket.Close();
      }
      catch (Exception)
      {
      }
    }

    private void CloseSocket(Socket s)
    {
      try
      {
        if (s != null)
          s.Close();
      }
      catch (Exception)
      {
      }
    }

    public void Close() 
    {
      try
      {
        if (connected) 
        {
          status(Priority.Debug, "Closing connection to " + conn.Host + "...");
          // QUIT is sent without waiting for a reply; errors here are swallowed, and the finally
          // block always resets the state.
          SendCommand("QUIT", false);
          status(Priority.Info, "Connection closed");
        }
      }
      catch (Exception){}
      finally
      {
        CloseSocket(dataSocket);
        CloseSocket(clientSocket);
        connected = false;
        currentDirectory = string.Empty;
        system = null;
      }
    }

    /// <summary>
    /// Resets the same state as Close but sends no QUIT, so it can abort a session whose control
    /// channel is stuck.
    /// </summary>
    public void Cancel()
    {
      try
      {
        CloseSocket(dataSocket);
        CloseSocket(clientSocket);
        connected = false;
        currentDirectory = string.Empty;
        system = null;
      }
      catch (Exception){}
    }
    
    public void Test() 
    {
      Connect();
      Close();
    }

    public void ChangeDirectory(string dir) 
    {
      if (!connected) throw new Exception("Not connected.");

      status(Priority.Debug, "Changing current directory to " + dir + "...");
      char[] sep = { '/' };

      // get path list
      string[] dirnames = dir.Split(sep);
      // Example: currentDirectory "/a/b" splits to ["", "a", "b"] and dir "/a/c" to ["", "a",
      // "c"]. That gives match = 2 and level = 1, so there is one "..", followed by cwd("c").
      string[] cdirnames = currentDirectory.Split(sep);

      // compare path list
      int match = 0; // count of matched path
      for (int i = 0; i < dirnames.Length; i++) 
      {
        // The loop stops at the first position where the two paths differ or the current path runs
        // out.
        if (cdirnames.Length <= i || cdirnames[i] != dirnames[i]) // directory names are different
          break;
        match++;
      }
      
      int level = cdirnames.Length - match; // directory level to back up

      for (int i = 0; i < level; i++) {
        cwd("..");
        cdirnames = currentDirectory.Split(sep);
      }

      // A leading empty element from an absolute path is already counted in match, or else skipped
      // by cwd.
      for (int i = match; i < dirnames.Length; i++) {
        cwd(dirnames[i]);
      }

      status(Priority.Info, "Current directory is " + currentDirectory);
    }

    public void DeleteFile(string fileName, bool throwOnError) 
    {
      if (!connected) throw new FtpException("Not connected");

      status(Priority.Debug, "Deleting " + fileName + "...");
      SendCommand("DELE " + fileName);
      
      // With throwOnError false, the reply code is not checked at all.
      if (throwOnError && resultCode != 250) {
        throw new FtpException(result);
      }
    }    

    public uint Stor(string inputFullPath, string outputFilename) 
    {
      if (!connected) throw new FtpException("Not connected");
      status(Priority.Debug, "Uploading " + inputFullPath + "...");

      DateTime tx1 = DateTime.Now;

      int size = stor(inputFullPath, outputFilename);

      DateTime tx2 = DateTime.Now;

      // The elapsed time is floored at one tick so the division below never divides by zero.
      decimal diffSecs = Decimal.Divide(Math.Max(tx2.Ticks - tx1.Ticks, 1L), TimeSpan.TicksPerSecond);
      decimal bits = (decimal)size * 8;
      // Example: 1,250,000 bytes in 2 s gives 10,000,000 bits, which is 10 / 2 = 5.00 Mbit/s.
      decimal diffSizes = Decimal.Divide(bits, 1000000) / diffSecs;
      string rate = diffSizes.ToString("#,##0.00");
      status(Priority.Info, String.Format("Uploaded {0} at {1} Mbit/s", outputFilename, rate));

      // Returns the rate in bits per second, not the byte count, capped at uint.MaxValue.
      return (uint)Math.Min(Decimal.Divide(bits, diffSecs), uint.MaxValue);
    }
    
    public uint Retr(string inputFileName, string outputFullPath)
    {
      if (!connected) throw new FtpException("Not connected");
      status(Priority.Debug, "Downloading " + inputFileName + "...");

      DateTime tx1 = DateTime.Now;

      int size = retr(inputFileName, outputFullPath);

      DateTime tx2 = DateTime.Now;

      decimal diffSecs = Decimal.Divide(Math.Max(tx2.Ticks - tx1.Ticks, 1L), TimeSpan.TicksPerSecond);
      decimal bits = (decimal)size * 8;
      decimal diffSizes = Decimal.Divide(bits, 1000000) / diffSecs;
      string rate = diffSizes.ToString("#,##0.00");
      status(Priority.Info, String.Format("Downloaded {0} at {1} Mbit/s", inputFileName, rate));
      return (uint)Math.Min(Decimal.Divide(bits, diffSecs), uint.MaxValue);
    }

    private void cwd(string dir) 
    {
      // Null, empty and "." names send nothing, so split paths with empty parts are safe to pass
      // in.
      if (dir == null || dir.Equals(".") || dir.Length == 0) 
        return;
      SendCommand("CWD " + dir);
      if (resultCode != 250) { throw new FtpException(result); }

      // PWD is only checked for code 257; the path it reports is not used.
      SendCommand("PWD");
      if (resultCode != 257) { throw new FtpException(result); }

      if (dir == "..") 
      {
        if (currentDirectory != "") 
        {
          // Example: "/a/b" becomes "/a", and "/a" becomes "".
          int l = currentDirectory.LastIndexOf('/');
          currentDirectory = currentDirectory.Substring(0, l);
        }
      } 
      else
        currentDirectory = currentDirectory + "/" + dir;
    }

    // File transfer functions.
    private int stor(string inputFullPath, string outputFilename) 
    {
      // The data connection is opened by PASV before STOR is sent; the server then answers 125 or
      // 150 on the control channel.
      int size = 0;
      FileInfo fi = new FileInfo(inputFullPath);

      if (!fi.Exists)
        throw new Exception("File not found.");

      using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read))
      {
        using (Socket s = dataSocket = OpenDataConnection()) 
        {
          SendCommand("STOR " + outputFilename);
          if (resultCode != 125 && resultCode != 150) { throw new FtpException(result); }

          int offset = 0;
          byte[] buffer = new byte[4096];
          while((offset = fs.Read(buffer, 0, buffer.Length)) > 0) 
          {
            size += offset;
            // BytesWritten fires once per chunk of up to 4096 bytes.
            dataSocket.Send(buffer, 0, offset, SocketFlags.None);
            if (null != BytesWritten)
              BytesWritten(offset);
          }
          // Closing the data socket marks the end of the file for the server; only after that does
          // the final 226 arrive on the control channel.
          dataSocket.Close();
        }
        fs.Close();
      }

      ReadResponse();
      if (resultCode != 226 )
      {
        throw new FtpException(result);
      }

      return size;
    }    

    private int retr(string inputFileName, string outputFullPath) 
    {
      int size = 0;
      using (FileStream fs = new FileStream(outputFullPath, FileMode.Create, FileAccess.Write))
      {
        using (Socket s = dataSocket = OpenDataConnection()) 
        {
          SendCommand("RETR " + inputFileName);
          
          if (resultCode !=125 && resultCode != 150) {
            throw new FtpException(result);
          }

          byte[] buffer = new byte[4096];
          // The download ends when Receive returns 0, after the server closes the data connection.
          bytes = dataSocket.Receive(buffer, buffer.Length, SocketFlags.None);
          while (bytes > 0) 
          {
            fs.Write(buffer, 0, bytes);
            size += bytes;
            bytes = dataSocket.Receive(buffer, buffer.Length, SocketFlags.None);
          }
          dataSocket.Close();
        }
        fs.Close();
      }

      ReadResponse();
      // Both 226 and 250 are accepted as a completed transfer.
      if (resultCode != 226 && resultCode != 250) {
        throw new FtpException(result);
      }

      return size;
    }
    
    // Private functions.
    private void syst() 
    {
      SendCommand("SYST");
      if (resultCode != 215) { throw new FtpException(result); }
      // Stores the whole SYST reply line, code included.
      system = result;
    }
    
    private void ReadResponse() 
    {
      result = ReadToEOL();

      // According to RFC 959, a response is formatted as:
      // XYZ response text \r\n
      // where XYZ is a three digit number and 'response text' is just
      // some text.
      // Additionally, a response may consist of multiple lines.  If so
      // the continuation lines follow the format: XYZ-response text \r\n
      // So if the next response char is '-' then we must read again
      // until we find XYZ-...
      
      if (result.Length < 3) {
        // Replies shorter than three characters have no code; resultCode is set to -1 before
        // throwing.
        resultCode = -1;
        throw new FtpException("Invalid response");
      }

      // Example: "230-Welcome" is reported through RecvStatus and then reading continues; "230 OK"
      // finally sets resultCode to 230 and result to "230 OK".
      if (result.Length > 3 && result.ToCharArray()[3] == '-') {
        if (null != RecvStatus)
          RecvStatus(result);
        ReadResponse();
        return;
      }

      // Extract response code.
      string sResultCode = result.Substring(0, 3);
      try 
      {
        // If the first three characters are blank, as on indented continuation text, the line is
        // reported and reading goes on; any other parse failure is rethrown.
        resultCode = int.Parse(sResultCode);
      } 
      catch (Exception) 
      {
        if (sResultCode.Trim().Length == 0) 
        {
          if (null != RecvStatus)
            RecvStatus(result);
          ReadResponse();
          return;
        }
        throw;
      }

      if (null != RecvStatus)
        RecvStatus(result);
    }
    
    private string ReadToEOL() 
    {
      bytes = 0;      
      for (; bytes < buffer.Length; bytes++) 
      {
        // Reads one byte at a time so nothing past the CRLF is consumed from the control socket.
        if (1 == clientSocket.Receive(buffer, bytes, 1, SocketFlags.None))
        {
          if (bytes > 0 && buffer[bytes]==10 && buffer[bytes-1]==13)
          {
            try 
            {
              // bytes points at the LF, so a length of bytes - 1 leaves out both CR and LF.
              return Encoding.ASCII.GetString(buffer, 0, bytes - 1);
            } 
            catch (Exception ex)
            {
              throw new FtpException("Non-Ascii data received. " + ex.Message);
            }              
          }
        } 
        else 
          throw new FtpException("Socket error");
      }
      throw new FtpException("Buffer overflow");
    }
    
    private void SendCommand(string command) 
    {
      SendCommand(command, true);
    }

    // Sends a command and waits for a response
    private void SendCommand(string command, bool getResponse) 
    {
      // log password asterisks for PASS command
      if (command.StartsWith("PASS "))
      {
        // Only the logged text is masked, with one asterisk per password character; the real
        // command is sent unchanged below.
        string cmd = "PASS ";
        int cnt = command.Length - 5;
        for (int i = 0; i < cnt; i++)
        {
          cmd += "*";
        }
        if (null != SendStatus)
          SendStatus(cmd);
      }
      else
      {
        if (null != SendStatus)
          SendStatus(command);
      }
            
      Byte[] buffer = Encoding.ASCII.GetBytes((command+"\r\n").ToCharArray());
      clientSocket.Send(buffer, buffer.Length, SocketFlags.None);

      if (getResponse)
        ReadResponse();
    }

    // Opens a data connection at the client specified
    // by the IP and port specified.
    private Socket OpenDataConnection() 
    {
      // Sends PASV and expects a 227 reply whose parentheses hold six comma-separated numbers:
      // four for the address and two for the port.
      Socket s = null;
      string h = null;
      int port = 0;
      try 
      {
        SendCommand("PASV");
        if (resultCode != 227)
          throw new FtpException(result);
        int index1 = result.IndexOf('(');
        int index2 = result.IndexOf(')');
        string[] ipData = result.Substring(index1 + 1, index2 - index1 - 1).Split(',');
        if (ipData.Length != 6)
          throw new FtpException("Invalid PASV result");
        int[] parts = new int[6];
        IPEndPoint ep;
        for (int i = 0; i < 6; i++) 
        {
          try 
          {
            // Convert.ToByte rejects any part outside 0 to 255.
            parts[i] = Convert.ToByte(ipData[i]);
          } 
          catch (Exception) 
          {
            throw new FtpException("Invalid PASV result");
          }
        }
        h = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];
        // Example: the parts 19 and 137 give 19 * 256 + 137 = 5001.
        port = (parts[4] << 8) + parts[5];
        s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 
          SOCKET_TIMEOUT);
        s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 
          SOCKET_TIMEOUT);
        ep = new IPEndPoint(IPAddress.Parse(h), port);
        s.Connect(ep);
        status(Priority.Debug, "Opened data connection to " + h + ":" + port);
      } 
      catch (Exception ex) 
      {
        // Every failure, including a bad PASV reply, is rewrapped as a plain Exception, with the
        // endpoint added once it is known.
        if (h != null && port > 0) 
          throw new Exception("Unable to open data connection to " + h + ":" + port + ". " + ex.Message);
        else
          throw new Exception("Unable to open data connection. " + ex.Message);
      }

      return s;
    }

    // Fires a status event
    private void status(Priority pri, string msg) 
    {
      // The event fires only when a handler is attached.
      if (Status != null)
        Status(pri, msg);
    }
  }
}
