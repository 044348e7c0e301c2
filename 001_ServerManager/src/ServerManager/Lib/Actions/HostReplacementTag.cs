/*
 * Expands the {HOST}, {IPv4} and {IPv6} tags in action text from a comma-separated host list.
 * {HOST} becomes each host's display name from the hosts data. The IP tags become addresses
 * resolved through DNS, falling back to other addresses or to the names when a lookup gives
 * nothing. Items returns the three tags through IReplacementTag.
 */
#region Directives
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Xml.Serialization;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
#endregion

namespace ServerManager.Lib.Actions
{
 public class HostReplacementTag : IReplacementTag
 {
   #region Public Fields
   public const string HOST = "{HOST}";
   public const string IPv4 = "{IPv4}";
   public const string IPv6 = "{IPv6}";
   #endregion

   #region Public Methods
   public static bool ContainsTag(string buf)
   {
     return (buf.Contains(HOST) || buf.Contains(IPv4) || buf.Contains(IPv6));
   }

   /// <summary>
   /// Same as the four-argument overload with isFileName false, so addresses are inserted
   /// unchanged.
   /// </summary>
   public static string ReplaceTags(Dats dats, string buf,
     string actionDataHost)
   {
     return ReplaceTags(dats, buf, actionDataHost, false);
   }

   public static string ReplaceTags(Dats dats, string buf,
     string actionDataHost, bool isFileName)
   {
     bool containsIPv4;
     bool containsIPv6;

     if (buf.Contains(HOST))
     {
       // With no host, the tag is removed and the method returns here, so any IP tags in the same
       // text are left in place.
       if (actionDataHost == null)
       {
         buf = buf.Replace(HOST, null);
         return buf;
       }

       // RemoveEmptyEntries drops empty pieces such as the middle one in "a,,b". Each remaining
       // piece is trimmed and mapped to its display name, and the names are joined with ", ".
       string[] hosts = actionDataHost.Split(new char[] { ',' },
         StringSplitOptions.RemoveEmptyEntries);

       string displayHosts = null;
       foreach (string h in hosts)
       {
         string host = h.Trim();
         host = dats.HostsDat.GetDisplayHost(host);

         if (!string.IsNullOrEmpty(displayHosts))
         {
           displayHosts += ", ";
         }
         displayHosts += host;
       }

       buf = buf.Replace(HOST, displayHosts);
     }

     containsIPv4 = buf.Contains(IPv4);
     containsIPv6 = buf.Contains(IPv6);
     if (containsIPv4 || containsIPv6)
     {
       if (actionDataHost == null)
       {
         if (containsIPv4)
         {
           buf = buf.Replace(IPv4, null);
         }

         if (containsIPv6)
         {
           buf = buf.Replace(IPv6, null);
         }

         return buf;
       }

       string[] hosts = actionDataHost.Split(new char[] { ',' },
         StringSplitOptions.RemoveEmptyEntries);

       string IPv4hosts = null;
       string IPv6hosts = null;

       foreach (string h in hosts)
       {
         string host = h.Trim();

         try
         {
           string v4 = null;
           string v6 = null;
           // Keeps the first IPv4 and the first IPv6 address in the order DNS returns them, and
           // only for the tag kinds the text contains.
           foreach (System.Net.IPAddress ip in System.Net.Dns.GetHostAddresses(host))
           {
             switch (ip.AddressFamily)
             {
               case System.Net.Sockets.AddressFamily.InterNetwork:
                 if (containsIPv4 && v4 == null)
                 {
                   v4 = ip.ToString();
                 }
                 break;
               case System.Net.Sockets.AddressFamily.InterNetworkV6:
                 if (containsIPv6 && v6 == null)
                 {
                   v6 = ip.ToString();
                 }
                 break;
             }
           }

           // A host with no IPv4 address contributes its own name to the {IPv4} list.
           if (containsIPv4)
           {
             if (v4 == null)
             {
               v4 = host;
             }

             if (!string.IsNullOrEmpty(IPv4hosts))
             {
               IPv4hosts += ", ";
             }
             IPv4hosts += v4;
           }

           // Without an IPv6 address the host falls back to its IPv4 address, then to its name.
           // Because v4 is only filled when the text also has {IPv4}, with {IPv6} alone the
           // fallback is the name.
           if (containsIPv6)
           {
             if (v6 == null)
             {
               v6 = v4;
               if (v6 == null)
               {
                 v6 = host;
               }
             }

             if (!string.IsNullOrEmpty(IPv6hosts))
             {
               IPv6hosts += ", ";
             }
             IPv6hosts += v6;
           }
         }
         catch (Exception)
         {
           if (containsIPv4)
           {
             if (!string.IsNullOrEmpty(IPv4hosts))
             {
               IPv4hosts += ", ";
             }
             IPv4hosts += host;
           }

           if (containsIPv6)
           {
             if (!string.IsNullOrEmpty(IPv6hosts))
             {
               IPv6hosts += ", ";
             }
             IPv6hosts += host;
           }
         }
       }

       if (containsIPv4)
       {
         // The list is empty when the split dropped every piece, for example ",,"; the raw host
         // text is used instead.
         if (string.IsNullOrEmpty(IPv4hosts))
         {
           IPv4hosts = actionDataHost;
         }

         // For file names only the inserted address lists pass through
         // CBFile.ReplaceReservedCharacters; the rest of buf is left as written.
         if (isFileName)
         {
           IPv4hosts = CBFile.ReplaceReservedCharacters(IPv4hosts);
         }
         buf = buf.Replace(IPv4, IPv4hosts);
       }

       if (containsIPv6)
       {
         if (string.IsNullOrEmpty(IPv6hosts))
         {
           IPv6hosts = IPv4hosts;
           if (string.IsNullOrEmpty(IPv6hosts))
           {
             IPv6hosts = actionDataHost;
           }
         }

         if (isFileName)
         {
           IPv6hosts = CBFile.ReplaceReservedCharacters(IPv6hosts);
         }
         buf = buf.Replace(IPv6, IPv6hosts);
       }
     }

     return buf;
   }

   #endregion

   #region IReplacementTag Members

   public string[] Items
   {
     // A new array is built on each call.
     get { return new string[] { HOST, IPv4, IPv6 }; }
   }
   #endregion
 }
}
