/*
 * Maps each Err value to user-facing message text and back, so an error can travel as a plain
 * string and be turned into an Err again. Three messages are composite-format templates whose {0},
 * {1} and {2} placeholders callers fill with string.Format. Once filled, their text no longer
 * equals the table entry, which is why StringToEnum falls back to matching their fixed opening
 * words. A new Err needs its message here, and a new templated message also needs a prefix check
 * in StringToEnum.
 */
using System;
using System.Collections.Generic;

namespace ZalroTro
{
    public static class Errors
    {
        private static Dictionary<Err, string> ErrorMessages = new Dictionary<Err, string>()
        {
            { Err.None,                          ""},
            { Err.InvalidEmail,                  "The email address you entered does not appear in our records.  Please specify the email address used when purchased."},
            { Err.InvalidSerialNumber,           "The license key you entered is invalid.  Please verify the license key you specified is the same as the license key you received in your order confirmation email."},
            { Err.InvalidEmailSerialNumber,      "The license key you entered is not associated with your email address.  Please verify the email address you specified is the same email address your order confirmation email was sent too."},
            { Err.InvalidMacAddress,             "The registered MAC address {0} cannot be found on this system.  Please verify you did not copy this license from another installation.  If you registered this software while logged into a VPN, please logout of the VPN and re-register."},
            { Err.LicenseUnPaid,                 "The license key you entered has not been compensated for. Please contact EvriVio Software for more information."},
            { Err.LicenseDisabled,               "The license key you entered has been disabled. Please contact EvriVio Software for more information."},
            { Err.ServerNotRegistered,           "The server you are attempting to update has not been registered."},
            { Err.MaximumNodesAlreadyRegistered, "Unable to register.  Your license allows you to manage {0} nodes, however; you have already registered {1} nodes.  Please un-register one of your instances prior to registering on this server."},
            { Err.MaximumNodeCountExceeded,      "The number of nodes you entered exceeds the number of nodes purchased.  Please enter a number less than or equal to the number of nodes shown in the confirmation email you received when purchased."},
            { Err.OffLineAccessDenied,           "This license was generated for an offline server.  To modify this license, contact EvriVio Software at info@EvriVioSoftware.com."},
            { Err.EvalExpired,                   "Your evaluation license has expired and the software will no longer function. Please contact EvriVio Software for more information."},
            { Err.Expired,                       "The license expired before this version was built.  In order to run this version of the software you must renew your maintenance contact.  License Key: '{0}'  Build Date: {1}  Expiration Date: {2}." },
        };
        
        public static string EnumToString(Err Error)
        {
            // The indexer throws KeyNotFoundException for an Err missing from the table; the ??
            // only replaces a null message.
            return ErrorMessages[Error] ?? "";
        }

        public static Err StringToEnum(string message)
        {
            // Exact, case-sensitive comparison against every message; the empty string matches
            // Err.None, so an empty message maps to None here.
            foreach (KeyValuePair<Err, string> kvp in ErrorMessages)
            {
                if (String.Compare(message, kvp.Value) == 0)
                {
                    return kvp.Key;
                }
            }

            // Catches formatted messages: "The registered MAC address 00:1A:2B:3C:4D:5E cannot be
            // found..." fails the exact loop but starts with this prefix. A null message matches
            // no entry and throws NullReferenceException on StartsWith.
            if (message.StartsWith("The registered MAC address"))
            {
                return Err.InvalidMacAddress;
            }
            else if (message.StartsWith("Unable to register.  Your license allows you to manage"))
            {
                return Err.MaximumNodesAlreadyRegistered;
            }
            else if (message.StartsWith("The license expired before this version was built."))
            {
                return Err.Expired;
            }

            // Any text that matches neither an entry nor a prefix, including unrelated errors, is
            // reported as Err.None.
            return Err.None;
        }
    }
}
