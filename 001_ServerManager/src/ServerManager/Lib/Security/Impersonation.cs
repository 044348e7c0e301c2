// Stand-in: Windows sign-in as another account (LogonUser/impersonation) is not rebuilt here.
// The code inside a `using (new Impersonation(...))` block runs under the account of the process
// itself; the credentials are kept only so callers can read which account was asked for.
using System;

namespace ServerManager.Lib.Security
{
    public partial class Impersonation : IDisposable
    {
        private string host;
        private string user;
        private string domain;

        public Impersonation(string host, string user, string pswd, string domain)
        {
            this.host = host;
            this.user = user;
            this.domain = domain;
        }

        public string Host
        {
            get { return host; }
        }

        /// <summary>
        /// The account asked for, as DOMAIN\user, or null when none was given.
        /// </summary>
        public string Account
        {
            get
            {
                if (String.IsNullOrEmpty(user))
                {
                    return null;
                }
                return String.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Ends the impersonation, as Dispose does.
        /// </summary>
        public void Disconnect()
        {
            Dispose();
        }
    }
}
