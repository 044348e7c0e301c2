/*
 * View model for a single Windows certificate in the SSL certificate monitor. It shows the
 * subject, issuer, friendly name and expiry, and classifies the certificate as OK, Warning or
 * Critical. ProcessCertificate sets that level and the preview message. It runs from the
 * constructor and whenever Certificate is assigned, and reads the chain-validation switch and the
 * warning window in days from the parent monitor's model. A gauge shows how much of the validity
 * period has elapsed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace ServerManagerLibrary
{
    public class WindowsSSLCertificateViewModel : BaseViewModel<X509Certificate2Model>
    {

        /// <summary>
        /// Assigning the same certificate still reruns ProcessCertificate. The display fields are
        /// re-announced only when the certificate actually differs.
        /// </summary>
        public X509Certificate2 Certificate
        {
            get { return Model.Certificate; }
            set
            {
                if (Model.Certificate != value)
                {
                    Model.Certificate = value;
                    NotifyPropertiesChanged();
                }
                ProcessCertificate();
            }
        }

        /// <summary>
        /// Value is the ticks elapsed since NotBefore and Max is the full validity span in ticks.
        /// Both are recomputed on each ProcessCertificate call.
        /// </summary>
        public  BaseColumnChartItemViewModel GaugeVM { get; set; } = new BaseColumnChartItemViewModel(0,0);

        public IWindowsSSLCertificateMonitorViewModel Parent;
        /// <summary>
        /// Starts as OK and is overwritten by every ProcessCertificate call. It raises no notice of
        /// its own.
        /// </summary>
        ResultState state = ResultState.OK;

        public WindowsSSLCertificateViewModel(IWindowsSSLCertificateMonitorViewModel parent, X509Certificate2Model model, bool displayCheckBox) : base(model)
        {
            // Parent must be set before ProcessCertificate, which reads Parent.Model.
            IsChecked = false;
            Parent = parent;
            DisplayCheckBox = displayCheckBox;
            ProcessCertificate();
        }

        public string IssuedTo
        {
            get { return this.Certificate.Subject; }
        }

        public string IssuedBy
        {
            get { return this.Certificate.Issuer; }
        }

        public string FriendlyName
        {
            get { return this.Certificate.FriendlyName; }
        }

        public DateTime ExpiresAt
        {
            get { return this.Certificate.NotAfter; }
        }

        public string ExpiresAtString
        {
            get { return this.Certificate.NotAfter.ToShortDateString(); }
        }

        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("IssuedTo");
            NotifyPropertyChanged("IssuedBy");
            NotifyPropertyChanged("FriendlyName");
            NotifyPropertyChanged("ExpiresAt");
            NotifyPropertyChanged("ExpiresAtString");
        }

        public string ImageStyle
        {
            get
            {
                return state.ImageStyle();
            }
        }

        public string DisplayLevel
        {
            get
            {
                return state.ToCurrentCultureString();
            }
        }

        string message;

        /// <summary>
        /// ImageStyle and DisplayLevel are announced only when the message text changes. A new
        /// state that comes with an identical message raises no notice.
        /// </summary>
        public string PreviewMessage
        {
            get { return message; }
            set
            {
                if (message != value)
                {
                    message = value;
                    NotifyPropertyChanged("ImageStyle");
                    NotifyPropertyChanged("DisplayLevel");
                    OnPropertyChanged("PreviewMessage");
                }
            }
        }

        public void ProcessCertificate()
        {
            var cert = Model.Certificate;


            var wsslcahuinstancemodel = Parent.Model;

            // Example: a certificate valid from day 0 to day 365, checked on day 73, gives Value
            // of 73 days in ticks and Max of 365 days in ticks, about 20 percent. Value is
            // negative before NotBefore and exceeds Max after expiry.
            var TotalTicks = cert.NotAfter.Ticks - cert.NotBefore.Ticks;
            var CurrentTicks = DateTime.Now.Ticks - cert.NotBefore.Ticks;
            GaugeVM.Value = CurrentTicks;
            GaugeVM.Max = TotalTicks;
            if (wsslcahuinstancemodel.ValidateChain)
            {
                // With chain validation on, the chain is built for the current time, with online
                // revocation checks on every certificate in the chain.
                var chain = new X509Chain();
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.VerificationTime = DateTime.Now;

                // A failed build collects one line per status that reports an error. Throwing and
                // catching an exception lets a single error and a list of errors share one
                // Critical path. If the build fails but no status reports an error, processing
                // continues to the date checks.
                if (chain.Build(cert) == false)
                {
                    List<string> errors = new List<string>();

                    foreach (var status in chain.ChainStatus)
                    {
                        if (status.Status != X509ChainStatusFlags.NoError)
                        {
                            errors.Add($"{status.StatusInformation}  {Resources.ISSUED_TO}: {cert.Subject}");
                        }
                    }

                    try
                    {
                        switch (errors.Count)
                        {
                            case 0:
                                break;
                            case 1:
                                throw new Exception($"{Resources.CERTIFICATE_MONITOR_CHAIN_ERROR}: {errors[0]}");
                            default:
                                throw new Exception($"{Resources.CERTIFICATE_MONITOR_CHAIN_ERRORS}:\r\n{string.Join("\r\n", errors)}");
                        }
                    }
                    catch (Exception ex)
                    {
                        state = ResultState.Critical;
                        PreviewMessage = ex.Message;
                        return;
                    }
                }
            }

            // Order matters: a chain failure has already returned, and a not-yet-valid certificate
            // is reported before any expiry check.
            var now = DateTime.Now;

            if (now < cert.NotBefore)
            {
                state = ResultState.Warning;
                PreviewMessage = String.Format(Resources.CERTIFICATE_MONITOR_NOT_VALID_UNTIL, cert.NotBefore);
                return;
            }
                


            // Time left until NotAfter. A negative span means the certificate has already expired.
            var timeSpan = new TimeSpan(cert.NotAfter.Ticks - now.Ticks);
            if (timeSpan.Ticks < 0)
            {
                state = ResultState.Critical;
                var line = new Dictionary<string, dynamic>
                            {
                                {Resources.DATE, cert.NotAfter.ToShortDateString() }
                            }.ToLine();

                PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRED_ON + "  " + line;
            }
            else if (timeSpan.TotalDays <= wsslcahuinstancemodel.Days)
            {
                // Reached when the certificate is not expired and the remaining days fit within
                // the parent's Days window. For example, with Days 30 and 12.6 days left, the
                // result is Warning showing 12 days, because the int cast truncates.
                state = ResultState.Warning;
                var line = new Dictionary<string, dynamic>
                            {
                                {Resources.DAYS, (int)timeSpan.TotalDays },
                                {Resources.DATE, cert.NotAfter.ToShortDateString() }
                            }.ToLine();
                PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRES_IN + "  " + line;
            }
            else
            {
                // More than Days remaining.
                state = ResultState.OK;
                PreviewMessage = Resources.CERTIFICATE_MONITOR_EXPIRES_ON + ": " + cert.NotAfter.ToShortDateString();
            }
        }

        public override void Copy(object sender)
        {
            // Copying is delegated to the parent monitor view model.
            Parent.Copy(sender);
        }

        public override string ToString()
        {
            // Lists the state first, followed by subject, expiry date, issuer and friendly name.
            return $"{state}, {IssuedTo}, {ExpiresAtString}, {IssuedBy}, {FriendlyName}";
        }
    }

}
