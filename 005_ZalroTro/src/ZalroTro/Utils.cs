/*
 * Normalizes and validates MAC addresses and license keys that users enter. Non-alphanumeric
 * characters are removed, letters are uppercased and the length is checked, with failures thrown
 * as IxteRoException carrying the matching Err. It also formats a bare 12-digit MAC for display
 * and turns bytes into uppercase hex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ZalroTro
{
    public static class Utils
    {
        private const int MAC_LENGTH = 12;
        private const int SERIAL_NUMBER_LENGTH = 16;
        private const int MAX_SERIAL_NUMBER_LENGTH = 36;

        public static string BytesToHexString(byte[] bytes)
        {
            // 64 is only the starting capacity; each byte adds two uppercase hex digits, so {0x0A,
            // 0xFF} gives "0AFF".
            StringBuilder sb = new StringBuilder(64);
            for (int i=0; i < bytes.Length; i++)
            {
                sb.Append(String.Format("{0:X2}", bytes[i]));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Expects an already trimmed 12-character MAC and inserts a colon after every second
        /// character: "001A2B3C4D5E" becomes "00:1A:2B:3C:4D:5E".
        /// </summary>
        public static string DisplayMac(string mac)
        {
            if (String.IsNullOrEmpty(mac))
            {
                throw new IxteRoException(Err.InvalidMacAddress);
            }

            if (mac.Length != MAC_LENGTH)
            {
                throw new IxteRoException(Err.InvalidMacAddress);
            }

            char[] carray = mac.ToCharArray();
            string s = null;
            for (int j = 0; j < MAC_LENGTH; j++)
            {
                s += carray[j];

                // Indexes 1, 3, 5, 7 and 9 end a pair; no colon follows index 11, so the result
                // has 17 characters.
                switch (j)
                {
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                    case 9:
                        s += ":";
                        break;
                }
            }

            return s;
        }

        public static string TrimAndValidateMac(string mac)
        {
            mac = TrimMac(mac);
            ValidateTrimmedMac(mac);

            return mac;
        }

        private static string TrimMac(string mac)
        {
            // "00-1a-2b-3c-4d-5e" becomes "001A2B3C4D5E"; a null input throws from Regex.Replace.
            return new Regex("[^a-zA-Z0-9]").Replace(mac, "").ToUpper();
        }

        private static void ValidateTrimmedMac(string mac)
        {
            if (String.IsNullOrEmpty(mac))
            {
                throw new IxteRoException(Err.InvalidMacAddress);
            }

            if (mac.Length != MAC_LENGTH)
            {
                throw new IxteRoException(Err.InvalidMacAddress);
            }
        }

        /// <summary>
        /// Each list entry is trimmed before comparing, but mac is compared exactly as given, case
        /// included, so it should already be trimmed.
        /// </summary>
        public static bool MacListContains(List<string> macs, string mac)
        {
            foreach(string cur in macs)
            {
                if (TrimMac(cur) == mac)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keys are normalized the same way as MACs and then must be 16 to 36 characters long.
        /// </summary>
        public static string TrimAndValidateKey(string key)
        {
            key = TrimMac(key);
            ValidateTrimmedKey(key);

            return key;
        }

        private static string TrimKey(string key)
        {
            return new Regex("[^a-zA-Z0-9]").Replace(key, "").ToUpper();
        }

        private static void ValidateTrimmedKey(string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new IxteRoException(Err.InvalidSerialNumber);
            }

            // Both an empty result and a length outside 16 to 36 report Err.InvalidSerialNumber.
            if (key.Length < SERIAL_NUMBER_LENGTH || key.Length > MAX_SERIAL_NUMBER_LENGTH)
            {
                throw new IxteRoException(Err.InvalidSerialNumber);
            }
        }
    }
}
