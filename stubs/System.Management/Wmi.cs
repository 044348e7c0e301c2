// Stand-in for WMI (System.Management). Mono's System.Management throws NotImplementedException; the projects compile
// against this assembly instead (Directory.Build.targets) and it is loaded from beside the programs.
// What it answers: queries on this machine for the classes in LocalClasses.cs, read from what Mono and Linux give.
// Everything else fails the way WMI reports a failure, with a ManagementException: another machine cannot be reached
// ("RPC server unavailable"), a class that is not answered here is an invalid class, a WHERE clause or a method call
// is not supported. Nothing answers for a machine or class that it does not read.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ManagementStatus
    {
        NoError = 0,
        Failed = -2147217407,
        NotFound = -2147217406,
        AccessDenied = -2147217405,
        InvalidClass = -2147217392,
        NotSupported = -2147217396,
        InvalidQuery = -2147217385,
        Timedout = 262148,
        ShuttingDown = -2147217357,
    }

    public enum AuthenticationLevel
    {
        Unchanged = -1,
        Default = 0,
        None = 1,
        Connect = 2,
        Call = 3,
        Packet = 4,
        PacketIntegrity = 5,
        PacketPrivacy = 6,
    }

    public enum ImpersonationLevel
    {
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4,
    }

    public class ManagementException : SystemException
    {
        private readonly ManagementStatus errorCode;

        public ManagementException(ManagementStatus errorCode, string message) : base(message)
        {
            this.errorCode = errorCode;
        }

        public ManagementStatus ErrorCode
        {
            get { return errorCode; }
        }
    }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class ObjectGetOptions
    {
    }

    public class EnumerationOptions
    {
        public EnumerationOptions()
        {
            Timeout = TimeSpan.MaxValue;
            BlockSize = 1;
            Rewindable = true;
        }

        public TimeSpan Timeout { get; set; }
        public int BlockSize { get; set; }
        public bool ReturnImmediately { get; set; }
        public bool Rewindable { get; set; }
        public bool DirectRead { get; set; }
        public bool EnumerateDeep { get; set; }
        public bool UseAmendedQualifiers { get; set; }
    }

    public class EventWatcherOptions
    {
        public EventWatcherOptions()
        {
            Timeout = TimeSpan.MaxValue;
        }

        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// "\\server\namespace:Class.Key='value'"; every part may be left out.
    /// </summary>
    public class ManagementPath
    {
        public ManagementPath()
        {
            Server = string.Empty;
            NamespacePath = string.Empty;
            RelativePath = string.Empty;
        }

        public ManagementPath(string path) : this()
        {
            Path = path;
        }

        public string Server { get; set; }
        public string NamespacePath { get; set; }
        public string RelativePath { get; set; }

        public string ClassName
        {
            get
            {
                int i = RelativePath.IndexOf('.');
                return i < 0 ? RelativePath : RelativePath.Substring(0, i);
            }
        }

        public string Path
        {
            get
            {
                string ns = string.IsNullOrEmpty(Server) ? NamespacePath : string.Format(@"\\{0}\{1}", Server, NamespacePath);
                if (string.IsNullOrEmpty(RelativePath))
                    return ns;
                return string.IsNullOrEmpty(ns) ? RelativePath : ns + ":" + RelativePath;
            }
            set
            {
                string p = value ?? string.Empty;
                Server = string.Empty;
                if (p.StartsWith(@"\\") || p.StartsWith("//"))
                {
                    int end = p.IndexOfAny(new[] { '\\', '/' }, 2);
                    Server = end < 0 ? p.Substring(2) : p.Substring(2, end - 2);
                    p = end < 0 ? string.Empty : p.Substring(end + 1);
                }
                int colon = p.IndexOf(':');
                if (colon >= 0)
                {
                    NamespacePath = p.Substring(0, colon);
                    RelativePath = p.Substring(colon + 1);
                }
                else if (p.IndexOfAny(new[] { '\\', '/' }) >= 0 || Server.Length > 0)
                {
                    NamespacePath = p;
                    RelativePath = string.Empty;
                }
                else
                {
                    NamespacePath = string.Empty;
                    RelativePath = p;
                }
            }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class ManagementScope
    {
        public ManagementScope() : this(new ManagementPath(), null) { }
        public ManagementScope(string path) : this(new ManagementPath(path), null) { }
        public ManagementScope(ManagementPath path) : this(path, null) { }
        public ManagementScope(string path, ConnectionOptions options) : this(new ManagementPath(path), options) { }

        public ManagementScope(ManagementPath path, ConnectionOptions options)
        {
            Path = path ?? new ManagementPath();
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Only this machine answers: another one is out of reach, as a host whose WMI cannot be reached is.
        /// </summary>
        public void Connect()
        {
            if (!IsLocal(Path.Server))
                throw new ManagementException(ManagementStatus.Failed, string.Format("The RPC server is unavailable. WMI on '{0}' cannot be reached from this machine.", Path.Server));
            IsConnected = true;
        }

        internal static bool IsLocal(string server)
        {
            if (string.IsNullOrEmpty(server) || server == "." || string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            string host = Dns.GetHostName();
            if (string.Equals(server, host, StringComparison.OrdinalIgnoreCase) || server.StartsWith(host + ".", StringComparison.OrdinalIgnoreCase))
                return true;
            IPAddress ip;
            if (IPAddress.TryParse(server, out ip))
            {
                if (IPAddress.IsLoopback(ip))
                    return true;
                foreach (var ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    foreach (var ua in ni.GetIPProperties().UnicastAddresses)
                        if (ua.Address.Equals(ip))
                            return true;
            }
            return false;
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery() { QueryString = string.Empty; }
        public ObjectQuery(string query) { QueryString = query; }
        public virtual string QueryString { get; set; }
    }

    public class EventQuery : ObjectQuery
    {
        public EventQuery() { }
        public EventQuery(string query) : base(query) { }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery() { }

        /// <summary>
        /// A WQL statement, or a bare class name (then every property of its instances).
        /// </summary>
        public SelectQuery(string queryOrClassName)
            : base(Regex.IsMatch(queryOrClassName ?? string.Empty, @"^\s*select\s", RegexOptions.IgnoreCase) ? queryOrClassName : "select * from " + queryOrClassName)
        {
        }

        public SelectQuery(string className, string condition) : this(className, condition, null) { }

        public SelectQuery(string className, string condition, string[] selectedProperties)
            : base(string.Format("select {0} from {1}{2}",
                selectedProperties == null || selectedProperties.Length == 0 ? "*" : string.Join(",", selectedProperties),
                className, string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition))
        {
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> items = new List<PropertyData>();

        public int Count { get { return items.Count; } }

        public PropertyData this[string propertyName]
        {
            get
            {
                foreach (PropertyData pd in items)
                    if (string.Equals(pd.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                        return pd;
                throw new ManagementException(ManagementStatus.NotFound, "Not found: property " + propertyName);
            }
        }

        internal void Set(string name, object value)
        {
            foreach (PropertyData pd in items)
                if (string.Equals(pd.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    pd.Value = value;
                    return;
                }
            items.Add(new PropertyData(name, value));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementBaseObject : IDisposable
    {
        private readonly PropertyDataCollection properties = new PropertyDataCollection();

        internal ManagementBaseObject() { }

        internal ManagementBaseObject(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> kvp in values)
                properties.Set(kvp.Key, kvp.Value);
        }

        public virtual PropertyDataCollection Properties { get { return properties; } }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
            set { SetPropertyValue(propertyName, value); }
        }

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName].Value;
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            properties.Set(propertyName, propertyValue);
        }

        public virtual void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private bool loaded;

        public ManagementObject() : this(new ManagementScope(), new ManagementPath(), null) { }
        public ManagementObject(string path) : this(new ManagementScope(new ManagementPath(path)), new ManagementPath(path), null) { }
        public ManagementObject(ManagementPath path) : this(new ManagementScope(path), path, null) { }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            Scope = scope ?? new ManagementScope();
            Path = path ?? new ManagementPath();
        }

        internal ManagementObject(ManagementScope scope, string className, IDictionary<string, object> values) : base(values)
        {
            Scope = scope;
            Path = new ManagementPath(className);
            loaded = true;
        }

        public ManagementScope Scope { get; set; }
        public ManagementPath Path { get; set; }

        public override PropertyDataCollection Properties
        {
            get
            {
                if (!loaded)
                    Get();
                return base.Properties;
            }
        }

        /// <summary>
        /// Binds to the instance its path names: only instances that a query here answers can be found.
        /// </summary>
        public void Get()
        {
            Scope.Connect();
            string className = Path.ClassName;
            if (!LocalClasses.IsAnswered(className))
                throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class " + className);
            throw new ManagementException(ManagementStatus.NotFound, "Not found: " + Path.RelativePath);
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            throw NoMethods(methodName);
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            throw NoMethods(methodName);
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            throw NoMethods(methodName);
        }

        public void Put()
        {
            throw new ManagementException(ManagementStatus.NotSupported, "Not supported: WMI instances cannot be written here.");
        }

        public void Delete()
        {
            throw new ManagementException(ManagementStatus.NotSupported, "Not supported: WMI instances cannot be deleted here.");
        }

        internal Exception NoMethods(string methodName)
        {
            Scope.Connect();
            return new ManagementException(ManagementStatus.NotSupported, string.Format("Not supported: the WMI method {0}.{1} cannot run here.", Path.ClassName, methodName));
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass() { }
        public ManagementClass(string path) : base(path) { }
        public ManagementClass(ManagementPath path) : base(path) { }
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(scope, path, options) { }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectSearcher(Scope, new SelectQuery(Path.ClassName)).Get();
        }

        public ManagementObject CreateInstance()
        {
            throw NoMethods("CreateInstance");
        }
    }

    public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            this.items = items;
        }

        public int Count { get { return items.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public void CopyTo(ManagementBaseObject[] objectCollection, int index)
        {
            items.CopyTo(objectCollection, index);
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementBaseObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> items)
            {
                this.items = items;
            }

            public ManagementBaseObject Current { get { return items[index]; } }
            object IEnumerator.Current { get { return Current; } }
            public bool MoveNext() { return ++index < items.Count; }
            public void Reset() { index = -1; }
            public void Dispose() { }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher() : this(new ManagementScope(), new ObjectQuery()) { }
        public ManagementObjectSearcher(string queryString) : this(new ManagementScope(), new ObjectQuery(queryString)) { }
        public ManagementObjectSearcher(ObjectQuery query) : this(new ManagementScope(), query) { }
        public ManagementObjectSearcher(string scope, string queryString) : this(new ManagementScope(scope), new ObjectQuery(queryString)) { }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope ?? new ManagementScope();
            Query = query ?? new ObjectQuery();
            Options = new EnumerationOptions();
        }

        public ManagementScope Scope { get; set; }
        public ObjectQuery Query { get; set; }
        public EnumerationOptions Options { get; set; }

        /// <summary>
        /// "select * | p1, p2 from Class": the instances of a class answered here, with the properties asked for.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Scope.Connect();
            Match m = Regex.Match(Query.QueryString ?? string.Empty, @"^\s*select\s+(.+?)\s+from\s+(\w+)\s*(\s+where\s+.*)?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query " + Query.QueryString);
            string className = m.Groups[2].Value;
            if (!LocalClasses.IsAnswered(className))
                throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class " + className);
            if (m.Groups[3].Success)
                throw new ManagementException(ManagementStatus.NotSupported, "Not supported: a WHERE clause in " + Query.QueryString);

            string select = m.Groups[1].Value.Trim();
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> instance in LocalClasses.GetInstances(className))
            {
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                if (select == "*")
                {
                    foreach (KeyValuePair<string, object> kvp in instance)
                        values[kvp.Key] = kvp.Value;
                }
                else
                {
                    foreach (string p in select.Split(','))
                    {
                        string name = p.Trim();
                        if (!instance.ContainsKey(name))
                            throw new ManagementException(ManagementStatus.InvalidQuery, string.Format("Invalid query: {0} has no property {1}", className, name));
                        values[name] = instance[name];
                    }
                }
                result.Add(new ManagementObject(Scope, className, values));
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose() { }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; private set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// WMI events are not delivered here: starting to watch fails.
    /// </summary>
    public class ManagementEventWatcher : IDisposable
    {
        public ManagementEventWatcher(ManagementScope scope, EventQuery query)
        {
            Scope = scope ?? new ManagementScope();
            Query = query;
            Options = new EventWatcherOptions();
        }

        public ManagementScope Scope { get; set; }
        public EventQuery Query { get; set; }
        public EventWatcherOptions Options { get; set; }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            throw NoEvents();
        }

        public ManagementBaseObject WaitForNextEvent()
        {
            throw NoEvents();
        }

        public void Stop() { }

        public void Dispose() { }

        private Exception NoEvents()
        {
            Scope.Connect();
            return new ManagementException(ManagementStatus.NotSupported, "Not supported: WMI events cannot be watched here (" + (Query == null ? string.Empty : Query.QueryString) + ").");
        }
    }

    /// <summary>
    /// DMTF date-times ("yyyyMMddHHmmss.ffffff+UUU", UUU = the UTC offset in minutes) and intervals
    /// ("ddddddddHHmmss.mmmmmm:000").
    /// </summary>
    public static class ManagementDateTimeConverter
    {
        public static DateTime ToDateTime(string dmtfDate)
        {
            if (dmtfDate == null || dmtfDate.Length != 25)
                throw new ArgumentOutOfRangeException("dmtfDate");
            DateTime dt = DateTime.ParseExact(dmtfDate.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            dt = dt.AddTicks(long.Parse(dmtfDate.Substring(15, 6), CultureInfo.InvariantCulture) * 10);
            int offset = int.Parse(dmtfDate.Substring(22, 3), CultureInfo.InvariantCulture) * (dmtfDate[21] == '-' ? -1 : 1);
            return new DateTime(dt.AddMinutes(-offset).Ticks, DateTimeKind.Utc).ToLocalTime();
        }

        public static string ToDmtfDateTime(DateTime date)
        {
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(date);
            long micro = (date.Ticks % TimeSpan.TicksPerSecond) / 10;
            int minutes = (int)offset.TotalMinutes;
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyyMMddHHmmss}.{1:000000}{2}{3:000}", date, micro, minutes < 0 ? '-' : '+', Math.Abs(minutes));
        }

        public static TimeSpan ToTimeSpan(string dmtfTimespan)
        {
            if (dmtfTimespan == null || dmtfTimespan.Length != 25)
                throw new ArgumentOutOfRangeException("dmtfTimespan");
            return new TimeSpan(int.Parse(dmtfTimespan.Substring(0, 8), CultureInfo.InvariantCulture),
                    int.Parse(dmtfTimespan.Substring(8, 2), CultureInfo.InvariantCulture),
                    int.Parse(dmtfTimespan.Substring(10, 2), CultureInfo.InvariantCulture),
                    int.Parse(dmtfTimespan.Substring(12, 2), CultureInfo.InvariantCulture))
                + TimeSpan.FromTicks(long.Parse(dmtfTimespan.Substring(15, 6), CultureInfo.InvariantCulture) * 10);
        }
    }
}
