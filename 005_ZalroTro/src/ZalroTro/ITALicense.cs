/*
 * Represents a license record: serial number, node allowance, order, status, evaluation and expiry
 * data and the registering MAC, with its Customer, its RegistrationItems and an optional
 * GracePeriodItem. It is built from a database row or decoded from a versioned binary layout in
 * which each nested object serializes itself in turn, so SerializeIn and SerializeOut must stay
 * field-for-field symmetric for every version. Version 2 adds the evaluation fields after the
 * valid flag. Properties derive the product from the SKU prefix, node limits, grace period state
 * and MAC lookups over the registrations.
 */
using ZalroTro.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace ZalroTro
{
    public class ITALicense
    {
        /// <summary>
        /// Format versions for the binary layout; the overloads without a version read and write
        /// VERSION_2.
        /// </summary>
        public const byte VERSION_1 = 1;
        public const byte VERSION_2 = 2;

        private int id;
        private string serialNumber;
        private int nodeCount;
        private bool isValid;
        private string sku;
        private int orderId;
        private DateTime orderDate;
        private int detailId;
        private short status;
        private int productId;
        private bool isUnlimited;
        private DateTime expDate;
        private short evalDays;
        private DateTime evalExpires;
        private string mac;

        private Customer customer;
        private List<RegistrationItem> registrationItems = new List<RegistrationItem>();
        private GracePeriodItem gracePeriodItem;

        /// <summary>
        /// Not read or written by either serialization or the row constructor.
        /// </summary>
        public string FileName;

        public ITALicense(DataRow dr)
        {
            // Columns are consumed by position, so the query feeding this constructor must return
            // them in exactly this order, followed by the customer columns starting at the final
            // i.
            int i = 0;
            id = DBBase.GetInt(dr, i++);
            serialNumber = DBBase.GetString(dr, i++);
            nodeCount = DBBase.GetInt(dr, i++);
            isValid = DBBase.GetBool(dr, i++);
            evalDays = DBBase.GetShort(dr, i++);
            evalExpires = DBBase.GetDateTime(dr, i++);
            sku = DBBase.GetString(dr, i++);
            orderId = DBBase.GetInt(dr, i++);
            orderDate = DBBase.GetDateTime(dr, i++);
            // Inverts the stored code: a row value of 1 becomes status 0, which Paid reports as
            // paid, and any other value becomes 1.
            status = (short)(DBBase.GetShort(dr, i++) == 1 ? 0 : 1);
            // For licenses read from a row, detailId is set equal to the license id.
            detailId = id;
            productId = DBBase.GetInt(dr, i++);
            isUnlimited = DBBase.GetBool(dr, i++);
            expDate = DBBase.GetDateTime(dr, i++);
            // mac and the grace period are not set from the row, and registrationItems stays
            // empty.
            customer = new Customer(dr, i);
        }

        public ITALicense(byte version, BinaryReader br)
        {
            SerializeIn(version, br);
        }

        public ITALicense(BinaryReader br)
        {
            SerializeIn(VERSION_2, br);
        }

        /// <summary>
        /// Decodes a whole license from a byte array, such as the hex-decoded payload from
        /// XSigClient. The version must match the one used to write it, or every later field is
        /// misread.
        /// </summary>
        public ITALicense(byte version, byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms);
            SerializeIn(version, br);
            br.Close();
            ms.Close();
        }

        private void SerializeIn(byte version, BinaryReader br)
        {
            id = br.ReadInt32();
            serialNumber = br.ReadString();
            nodeCount = br.ReadInt32();
            isValid = br.ReadBoolean();

            // Only streams above version 1 carry the evaluation fields. For version 1 they keep
            // their defaults, so IsEval is false.
            if (version > VERSION_1)
            {
                evalDays = br.ReadInt16();
                evalExpires = new DateTime(br.ReadInt64());
            }

            sku = br.ReadString();
            orderId = br.ReadInt32();
            orderDate = new DateTime(br.ReadInt64());
            status = br.ReadInt16();
            detailId = br.ReadInt32();
            productId = br.ReadInt32();
            isUnlimited = br.ReadBoolean();
            expDate = new DateTime(br.ReadInt64());
            mac = br.ReadString();

            customer = new Customer(br);

            // Count-prefixed list of registrations, appended to the list created when the field is
            // initialized.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                registrationItems.Add(new RegistrationItem(br));
            }

            // A Boolean flag precedes the optional grace period so the reader knows whether its
            // bytes follow.
            bool hasGracePeriodItem = br.ReadBoolean();
            if (hasGracePeriodItem)
            {
                gracePeriodItem = new GracePeriodItem(br);
            }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            SerializeOut(VERSION_2, bw);
        }

        public void SerializeOut(byte version, BinaryWriter bw)
        {
            bw.Write(id);
            bw.Write(serialNumber);
            bw.Write(nodeCount);
            bw.Write(isValid);

            if (version > VERSION_1)
            {
                bw.Write(evalDays);
                bw.Write(evalExpires.Ticks);
            }

            bw.WriteString(sku);
            bw.Write(orderId);
            bw.Write(orderDate.Ticks);
            bw.Write(status);
            bw.Write(detailId);
            bw.Write(productId);
            bw.Write(isUnlimited);
            bw.Write(expDate.Ticks);
            bw.WriteString(mac);

            customer.SerializeOut(bw);

            bw.Write(registrationItems.Count);
            foreach (RegistrationItem ri in registrationItems)
            {
                ri.SerializeOut(bw);
            }

            // Only an active grace period is written; an inactive one is written as absent, so
            // after a round trip GracePeriodItem is null.
            if (gracePeriodItem != null && gracePeriodItem.IsActive)
            {
                bw.Write(true);
                gracePeriodItem.SerializeOut(bw);
            }
            else
            {
                bw.Write(false);
            }
        }

        public byte[] SerializeOut()
        {
            return SerializeOut(VERSION_2);
        }

        public byte[] SerializeOut(byte version)
        {
            // 4096 is only the initial capacity; the stream grows as needed. After writing,
            // Position equals the byte count, and that many bytes are copied out before the stream
            // is closed.
            MemoryStream ms = new MemoryStream(4096);
            BinaryWriter bw = new BinaryWriter(ms);
            SerializeOut(version, bw);

            byte[] bytes = new byte[ms.Position];
            ms.Seek(0, SeekOrigin.Begin);
            ms.Read(bytes, 0, bytes.Length);

            bw.Close();
            ms.Close();

            return bytes;
        }

        public int Id { get => id; }
        public int DetailId { get => detailId; }
        public string SerialNumber { get => serialNumber;}
        public Customer Customer { get => customer; set => customer = value; }
        public List<RegistrationItem> RegistrationItems { get => registrationItems; set => registrationItems = value; }
        /// <summary>
        /// status 0 means paid; see the conversion in the row constructor.
        /// </summary>
        public bool Paid { get => status == 0; }
        public bool Enabled { get => isValid; }
        public bool IsUnlimited { get => isUnlimited; }
        public int NodeCount { get => nodeCount; }
        public DateTime ExpDate { get => expDate; }
        public int OrderId { get => orderId; }
        public DateTime OrderDate { get => orderDate; }
        public string SKU { get => sku; }

        /// <summary>
        /// The first matching prefix wins, checked in this order; an SKU with none of these
        /// prefixes yields Product.None.
        /// </summary>
        public Product Product
        {
            get
            {
                if (sku.StartsWith("SM"))
                {
                    return Product.ServerManager;
                }
                else if (sku.StartsWith("DM"))
                {
                    return Product.DiskMonitor;
                }
                else if (sku.StartsWith("ELM"))
                {
                    return Product.EventLogManager;
                }
                else if (sku.StartsWith("TLM"))
                {
                    return Product.TextLogMonitor;
                }
                else if (sku.StartsWith("SLM"))
                {
                    return Product.SyslogServer;
                }
                else if (sku.StartsWith("ISM"))
                {
                    return Product.InternetServerMonitor;
                }

                return Product.None;
            }
        }

        public string Mac { get => mac; set => mac = value; }

        /// <summary>
        /// Allows about 10% over the purchased count, adding one node when rounding leaves the
        /// count unchanged. For example, 10 gives Round(11.0) = 11 and 20 gives 22, while 4 gives
        /// Round(4.4) = 4, equal to the count, so 5. A count of exactly 1 stays 1, but 0 rounds to
        /// 0 and becomes 1.
        /// </summary>
        public int MaxNodeCount
        {
            get
            {
                if (nodeCount == 1)
                {
                    return 1;
                }

                int maxNodes = (int)Math.Round(nodeCount * 1.1);
                if (maxNodes == nodeCount)
                {
                    maxNodes++;
                }

                return maxNodes;
            }
        }

        /// <summary>
        /// Sums NodeCount over every registration, active or not; the local variable hides the
        /// nodeCount field.
        /// </summary>
        public int TotalNodeCount
        {
            get
            {
                int nodeCount = 0;
                foreach(RegistrationItem ri in registrationItems)
                {
                    nodeCount += ri.NodeCount;
                }

                return nodeCount;
            }
        }

        public bool IsOffLine
        {
            get 
            { 
                // Offline status comes from the registration whose MAC matches the license's own
                // mac; with no such registration the license counts as online.
                RegistrationItem ri = GetRegistrationItem();
                return ri != null && ri.IsOffLine;
            }
        }

        public GracePeriodItem GracePeriodItem { get => gracePeriodItem; set => gracePeriodItem = value; }

        public bool IsInGracePeriod { get => gracePeriodItem != null && gracePeriodItem.IsActive; }

        /// <summary>
        /// Returns default(DateTime) when no active grace period exists, so a zero date means no
        /// grace period, not an expired one.
        /// </summary>
        public DateTime GracePeriodExpiration
        {
            get
            {
                if (!IsInGracePeriod)
                {
                    return new DateTime();
                }

                return gracePeriodItem.End;
            }
        }

        public short EvalDays { get => evalDays; set => evalDays = value; }
        public DateTime EvalExpires { get => evalExpires; set => evalExpires = value; }
        /// <summary>
        /// Any positive expiry tick count marks an evaluation; unset fields and version 1 licenses
        /// have 0 ticks.
        /// </summary>
        public bool IsEval { get => evalExpires.Ticks > 0; }

        /// <summary>
        /// Compares case-insensitively against the license's own MAC first, then each
        /// registration's MAC, active or not. Separators are not stripped here, so both sides must
        /// already be in the same form.
        /// </summary>
        public bool ContainsMac(string targetMac)
        {
            if (String.Compare(mac, targetMac, true) == 0)
            {
                return true;
            }

            foreach(RegistrationItem ri in registrationItems)
            {
                if (String.Compare(ri.Mac, targetMac, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first registration whose MAC matches the license's mac ignoring case, or
        /// null; a later duplicate is never returned.
        /// </summary>
        public RegistrationItem GetRegistrationItem()
        {
            foreach (RegistrationItem ri in registrationItems)
            {
                if (String.Compare(ri.Mac, mac, true) == 0)
                {
                    return ri;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search, but against the given MAC instead of the license's own.
        /// </summary>
        public RegistrationItem GetRegistrationItem(string mac)
        {
            foreach (RegistrationItem ri in registrationItems)
            {
                if (String.Compare(ri.Mac, mac, true) == 0)
                {
                    return ri;
                }
            }

            return null;
        }
    }
}
