/*
 * Wraps one X509Certificate2Model for display and works out its status level and message once, in
 * the constructor. ProcessCertificate sets a gauge from elapsed versus total validity ticks. If
 * the type model asks for it, it builds the certificate chain with online revocation checking. It
 * then classifies the certificate as not yet valid, expired, expiring within the configured days,
 * or OK. The resulting ResultState drives ImageStyle and DisplayLevel, and ToString renders the
 * same fields as a two-column ASCII table.
 */
#region Using Directives

using Newtonsoft.Json;
using PortableXPlatform;
using Shared;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using XPlatformShared.Formatting;

#endregion

namespace ServerManagerLibrary
{
    public class CertificateViewModel : BaseViewModel<X509Certificate2Model>
    {
        private ICollectionViewModel ParentVM;
        private IExpirationDays typeModel;

        /// <summary>
        /// Value holds ticks elapsed since NotBefore and Max the whole validity span. Value is
        /// negative before NotBefore and larger than Max after expiry.
        /// </summary>
        public BaseColumnChartItemViewModel GaugeVM { get; set; } = new BaseColumnChartItemViewModel(0, 0);

        private string message;

        /// <summary>
        /// Starts as OK. Every path through ProcessCertificate assigns it before setting
        /// PreviewMessage.
        /// </summary>
        private ResultState state = ResultState.OK;

        #region Constructors

        public CertificateViewModel(ICollectionViewModel parentVM, IExpirationDays typeModel, X509Certificate2Model model)
            : base(model)
        {
            ParentVM = parentVM;
            this.typeModel = typeModel;

            // Runs once here, so the level and message reflect the clock at construction and are
            // not recomputed later.
            ProcessCertificate();
        }

        #endregion

        #region IDisposable

        public override void Dispose()
        {
            // After this, Copy and ProcessCertificate would dereference null references.
            ParentVM = null;
            typeModel = null;

            base.Dispose();
        }

        #endregion

        #region Properties

        private X509Certificate2 Certificate
        {
            get { return Model.Certificate; }
        }

        public string ImageStyle
        {
            get { return state.ImageStyle(); }
        }

        public string DisplayLevel
        {
            get { return state.ToString(); }
        }

        public string IssuedTo
        {
            get { return Certificate.Subject.WrapCommas(); }
        }

        public string IssuedBy
        {
            get { return Certificate.Issuer.WrapCommas(); }
        }

        public string FriendlyName
        {
            get { return Certificate.FriendlyName; }
        }

        public DateTime ExpiresAt
        {
            get { return Certificate.NotAfter; }
        }

        public string ExpiresAtString
        {
            get { return Certificate.NotAfter.ToShortDateString(); }
        }

        public string PreviewMessage
        {
            get { return message; }

            set
            {
                // State is always assigned before the message, so the ImageStyle and DisplayLevel
                // notifications carry the new state. If the message text is unchanged, none of the
                // three notifications fire, even when the state differs.
                if (message != value)
                {
                    message = value;

                    NotifyPropertyChanged("ImageStyle");
                    NotifyPropertyChanged("DisplayLevel");
                    OnPropertyChanged("PreviewMessage");
                }
            }
        }

        public string Caption
        {
            get { return Model.Caption; }
        }

        #endregion

        #region Certificate

        /// <summary>
        ///     Processes the X509Certificate.
        /// </summary>
        private void ProcessCertificate()
        {
            var certificate = Model.Certificate;
            // Example: a certificate valid from day 0 to day 365, read on day 100, gives Max equal
            // to 365 days of ticks and Value equal to 100 days of ticks.
            long maxTicks = certificate.NotAfter.Ticks - certificate.NotBefore.Ticks;
            long valueTicks = DateTime.Now.Ticks - certificate.NotBefore.Ticks;

            GaugeVM.Value = valueTicks;
            GaugeVM.Max = maxTicks;

            if (typeModel.ValidateChain)
            {
                var chain = new X509Chain();
                // Revocation is checked online for every certificate in the chain, as of now, so
                // Build may need network access.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.VerificationTime = DateTime.Now;

                var valid = chain.Build(certificate);
                if (!valid)
                {
                    var errors = new System.Collections.Generic.List<string>();
                    foreach (var chainItem in chain.ChainStatus)
                    {
                        // Only statuses that report a problem are kept, each followed by the
                        // certificate subject.
                        if (chainItem.Status != X509ChainStatusFlags.NoError)
                        {
                            errors.Add(chainItem.StatusInformation + "  " + Resources.ISSUED_TO + ": " + certificate.Subject);
                        }
                    }

                    // Turns the collected errors into one message. A single error gets the
                    // singular prefix, and several are joined with CRLF under the plural prefix.
                    // The catch sets Critical and returns, so the date checks are skipped. If
                    // Build fails but every status is NoError, nothing throws and the date checks
                    // run.
                    try
                    {
                        int count = errors.Count;
                        if (count > 0)
                        {
                            if (count == 1)
                            {
                                throw new Exception(Resources.CERTIFICATE_MONITOR_CHAIN_ERROR + ": " + errors[0]);
                            }

                            throw new Exception(Resources.CERTIFICATE_MONITOR_CHAIN_ERRORS + ":\r\n" + String.Join("\r\n", errors));
                        }
                    }
                    catch (Exception e)
                    {
                        state = ResultState.Critical;
                        PreviewMessage = e.Message;
                        return;
                    }
                }
            }

            // The clock is read again here, separately from the gauge calculation above.
            DateTime current = DateTime.Now;

            if (current < certificate.NotBefore)
            {
                state = ResultState.Warning;
                PreviewMessage = String.Format(Resources.CERTIFICATE_MONITOR_NOT_VALID_UNTIL, certificate.NotBefore);
            }
            else
            {
                TimeSpan timeSpan = new TimeSpan(certificate.NotAfter.Ticks - current.Ticks);
                // Negative remaining ticks means NotAfter has already passed.
                if (timeSpan.Ticks < 0)
                {
                    state = ResultState.Critical;
                    String date = new Dictionary<string, object>
                    {
                        { Resources.DATE, certificate.NotAfter.ToShortDateString() }
                    }.ToLine();
                    PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRED_ON + "  " + date;
                }
                else if (timeSpan.TotalDays <= typeModel.Days)
                {
                    // Reached when the remaining fractional days are at most Days. For example,
                    // Days 30 with 29.6 days left gives Warning and shows 29, because the cast
                    // truncates. With Days 0, any positive remaining time is OK.
                    state = ResultState.Warning;
                    String line = new Dictionary<string, object>
                    {
                        { Resources.DAYS, (int)timeSpan.TotalDays },
                        { Resources.DATE, certificate.NotAfter.ToShortDateString() }
                    }.ToLine();
                    PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRES_IN + "  " + line;
                }
                else
                {
                    // Valid and outside the warning window.
                    state = ResultState.OK;
                    PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRES_ON + ": " + certificate.NotAfter.ToShortDateString();
                }
            }
        }

        #endregion

        // ***

        public override void Copy(object sender)
        {
            // Copy is handled by the parent collection view model.
            ParentVM.Copy(sender);
        }

        public override string ToString()
        {
            // The rows use the raw Subject and Issuer, not the comma-wrapped IssuedTo and IssuedBy
            // properties.
            var table = new AsciiTable(false);
            table.AddColumn();
            table.AddColumn();

            table.AddRow(Resources.CERTIFICATE, Caption);
            table.AddRow(Resources.LEVEL, DisplayLevel);
            table.AddRow(Resources.ISSUED_TO, Certificate.Subject);
            table.AddRow(Resources.EXPIRES_AT, ExpiresAtString);
            table.AddRow(Resources.ISSUED_BY, Certificate.Issuer);
            table.AddRow(Resources.FRIENDLY_NAME, FriendlyName);
            table.AddRow(Resources.MESSAGE, PreviewMessage);

            return table.Generate();
        }
    }
}
