/*
 * Posts JSON request models to named endpoints of the license web API and hands back the license
 * XML string the server returns. Each public operation builds its model, runs Call on a
 * thread-pool task and blocks on it, so callers stay synchronous. Call turns any non-success reply
 * into a plain Exception whose message is the server's error text, which Licensing then matches
 * against known error codes.
 */
#region Using Directives

using ZalroTro;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;

#endregion

namespace DalleTra
{
    public class LicenseWebApiClient : IDisposable
    {
        #region Variables

        /// <summary>
        /// Created once in the constructor and shared by every call until Dispose clears it.
        /// </summary>
        private HttpClient client = null;

        #endregion

        #region Constructor

        public LicenseWebApiClient()
        {
            string address = Properties.Settings.Default.LicenseApiAddress;
            
            this.client = new HttpClient();
            // Endpoint names such as Register are resolved as relative paths against this URI, so
            // the address needs a trailing slash, or its last segment is replaced instead of
            // extended.
            client.BaseAddress = new Uri(address);
            client.DefaultRequestHeaders.Accept.Clear();
            // Every request asks for JSON, although Call can also read an XML body.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        }
        #endregion

        #region Destructor

        public void Dispose()
        {
            // The null-conditional and the reset make a second Dispose do nothing.
            client?.Dispose();
            client = null;
        }

        #endregion

        #region Api methods

        public string Register(string email, string key, string mac, string host, string localIp, bool verify)
        {
            try
            {
                string licenseXml = null;
                // Wait blocks until Call finishes and wraps any failure in an AggregateException.
                Task.Run(async () =>
                {
                    // Licensing sends true when re-checking an existing license file and false for
                    // a fresh registration.
                    RegisterModel model = new RegisterModel
                    {
                        Email = email,
                        Key = key,
                        Mac = mac,
                        Host = host,
                        Ip = localIp,
                        Verify = verify,
                    };

                    licenseXml = await Call("Register", model);
                }).Wait();
                return licenseXml;
            }
            catch (Exception ex)
            {
                // Rethrowing the inner exception lets callers catch the real type, such as the
                // HttpRequestException that Licensing treats as an unreachable server.
                if (ex.InnerException != null) 
                    throw ex.InnerException;

                
                throw;
            }
        }

        /// <summary>
        /// Like Register, but sends a node count in place of the verify flag.
        /// </summary>
        public string RegisterEx(string email, string key, string mac, string host, string localIp, int nodeCount)
        {
            try
            {
                string licenseXml = null;
                Task.Run(async () =>
                {
                    RegisterModelEx model = new RegisterModelEx
                    {
                        Email = email,
                        Key = key,
                        Mac = mac,
                        Host = host,
                        Ip = localIp,
                        NodeCount = nodeCount,
                    };

                    licenseXml = await Call("RegisterEx", model);
                }).Wait();
                return licenseXml;
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) 
                    throw ex.InnerException;


                throw;
            }
        }

        public string RegisterOffline(string email, string key, string mac, int nodeCount)
        {
            try
            {
                string licenseXml = null;
                Task.Run(async () =>
                {
                    RegisterOfflineModel model = new RegisterOfflineModel
                    {
                        Email = email,
                        Key = key,
                        Mac = mac,
                        NodeCount = nodeCount
                    };

                    licenseXml = await Call("RegisterOffline", model);
                }).Wait();
                return licenseXml;
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                    throw ex.InnerException;


                throw;
            }

        }

        /// <summary>
        /// The source MAC and the target MAC travel together, and the count is sent under the name
        /// NumNodes.
        /// </summary>
        public string SetNodeCount(string email, string key, string fromMac, string toMac, int nodeCount)
        {
            try
            {
                string licenseXml = null;
                Task.Run(async () =>
                {
                    SetNodeCountModel model = new SetNodeCountModel()
                    {
                        Email = email,
                        Key = key,
                        FromMac = fromMac,
                        ToMac = toMac,
                        NumNodes = nodeCount
                    };

                    licenseXml = await Call("SetNodeCount", model);
                }).Wait();
                return licenseXml;
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                    throw ex.InnerException;


                throw;
            }
        }

        /// <summary>
        /// A null result is passed straight through, and Licensing.UnRegister deletes the local
        /// license file in that case.
        /// </summary>
        public string UnRegister(string email, string key, string fromMac, string toMac, bool or)
        {
            try
            {
                string licenseXml = null;
                Task.Run(async () =>
                {
                    UnRegisterModel model = new UnRegisterModel
                    {
                        Email = email, 
                        Key = key,
                        FromMac = fromMac,
                        ToMac = toMac
                    };

                    licenseXml = await Call("Unregister", model);
                }).Wait();
                return licenseXml;
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) 
                    throw ex.InnerException;


                throw;
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Posts to the endpoint named by method, relative to the base address, and reads the body
        /// with either formatter, so both XML and JSON replies can be read.
        /// </summary>
        public async Task<string> Call(string method, object model)
        {
            using (HttpResponseMessage response = await client.PostAsJsonAsync(method, model))
            {
                var xmlFormtter = new XmlMediaTypeFormatter();

                var formatters = new List<MediaTypeFormatter>()
                {
                    xmlFormtter,
                    new JsonMediaTypeFormatter(),
                };

               
                ErrorResponse errorModel = null;
                try
                {
                    if (response.IsSuccessStatusCode)
                        return await response.Content.ReadAsAsync<string>(formatters);

                    // Only a failing status gets here, because a success returns from inside the
                    // try.
                    errorModel = await response.Content.ReadAsAsync<ErrorResponse>(formatters);
                }
                catch (Exception)
                {
                    // If the body cannot be read in the expected shape, on success or failure, the
                    // reason phrase becomes the message.
                    throw new Exception(response.ReasonPhrase);
                }

                // The server's error field wins, and the reason phrase is the fallback when the
                // body held no error value; a 404 with an empty error gives an exception reading
                // Not Found.
                throw new Exception(errorModel?.error ?? response.ReasonPhrase);
            }
            
        }

        #endregion
    }
}
