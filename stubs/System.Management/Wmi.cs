// Stand-in for WMI (System.Management). Mono's System.Management throws NotImplementedException; the projects compile
// against this assembly instead (Directory.Build.targets) and it is loaded from beside the programs.
// What it answers: for this machine (its name, localhost, ".", loopback and its own addresses), the classes in
// LocalClasses.cs, read from what Mono and Linux give: SELECT queries with WHERE conditions, ASSOCIATORS OF through a
// link class, an instance by its key path (ManagementObject.Get), the classes' methods, and event watches
// (__InstanceCreationEvent, __InstanceDeletionEvent, __InstanceModificationEvent WITHIN n), which poll the class's
// instances every n seconds. Another machine cannot be reached (COMException 0x800706BA, "The RPC server is
// unavailable", as a host whose WMI is out of reach); a class that is not answered here is an invalid class, a method
// it does not have is not supported. Nothing answers for a machine or class that it does not read.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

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
                // Only what comes before the keys (Class.Key='C:\\dir') can be the namespace.
                int keys = p.IndexOf('=') < 0 ? p.Length : p.IndexOf('=');
                int colon = keys == 0 ? -1 : p.LastIndexOf(':', keys - 1);
                if (colon >= 0)
                {
                    NamespacePath = p.Substring(0, colon);
                    RelativePath = p.Substring(colon + 1);
                }
                else if (p.IndexOfAny(new[] { '\\', '/' }, 0, keys) >= 0 || Server.Length > 0)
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
                throw new COMException(string.Format("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA) WMI on '{0}' cannot be reached from this machine.", Path.Server), unchecked((int)0x800706BA));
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

        internal bool TryGet(string name, out object value)
        {
            foreach (PropertyData pd in items)
                if (string.Equals(pd.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = pd.Value;
                    return true;
                }
            value = null;
            return false;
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

        /// <summary>
        /// All the values of the instance (also those a query left out), for its methods.
        /// </summary>
        private Dictionary<string, object> instance;

        public ManagementObject() : this(new ManagementScope(), new ManagementPath(), null) { }
        public ManagementObject(string path) : this(new ManagementScope(new ManagementPath(path)), new ManagementPath(path), null) { }
        public ManagementObject(ManagementPath path) : this(new ManagementScope(path), path, null) { }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            Scope = scope ?? new ManagementScope();
            Path = path ?? new ManagementPath();
        }

        internal ManagementObject(ManagementScope scope, string className, IDictionary<string, object> values, Dictionary<string, object> instance) : base(values)
        {
            Scope = scope;
            Path = new ManagementPath(Wql.RelativePath(className, instance));
            this.instance = instance;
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
        /// Binds to the instance its path names by its keys (Class.Key='value'), read anew from this machine.
        /// </summary>
        public void Get()
        {
            LocalClass lc = Connect();
            if (this is ManagementClass)
                return;
            Dictionary<string, object> keys;
            Wql.ParsePath(Path.RelativePath, out keys);
            Dictionary<string, object> found = keys.Count == 0 ? null : lc.GetInstance(keys);
            if (found == null)
                throw new ManagementException(ManagementStatus.NotFound, "Not found: " + Path.RelativePath);
            instance = new Dictionary<string, object>(found, StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> kvp in instance)
                SetPropertyValue(kvp.Key, kvp.Value);
            loaded = true;
        }

        /// <summary>
        /// An empty in-parameters object: the caller sets the parameters it passes.
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Connect();
            return new ManagementBaseObject();
        }

        /// <summary>
        /// Runs the method on this instance, or as a static method of the class for a ManagementClass.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            Dictionary<string, object> inValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (inParameters != null)
                foreach (PropertyData pd in inParameters.Properties)
                    inValues[pd.Name] = pd.Value;
            return new ManagementBaseObject(Invoke(methodName, inValues));
        }

        /// <summary>
        /// The arguments go to the method by their position ("0", "1", ...); returns its ReturnValue.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            Dictionary<string, object> inValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; args != null && i < args.Length; i++)
                inValues[i.ToString(CultureInfo.InvariantCulture)] = args[i];
            object result;
            Invoke(methodName, inValues).TryGetValue("ReturnValue", out result);
            return result;
        }

        private Dictionary<string, object> Invoke(string methodName, Dictionary<string, object> inValues)
        {
            LocalClass lc = Connect();
            if (!(this is ManagementClass) && instance == null)
                Get();
            Dictionary<string, object> outValues = lc.InvokeMethod(methodName, this is ManagementClass ? null : instance, inValues);
            if (outValues == null)
                throw new ManagementException(ManagementStatus.NotSupported, string.Format("Not supported: the WMI method {0}.{1} cannot run here.", Path.ClassName, methodName));
            return outValues;
        }

        public void Put()
        {
            throw new ManagementException(ManagementStatus.NotSupported, "Not supported: WMI instances cannot be written here.");
        }

        public void Delete()
        {
            throw new ManagementException(ManagementStatus.NotSupported, "Not supported: WMI instances cannot be deleted here.");
        }

        internal LocalClass Connect()
        {
            Scope.Connect();
            return Wql.Class(Path.ClassName);
        }

        internal Exception NoMethods(string methodName)
        {
            Connect();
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
        /// "select * | p1, p2 from Class [where condition]": the instances of a class answered here that meet the
        /// condition, with the properties asked for; "associators of {Class.Key='v'} where AssocClass=Link": the
        /// instances that the link class's instances join to the one named.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Scope.Connect();
            string q = Query.QueryString ?? string.Empty;
            Match a = Regex.Match(q, @"^\s*associators\s+of\s+\{(.+?)\}\s*(?:where\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (a.Success)
                return Associators(a.Groups[1].Value, a.Groups[2].Value);
            Match m = Regex.Match(q, @"^\s*select\s+(.+?)\s+from\s+(\w+)(?:\s+where\s+(.*?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query " + q);
            string className = m.Groups[2].Value;
            LocalClass lc = Wql.Class(className);
            Func<Func<string, object>, bool> condition = m.Groups[3].Success ? Wql.Condition(m.Groups[3].Value) : null;

            string select = m.Groups[1].Value.Trim();
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> found in lc.GetInstances())
            {
                Dictionary<string, object> instance = new Dictionary<string, object>(found, StringComparer.OrdinalIgnoreCase);
                if (condition != null && !condition(name => Wql.Resolve(instance, name)))
                    continue;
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
                result.Add(new ManagementObject(Scope, className, values, instance));
            }
            return new ManagementObjectCollection(result);
        }

        private ManagementObjectCollection Associators(string source, string where)
        {
            Match assoc = Regex.Match(where ?? string.Empty, @"\bAssocClass\s*=\s*(\w+)", RegexOptions.IgnoreCase);
            Match resultClass = Regex.Match(where ?? string.Empty, @"\bResultClass\s*=\s*(\w+)", RegexOptions.IgnoreCase);
            if (!assoc.Success)
                throw new ManagementException(ManagementStatus.NotSupported, "Not supported: ASSOCIATORS OF without AssocClass in " + Query.QueryString);
            Dictionary<string, object> sourceKeys;
            string sourceClass = Wql.ParsePath(source, out sourceKeys);
            Wql.Class(sourceClass);
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> link in Wql.Class(assoc.Groups[1].Value).GetInstances())
            {
                List<string> ends = new List<string>();
                bool joined = false;
                foreach (object value in link.Values)
                {
                    Dictionary<string, object> keys = null;
                    string end = value as string;
                    string endClass = end == null ? null : Wql.TryParsePath(end, out keys);
                    if (endClass == null || !LocalClasses.IsAnswered(endClass))
                        continue;
                    if (!joined && Wql.SamePath(sourceClass, sourceKeys, endClass, keys))
                        joined = true;
                    else
                        ends.Add(end);
                }
                if (!joined)
                    continue;
                foreach (string end in ends)
                {
                    Dictionary<string, object> keys;
                    string endClass = Wql.TryParsePath(end, out keys);
                    if (resultClass.Success && !string.Equals(endClass, resultClass.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                        continue;
                    Dictionary<string, object> found = LocalClasses.Get(endClass).GetInstance(keys);
                    if (found != null)
                    {
                        Dictionary<string, object> instance = new Dictionary<string, object>(found, StringComparer.OrdinalIgnoreCase);
                        result.Add(new ManagementObject(Scope, endClass, instance, instance));
                    }
                }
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
    /// "select * from __InstanceCreationEvent | __InstanceDeletionEvent | __InstanceModificationEvent within n where
    /// TargetInstance ISA 'Class' [and ...]": the class's instances are read every n seconds from the first Start or
    /// WaitForNextEvent on; each instance that came, went or changed (by the class's keys) since the last reading and
    /// meets the condition is an event, with TargetInstance (and PreviousInstance for a change). Start raises
    /// EventArrived for each; WaitForNextEvent returns them in turn and times out after Options.Timeout.
    /// </summary>
    public class ManagementEventWatcher : IDisposable
    {
        private readonly object sync = new object();
        private readonly Queue<ManagementBaseObject> events = new Queue<ManagementBaseObject>();
        private Thread poller;
        private ManualResetEvent stop;
        private bool raise;
        private Exception failure;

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
            Begin(true);
        }

        public ManagementBaseObject WaitForNextEvent()
        {
            Begin(false);
            DateTime end = Options.Timeout >= TimeSpan.FromMilliseconds(int.MaxValue) ? DateTime.MaxValue : DateTime.UtcNow + Options.Timeout;
            lock (sync)
            {
                while (events.Count == 0 && failure == null)
                {
                    TimeSpan left = end == DateTime.MaxValue ? TimeSpan.FromMilliseconds(-1) : end - DateTime.UtcNow;
                    if (left != TimeSpan.FromMilliseconds(-1) && left <= TimeSpan.Zero || !Monitor.Wait(sync, left))
                        throw new ManagementException(ManagementStatus.Timedout, "Timed out");
                }
                if (failure != null)
                {
                    Exception e = failure;
                    failure = null;
                    throw e;
                }
                return events.Dequeue();
            }
        }

        public void Stop()
        {
            Thread t;
            lock (sync)
            {
                t = poller;
                if (t == null)
                    return;
                stop.Set();
                poller = null;
                events.Clear();
            }
            if (t != Thread.CurrentThread)
                t.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Begin(bool async)
        {
            lock (sync)
            {
                if (poller != null)
                    return;
                Scope.Connect();
                string q = Query == null ? string.Empty : Query.QueryString ?? string.Empty;
                Match m = Regex.Match(q, @"^\s*select\s+\*\s+from\s+__Instance(Creation|Deletion|Modification)Event\s+within\s+(\d+(?:\.\d+)?)\s+where\s+(.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Match isa = Regex.Match(m.Groups[3].Value, @"\bTargetInstance\s+ISA\s+['""](\w+)['""]", RegexOptions.IgnoreCase);
                if (!m.Success || !isa.Success)
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: only __InstanceCreationEvent, __InstanceDeletionEvent and __InstanceModificationEvent WITHIN n WHERE TargetInstance ISA 'Class' are watched here (" + q + ").");
                string kind = m.Groups[1].Value.ToLowerInvariant();
                string className = isa.Groups[1].Value;
                LocalClass lc = Wql.Class(className);
                TimeSpan interval = TimeSpan.FromSeconds(Math.Max(0.1, double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)));
                Func<Func<string, object>, bool> condition = Wql.Condition(m.Groups[3].Value);
                Dictionary<string, Dictionary<string, object>> previous = Snapshot(lc);
                ManualResetEvent stopped = new ManualResetEvent(false);
                stop = stopped;
                raise = async;
                failure = null;
                poller = new Thread(() => Poll(lc, className, kind, interval, condition, previous, stopped));
                poller.IsBackground = true;
                poller.Name = "WMI event watch";
                poller.Start();
            }
        }

        private void Poll(LocalClass lc, string className, string kind, TimeSpan interval, Func<Func<string, object>, bool> condition,
            Dictionary<string, Dictionary<string, object>> previous, ManualResetEvent stopped)
        {
            while (!stopped.WaitOne(interval))
            {
                Dictionary<string, Dictionary<string, object>> current;
                try
                {
                    current = Snapshot(lc);
                }
                catch (Exception e)
                {
                    lock (sync)
                    {
                        failure = e;
                        Monitor.PulseAll(sync);
                    }
                    continue;
                }
                List<KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>> changes = new List<KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>>();
                if (kind == "creation")
                {
                    foreach (KeyValuePair<string, Dictionary<string, object>> kvp in current)
                        if (!previous.ContainsKey(kvp.Key))
                            changes.Add(new KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>(kvp.Value, null));
                }
                else if (kind == "deletion")
                {
                    foreach (KeyValuePair<string, Dictionary<string, object>> kvp in previous)
                        if (!current.ContainsKey(kvp.Key))
                            changes.Add(new KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>(kvp.Value, null));
                }
                else
                {
                    foreach (KeyValuePair<string, Dictionary<string, object>> kvp in current)
                    {
                        Dictionary<string, object> before;
                        if (previous.TryGetValue(kvp.Key, out before) && Wql.Text(before) != Wql.Text(kvp.Value))
                            changes.Add(new KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>(kvp.Value, before));
                    }
                }
                previous = current;

                foreach (KeyValuePair<Dictionary<string, object>, Dictionary<string, object>> change in changes)
                {
                    Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    values["__CLASS"] = "__Instance" + char.ToUpperInvariant(kind[0]) + kind.Substring(1) + "Event";
                    values["TargetInstance"] = new ManagementObject(Scope, className, change.Key, change.Key);
                    if (change.Value != null)
                        values["PreviousInstance"] = new ManagementObject(Scope, className, change.Value, change.Value);
                    values["TIME_CREATED"] = (ulong)DateTime.UtcNow.ToFileTimeUtc();
                    try
                    {
                        if (!condition(name => Wql.Resolve(values, name)))
                            continue;
                    }
                    catch (ManagementException)
                    {
                        continue;
                    }
                    ManagementBaseObject e = new ManagementBaseObject(values);
                    if (raise)
                    {
                        EventArrivedEventHandler handler = EventArrived;
                        try
                        {
                            if (handler != null)
                                handler(this, new EventArrivedEventArgs(e));
                        }
                        catch (Exception)
                        {
                            // As WMI does, a failing handler does not end the watch.
                        }
                    }
                    else
                    {
                        lock (sync)
                        {
                            if (stopped.WaitOne(0))
                                return;
                            events.Enqueue(e);
                            Monitor.PulseAll(sync);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The instances by their keys (all their values where the class names no keys).
        /// </summary>
        private static Dictionary<string, Dictionary<string, object>> Snapshot(LocalClass lc)
        {
            Dictionary<string, Dictionary<string, object>> result = new Dictionary<string, Dictionary<string, object>>();
            foreach (Dictionary<string, object> found in lc.GetInstances())
            {
                Dictionary<string, object> instance = new Dictionary<string, object>(found, StringComparer.OrdinalIgnoreCase);
                StringBuilder key = new StringBuilder();
                if (lc.WatchKeys == null)
                    key.Append(Wql.Text(instance));
                else
                    foreach (string k in lc.WatchKeys)
                    {
                        object v;
                        instance.TryGetValue(k, out v);
                        key.Append(Wql.Text(v)).Append('\u0001');
                    }
                result[key.ToString()] = instance;
            }
            return result;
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

    /// <summary>
    /// The WQL read here. Conditions: =, &lt;&gt;, !=, &lt;, &gt;, &lt;=, &gt;=, [NOT] LIKE (% _ [..]), ISA, IS [NOT] NULL, AND,
    /// OR, NOT and parentheses, over property names (dotted for an embedded object: TargetInstance.Name), quoted
    /// strings ('..' or "..", backslash escapes), numbers, TRUE, FALSE and NULL. Strings compare without case, a
    /// number with a number, DMTF date-times as times. Object paths: Class.Key='value'[,Key2=2] or Class=@.
    /// </summary>
    internal static class Wql
    {
        private static readonly Regex Dmtf = new Regex(@"^\d{14}\.\d{6}[+-]\d{3}$");

        internal static LocalClass Class(string className)
        {
            if (!LocalClasses.IsAnswered(className))
                throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class " + className);
            return LocalClasses.Get(className);
        }

        internal static Func<Func<string, object>, bool> Condition(string text)
        {
            List<object[]> tokens = Tokenize(text);
            int pos = 0;
            Func<Func<string, object>, bool> result = Or(tokens, ref pos, text);
            if (pos != tokens.Count)
                throw Invalid(text);
            return result;
        }

        /// <summary>
        /// The value of a (dotted) property name in an instance or event; an unknown property is an invalid query.
        /// </summary>
        internal static object Resolve(IDictionary<string, object> values, string name)
        {
            object value = null;
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                ManagementBaseObject mbo = value as ManagementBaseObject;
                bool found = i == 0 ? values.TryGetValue(parts[i], out value) : mbo != null && mbo.Properties.TryGet(parts[i], out value);
                if (!found)
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: no property " + name);
            }
            return value;
        }

        /// <summary>
        /// The class of a relative path ("Class.Key='v'", "Class=@", "Class") and its keys.
        /// </summary>
        internal static string ParsePath(string path, out Dictionary<string, object> keys)
        {
            string className = TryParsePath(path, out keys);
            if (className == null)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid object path " + path);
            return className;
        }

        internal static string TryParsePath(string path, out Dictionary<string, object> keys)
        {
            keys = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string relative = new ManagementPath(path ?? string.Empty).RelativePath;
            Match m = Regex.Match(relative, @"^\s*(\w+)\s*(?:=\s*@\s*|\.(.+))?$", RegexOptions.Singleline);
            if (!m.Success)
                return null;
            if (m.Groups[2].Success)
            {
                List<object[]> tokens;
                try
                {
                    tokens = Tokenize(m.Groups[2].Value);
                }
                catch (ManagementException)
                {
                    return null;
                }
                for (int i = 0; i < tokens.Count; i += 4)
                {
                    if (i + 2 >= tokens.Count || (char)tokens[i][0] != 'n' || (string)tokens[i + 1][1] != "=" || (char)tokens[i + 2][0] == 'o'
                        || (i + 3 < tokens.Count && (string)tokens[i + 3][1] != ","))
                        return null;
                    keys[(string)tokens[i][1]] = Value(tokens[i + 2]);
                }
            }
            return m.Groups[1].Value;
        }

        internal static bool SamePath(string class1, Dictionary<string, object> keys1, string class2, Dictionary<string, object> keys2)
        {
            if (!string.Equals(class1, class2, StringComparison.OrdinalIgnoreCase) || keys1.Count != keys2.Count)
                return false;
            foreach (KeyValuePair<string, object> kvp in keys1)
            {
                object v;
                if (!keys2.TryGetValue(kvp.Key, out v) || !Compare(kvp.Value, "=", v))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An instance's path by its class's keys: Class.Key="value",Key2=2 (the class alone where it names none).
        /// </summary>
        internal static string RelativePath(string className, Dictionary<string, object> instance)
        {
            string[] keys = LocalClasses.IsAnswered(className) ? LocalClasses.Get(className).Keys : null;
            if (keys == null || instance == null)
                return className;
            List<string> parts = new List<string>();
            foreach (string k in keys)
            {
                object v;
                instance.TryGetValue(k, out v);
                parts.Add(k + "=" + (v is string || v == null ? "\"" + Convert.ToString(v).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" : Text(v)));
            }
            return className + "." + string.Join(",", parts.ToArray());
        }

        /// <summary>
        /// A value as text (arrays item by item; an instance as its sorted name=value pairs), to tell instances apart.
        /// </summary>
        internal static string Text(object value)
        {
            IDictionary<string, object> dict = value as IDictionary<string, object>;
            if (dict != null)
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, object> kvp in dict)
                    parts.Add(kvp.Key.ToUpperInvariant() + "=" + Text(kvp.Value));
                parts.Sort(StringComparer.Ordinal);
                return string.Join("\u0002", parts.ToArray());
            }
            if (value is Array && !(value is string))
            {
                List<string> parts = new List<string>();
                foreach (object o in (Array)value)
                    parts.Add(Text(o));
                return "[" + string.Join("\u0003", parts.ToArray()) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static bool Compare(object a, string op, object b)
        {
            if (a == null || b == null)
            {
                bool both = a == null && b == null;
                return op == "=" ? both : (op == "<>" || op == "!=") && !both;
            }
            int c;
            decimal da, db;
            if (a is bool || b is bool)
                c = ToBool(a).CompareTo(ToBool(b));
            else if ((IsNumber(a) || IsNumber(b)) && TryNumber(a, out da) && TryNumber(b, out db))
                c = da.CompareTo(db);
            else
            {
                string sa = Convert.ToString(a, CultureInfo.InvariantCulture), sb = Convert.ToString(b, CultureInfo.InvariantCulture);
                c = Dmtf.IsMatch(sa) && Dmtf.IsMatch(sb)
                    ? ManagementDateTimeConverter.ToDateTime(sa).CompareTo(ManagementDateTimeConverter.ToDateTime(sb))
                    : string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
            }
            switch (op)
            {
                case "=": return c == 0;
                case "<>":
                case "!=": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                default: return c >= 0;
            }
        }

        internal static bool Like(object value, object pattern)
        {
            if (value == null || pattern == null)
                return false;
            string p = Convert.ToString(pattern, CultureInfo.InvariantCulture);
            StringBuilder re = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                int close = p[i] == '[' ? p.IndexOf(']', i + 1) : -1;
                if (p[i] == '%')
                    re.Append(".*");
                else if (p[i] == '_')
                    re.Append('.');
                else if (close > i)
                {
                    string set = p.Substring(i + 1, close - i - 1);
                    re.Append('[').Append(set.StartsWith("^") ? "^" + set.Substring(1).Replace("\\", "\\\\") : set.Replace("\\", "\\\\")).Append(']');
                    i = close;
                }
                else
                    re.Append(Regex.Escape(p[i].ToString()));
            }
            return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture), re.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private static bool IsNumber(object o)
        {
            return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong
                || o is float || o is double || o is decimal;
        }

        private static bool TryNumber(object o, out decimal d)
        {
            if (IsNumber(o))
            {
                d = Convert.ToDecimal(o, CultureInfo.InvariantCulture);
                return true;
            }
            return decimal.TryParse(Convert.ToString(o, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        private static bool ToBool(object o)
        {
            bool b;
            if (o is bool)
                return (bool)o;
            if (bool.TryParse(Convert.ToString(o, CultureInfo.InvariantCulture), out b))
                return b;
            decimal d;
            return TryNumber(o, out d) && d != 0;
        }

        private static Exception Invalid(string text)
        {
            return new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + text);
        }

        /// <summary>
        /// Tokens as { kind, text, value }: 'n' name or keyword, 's' string, 'd' number, 'o' operator, comma or parenthesis.
        /// </summary>
        private static List<object[]> Tokenize(string text)
        {
            List<object[]> tokens = new List<object[]>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (i++; i < text.Length && text[i] != c; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                            i++;
                        sb.Append(text[i]);
                    }
                    if (i >= text.Length)
                        throw Invalid(text);
                    i++;
                    tokens.Add(new object[] { 's', sb.ToString(), sb.ToString() });
                }
                else if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    int start = i++;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        i++;
                    string number = text.Substring(start, i - start);
                    decimal d;
                    if (!decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        throw Invalid(text);
                    tokens.Add(new object[] { 'd', number, d });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                        i++;
                    tokens.Add(new object[] { 'n', text.Substring(start, i - start), null });
                }
                else
                {
                    string op = i + 1 < text.Length && (text.Substring(i, 2) == "<>" || text.Substring(i, 2) == "!=" || text.Substring(i, 2) == "<=" || text.Substring(i, 2) == ">=")
                        ? text.Substring(i, 2) : c.ToString();
                    if ("=<>(),".IndexOf(op[0]) < 0 && op != "!=")
                        throw Invalid(text);
                    i += op.Length;
                    tokens.Add(new object[] { 'o', op, null });
                }
            }
            return tokens;
        }

        private static bool IsWord(List<object[]> tokens, int pos, string word)
        {
            return pos < tokens.Count && (char)tokens[pos][0] == 'n' && string.Equals((string)tokens[pos][1], word, StringComparison.OrdinalIgnoreCase);
        }

        private static Func<Func<string, object>, bool> Or(List<object[]> tokens, ref int pos, string text)
        {
            Func<Func<string, object>, bool> left = And(tokens, ref pos, text);
            while (IsWord(tokens, pos, "OR"))
            {
                pos++;
                Func<Func<string, object>, bool> l = left, r = And(tokens, ref pos, text);
                left = v => l(v) || r(v);
            }
            return left;
        }

        private static Func<Func<string, object>, bool> And(List<object[]> tokens, ref int pos, string text)
        {
            Func<Func<string, object>, bool> left = Not(tokens, ref pos, text);
            while (IsWord(tokens, pos, "AND"))
            {
                pos++;
                Func<Func<string, object>, bool> l = left, r = Not(tokens, ref pos, text);
                left = v => l(v) && r(v);
            }
            return left;
        }

        private static Func<Func<string, object>, bool> Not(List<object[]> tokens, ref int pos, string text)
        {
            if (IsWord(tokens, pos, "NOT"))
            {
                pos++;
                Func<Func<string, object>, bool> f = Not(tokens, ref pos, text);
                return v => !f(v);
            }
            if (pos < tokens.Count && (string)tokens[pos][1] == "(" && (char)tokens[pos][0] == 'o')
            {
                pos++;
                Func<Func<string, object>, bool> e = Or(tokens, ref pos, text);
                if (pos >= tokens.Count || (string)tokens[pos][1] != ")")
                    throw Invalid(text);
                pos++;
                return e;
            }
            Func<Func<string, object>, object> left = Operand(tokens, ref pos, text);
            if (IsWord(tokens, pos, "IS"))
            {
                bool not = IsWord(tokens, ++pos, "NOT");
                if (not)
                    pos++;
                if (!IsWord(tokens, pos++, "NULL"))
                    throw Invalid(text);
                return v => (left(v) == null) != not;
            }
            if (IsWord(tokens, pos, "ISA"))
            {
                pos++;
                Func<Func<string, object>, object> right = Operand(tokens, ref pos, text);
                return v =>
                {
                    ManagementObject o = left(v) as ManagementObject;
                    return o != null && string.Equals(o.Path.ClassName, Convert.ToString(right(v)), StringComparison.OrdinalIgnoreCase);
                };
            }
            bool notLike = IsWord(tokens, pos, "NOT") && IsWord(tokens, pos + 1, "LIKE");
            if (notLike)
                pos++;
            if (IsWord(tokens, pos, "LIKE"))
            {
                pos++;
                Func<Func<string, object>, object> right = Operand(tokens, ref pos, text);
                return v => Like(left(v), right(v)) != notLike;
            }
            if (pos >= tokens.Count || (char)tokens[pos][0] != 'o' || "=<>!".IndexOf(((string)tokens[pos][1])[0]) < 0)
                throw Invalid(text);
            string op = (string)tokens[pos++][1];
            Func<Func<string, object>, object> other = Operand(tokens, ref pos, text);
            return v => Compare(left(v), op, other(v));
        }

        private static Func<Func<string, object>, object> Operand(List<object[]> tokens, ref int pos, string text)
        {
            if (pos >= tokens.Count || (char)tokens[pos][0] == 'o')
                throw Invalid(text);
            object[] t = tokens[pos++];
            if ((char)t[0] == 'n' && !IsConstant(t))
            {
                string name = (string)t[1];
                return v => v(name);
            }
            object value = Value(t);
            return v => value;
        }

        private static bool IsConstant(object[] t)
        {
            string s = (string)t[1];
            return (char)t[0] != 'n' || string.Equals(s, "TRUE", StringComparison.OrdinalIgnoreCase)
                || string.Equals(s, "FALSE", StringComparison.OrdinalIgnoreCase) || string.Equals(s, "NULL", StringComparison.OrdinalIgnoreCase);
        }

        private static object Value(object[] t)
        {
            if ((char)t[0] != 'n')
                return t[2];
            string s = (string)t[1];
            if (string.Equals(s, "NULL", StringComparison.OrdinalIgnoreCase))
                return null;
            bool b;
            return bool.TryParse(s, out b) ? b : s;
        }
    }
}
