using System;
using System.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout
{
    /// <summary>
    /// One account's row of the account lockout report: the lockout events (644, 4740) and unlock
    /// events (671, 4767) of that account merged through Append. Entry is the latest lockout event,
    /// or the first event when the account was only unlocked.
    /// </summary>
    public class AccountLockoutEntry : IEventLogEntry
    {
        public const byte VERSION_1 = 1; // Initial version

        private CBEventLogEntry entry;
        private string account;
        private string callerComputerName;
        private string lastUnlockedBy;
        private int timesLocked;
        private int timesUnlocked;
        private DateTime timeLocked = DateTime.MinValue;
        private DateTime lastTimeUnlocked = DateTime.MinValue;

        public AccountLockoutEntry(SecurityEntry644 item)
        {
            entry = item.Entry;
            account = item.TargetAccountName;
            Append(item);
        }

        public AccountLockoutEntry(SecurityEntry671 item)
        {
            entry = item.Entry;
            account = item.TargetAccountName;
            Append(item);
        }

        public AccountLockoutEntry(SecurityEntry4740 item)
        {
            entry = item.Entry;
            account = item.AccountName;
            Append(item);
        }

        public AccountLockoutEntry(SecurityEntry4767 item)
        {
            entry = item.Entry;
            account = item.AccountName;
            Append(item);
        }

        /// <summary>
        /// Loads an entry written by SerializeOut; the reads keep the order of the writes there.
        /// </summary>
        public AccountLockoutEntry(byte version, ELFVersion elfVersion, BinaryReader br)
        {
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("AccountLockoutEntry: Invalid version");
            }

            account = br.ReadString();
            callerComputerName = br.ReadString();
            lastUnlockedBy = br.ReadString();
            timesLocked = br.ReadInt32();
            timesUnlocked = br.ReadInt32();
            timeLocked = new DateTime(br.ReadInt64());
            lastTimeUnlocked = new DateTime(br.ReadInt64());
            entry = new CBEventLogEntry("Security", elfVersion, br);
        }

        public void Append(SecurityEntry644 item)
        {
            Locked(item.Entry, item.CallerMachineName);
        }

        public void Append(SecurityEntry4740 item)
        {
            Locked(item.Entry, item.CallerComputerName);
        }

        public void Append(SecurityEntry671 item)
        {
            Unlocked(item.Entry, item.CallerDomain, item.CallerUserName);
        }

        public void Append(SecurityEntry4767 item)
        {
            Unlocked(item.Entry, item.SubjectAccountDomain, item.SubjectAccountName);
        }

        private void Locked(CBEventLogEntry lockEntry, string callerComputer)
        {
            timesLocked++;
            // Events may arrive in any order: the latest lockout gives the time, caller and entry.
            if (lockEntry.DateTime >= timeLocked)
            {
                timeLocked = lockEntry.DateTime;
                callerComputerName = callerComputer;
                entry = lockEntry;
            }
        }

        private void Unlocked(CBEventLogEntry unlockEntry, string domain, string user)
        {
            timesUnlocked++;
            if (unlockEntry.DateTime >= lastTimeUnlocked)
            {
                lastTimeUnlocked = unlockEntry.DateTime;
                lastUnlockedBy = string.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
            }
        }

        public CBEventLogEntry Entry
        {
            get { return entry; }
        }

        public string Account
        {
            get { return account; }
        }

        /// <summary>
        /// True when the account's latest lockout is later than its latest unlock.
        /// </summary>
        public bool LockedOut
        {
            get { return timesLocked > 0 && timeLocked > lastTimeUnlocked; }
        }

        public string CallerComputerName
        {
            get { return callerComputerName; }
        }

        public string LastUnlockedBy
        {
            get { return lastUnlockedBy; }
        }

        public int TimesLocked
        {
            get { return timesLocked; }
        }

        public int TimesUnlocked
        {
            get { return timesUnlocked; }
        }

        /// <summary>
        /// The latest lockout; DateTime.MinValue when the account was not locked in the range.
        /// </summary>
        public DateTime TimeLocked
        {
            get { return timeLocked; }
        }

        /// <summary>
        /// The latest unlock; DateTime.MinValue when the account was not unlocked in the range.
        /// </summary>
        public DateTime LastTimeUnlocked
        {
            get { return lastTimeUnlocked; }
        }

        /// <summary>
        /// TimeLocked for the list, null when there was no lockout.
        /// </summary>
        public DateTime? TimeLockedDT
        {
            get { return timesLocked > 0 ? (DateTime?)timeLocked : null; }
        }

        public DateTime? LastTimeUnlockedDT
        {
            get { return timesUnlocked > 0 ? (DateTime?)lastTimeUnlocked : null; }
        }

        public string LockedDateString
        {
            get { return timesLocked > 0 ? timeLocked.ToShortDateString() : string.Empty; }
        }

        public string LockedTimeString
        {
            get { return timesLocked > 0 ? timeLocked.ToLongTimeString() : string.Empty; }
        }

        public string LockedDateTimeString
        {
            get { return timesLocked > 0 ? timeLocked.ToString() : string.Empty; }
        }

        public string LastTimeUnlockedString
        {
            get { return timesUnlocked > 0 ? lastTimeUnlocked.ToString() : string.Empty; }
        }

        /// <summary>
        /// Field order is the format the BinaryReader constructor reads back.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(account ?? string.Empty);
            bw.Write(callerComputerName ?? string.Empty);
            bw.Write(lastUnlockedBy ?? string.Empty);
            bw.Write(timesLocked);
            bw.Write(timesUnlocked);
            bw.Write(timeLocked.Ticks);
            bw.Write(lastTimeUnlocked.Ticks);
            entry.SerializeOut(bw);
        }
    }
}
