using System;
using System.IO;
using System.Net;
using System.DirectoryServices;
using ServerManager.Lib;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.DirectoryServices
{
    /// <summary>
    /// Definition of how to connect to LDAP.
    /// </summary>
    public class DirectoryServiceCfg
    {
        /// <summary>
        /// Not part of Equals; per the Id property's summary it is an index, not a unique key.
        /// </summary>
        private uint id;
        public string host;	        // Host value similar to IPAddress
        public string path;		    // Path similar to "msdn-ds3,dc=winntmg,dc=msft,dc=net"
        public bool authenticate = false;	
        public string user;		    // User name
        public string pswd;	        // Password
        public string domain;		// Domain

        /// <summary>
        /// Raised by any setter that changes a value, and cleared by SerializeOut or by assigning
        /// IsDirty.
        /// </summary>
        protected bool isDirty;
        /// <summary>
        /// Only the constructors and SerializeOut change it; no setter writes it.
        /// </summary>
        protected bool isNew;

        public DirectoryServiceCfg()
        {
            // For SuperList/property browser
            isNew = true;
            // A blank instance starts both new and dirty, so it counts as unsaved.
            isDirty = true;

            host = string.Empty;
            path = string.Empty;
            user = string.Empty;
            pswd = string.Empty;
            domain = string.Empty;
        }

        /// <summary>
        /// Chains to the blank constructor so every other string starts empty rather than null,
        /// then clears isDirty; isNew stays true.
        /// </summary>
        public DirectoryServiceCfg(string path)
            : this()
        {
            this.path = path;
            isDirty = false;
        }

        /// <summary>
        /// Copies the new and dirty flags too, so a copy keeps the original's save state.
        /// </summary>
        public DirectoryServiceCfg(DirectoryServiceCfg cfg)
        {
            id = cfg.Id;
            host = cfg.host;
            path = cfg.path;
            authenticate = cfg.Authenticate;
            user = cfg.User;
            pswd = cfg.Pswd;
            domain = cfg.Domain;
            isNew = cfg.IsNew;
            isDirty = cfg.IsDirty;
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeOut writes them. isNew and isDirty keep their
        /// default of false, so a loaded entry counts as saved.
        /// </summary>
        public DirectoryServiceCfg(BinaryReader br)
        {
            id = br.ReadUInt32();
            host = br.ReadString();
            path = br.ReadString();
            // Former file format used path as host and no path was stored
            if (string.IsNullOrEmpty(path))
            {
                path = host;
                host = null;
            }
            authenticate = br.ReadBoolean();
            user = Cryptography.CryptographyHelper.Decrypt(br.ReadString());
            pswd = Cryptography.CryptographyHelper.Decrypt(br.ReadString());
            domain = br.ReadString();
        }

        /// <summary>
        /// Both flags are set so that a converted legacy entry is treated as unsaved and gets
        /// written out.
        /// </summary>
        public DirectoryServiceCfg(SM.DirectoryServices.DirectoryServiceCfg legacyCfg)
        {
            id = legacyCfg.Id;
            host = legacyCfg.host;
            path = legacyCfg.path;
            authenticate = legacyCfg.Authenticate;
            user = legacyCfg.User;
            pswd = legacyCfg.Pswd;
            domain = legacyCfg.Domain;

            isNew = true;
            isDirty = true;
        }


        /// <summary>
        /// Id that is used internally.  Note that this ID is an index (not unique) into an arrayList.
        /// </summary>
        public uint Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Host
        {
            get { return host; }
            set
            {
                // Assigning the same value leaves isDirty untouched, so rebinding a form does not
                // mark the entry as changed.
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }

        public string Path
        {
            get { return path; }
            set
            {
                if (path != value)
                {
                    path = value;
                    isDirty = true;
                }
            }
        }

        public bool Authenticate
        {
            get { return authenticate; }
            set
            {
                if (authenticate != value)
                {
                    authenticate = value;
                    isDirty = true;
                }
            }
        }

        public string User
        {
            get { return user; }
            set
            {
                if (user != value)
                {
                    user = value;
                    isDirty = true;
                }
            }
        }

        public string Pswd
        {
            get { return pswd; }
            set
            {
                if (pswd != value)
                {
                    pswd = value;
                    isDirty = true;
                }
            }
        }

        public string Domain
        {
            get { return domain; }
            set
            {
                if (domain != value)
                {
                    domain = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The public setter lets callers clear or force the flag without serializing.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value;  }
        }

        public bool IsNew
        {
            get { return isNew; }
        }

        public string ConnectionString
        {
            get { return GetConnectionString(host, path); }
        }

        /// <summary>
        /// The order of the writes is the file format. Changing it, or adding a field, also
        /// requires changing the BinaryReader constructor.
        /// </summary>
        public virtual void SerializeOut(BinaryWriter bw)
        {
			bw.Write(id);
            // host may be null after a legacy-format load, so it is written as an empty string
            // instead.
            bw.Write(host ?? string.Empty);
            bw.Write(path);
            bw.Write(authenticate);
            bw.Write(Cryptography.CryptographyHelper.Encrypt(user));
            bw.Write(Cryptography.CryptographyHelper.Encrypt(pswd));
            bw.Write(domain);
            isNew = false;
            isDirty = false;
        }


        /// <summary>
        /// Throws an exception if config is invalid
        /// </summary>
        public void Validate()
        {
            // At least one of host and path must be set, because GetConnectionString needs one of
            // them to form a URL.
            if (string.IsNullOrEmpty(host) && string.IsNullOrEmpty(path))
                throw new Exception("Please specify the host and/or a path.");

            if (authenticate && string.IsNullOrEmpty(user))
                throw new Exception("Please specify the user name.");

            // Both branches build the URL from ConnectionString. With authentication, the user
            // name is prefixed as DOMAIN\User when a domain is given.
            DirectoryEntry entry;
            if (authenticate)
            {
                string fullUserName = FormatUserName(user, domain);
                entry = new DirectoryEntry(ConnectionString, fullUserName, pswd);
            }
            else
            {
                entry = new DirectoryEntry(ConnectionString);
            }

            try
            {
                // DirectoryEntry binds to the server lazily, so reading Name forces the bind and
                // brings connection or credential errors up here.
                string test = entry.Name;
            }
            catch (Exception ex)
            {
                // The original exception is replaced, and only its message is kept alongside the
                // path.
                throw new Exception(string.Format("Unable to validate {0}.  {1}", path, ex.Message));
            }
        }


        /// <summary>
        /// Returns true if the passed objects are the same
        /// </summary>
        /// <param name="obj">Object to compare with this one.</param>
        /// <returns>True if the passed objects are the same.</returns>
        public override bool Equals(object obj)
        {
            // Compares references first as a shortcut. After that, only host, path, authenticate,
            // user, pswd and domain are compared; id and the flags are ignored.
            if (this == obj)
                return true;
            DirectoryServiceCfg cfg = obj as DirectoryServiceCfg;
            if (cfg == null)
                return false;

            if (host != cfg.host)
                return false;
            if (path != cfg.path)
                return false;
            if (authenticate != cfg.authenticate)
                return false;
            if (user != cfg.user)
                return false;
            if (pswd != cfg.pswd)
                return false;
            if (domain != cfg.domain)
                return false;
            return true;
        }


        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Useful for debugging.
        /// </summary>
        /// <returns>A string that represents the current object</returns>
        public override string ToString()
        {
            return GetConnectionString(host, path);
        }

        public static string GetConnectionString(string host, string path)
        {
            if (!string.IsNullOrEmpty(host))
                return "LDAP://" + host + "/" + path;
            else
                return "LDAP://" + path;
        }

        /// <summary>
        /// Returns a connection string to a child of path.  Typically the child is "OU=Users".
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public string GetConnectionString(string child)
        {
            // Some OUs might already start with the child.
            if (path.StartsWith(child + ","))
            { 
                // Example: path "OU=Users,DC=a" with child "OU=Users" already matches, so the URL
                // uses the path as is and the child is not added twice.
                if (!string.IsNullOrEmpty(host))
                    return "LDAP://" + host + "/" + path;
                else
                    return "LDAP://" + path;
            }
            else
            {
                if (!string.IsNullOrEmpty(host))
                    return "LDAP://" + host + "/" + child + "," + path;
                else
                    return "LDAP://" + child + "," + path;
            }
        }

        /// <summary>
        /// Example: user "bob" with domain "CORP" gives "CORP\bob". An empty or null domain returns
        /// the user name unchanged.
        /// </summary>
        public static string FormatUserName(string userName, string domain)
        {
            // DOMAIN\User
            if (!string.IsNullOrEmpty(domain))
                userName = domain + "\\" + userName;

            return userName;
        }

        /// <summary>
        /// Gives the same result as the static overload, using this entry's user and domain.
        /// </summary>
        public string FormatUserName()
        {
            if (!string.IsNullOrEmpty(domain))
                return domain + "\\" + user;
            else
                return user;
        }

        public DirectoryEntry GetDirectoryEntry(IStatus observer)
        {
            // ToString yields the same URL as ConnectionString. observer may be null, in which
            // case no status message is sent.
            string url = ToString();
            if (observer != null)
                observer.Status(Priority.Info, string.Format("Opening Active Directory: {0}...", url));

            if (authenticate)
                return new DirectoryEntry(url, FormatUserName(), pswd);
            else
                return new DirectoryEntry(url);

        }
    }
}
