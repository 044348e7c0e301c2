/*
 * Configuration for an action that plays a sound file on chosen hosts. Only the file name is
 * stored and serialized, after the base data and a version byte, and the file itself is looked for
 * under SoundDataPath. Execute sends a SoundActionData to the subscriptions of the target hosts
 * through ActionSubscriptions.Fire. Test and ValidateConfiguration go through the Dats IPC client
 * when there is one and work locally otherwise, and PlaySound plays a file through the Windows
 * multimedia API. The two legacy constructors also pass an existing legacy file to the IPC client.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using Lib = ServerManager.Lib;
using LibGroups = ServerManager.Lib.Groups;
using System.Linq; //IsDirty
using System.Reflection; //IsDirty

namespace ServerManager.Lib.Actions.Sound
{
   [Serializable()]
   public class SoundCfg : BaseHostsActionCfg
   {
      private const String DEFAULT_NAME = "Play Sound Alert";
      private const byte VERSION_1 = 1;

      private String fileName;

      /// <summary>
      /// Windows MCI command interface used by PlaySound; its return codes are ignored.
      /// </summary>
      [DllImport("winmm.dll")]
      private static extern int mciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback);

      //=============================================================================

      public SoundCfg(ActionCfg actionCfg) : base(actionCfg)
      {
         // A new action starts with the default file name and is marked new and dirty so that it
         // gets saved.
         this.SetDefaultValues();
         this.isNew = true;
         this.isDirty = true;
      }

      public SoundCfg(ActionCfg actionCfg, SoundCfg cfg, Boolean copy) : base(actionCfg, cfg, copy)
      {
         this.fileName = cfg.FileName;
      }

      /// <summary>
      /// Base data is read first, then the version, then the file name, which is the order
      /// SerializeOut writes them.
      /// </summary>
      public SoundCfg(ActionCfg actionCfg, BinaryReader br) : base(actionCfg, br)
      {
         byte version = br.ReadByte();
         if(version > VERSION_1 || version == 0)
         {
            throw new Exception("SoundCfg: Invalid version");
         }

         fileName = br.ReadString();
      }

      /// <summary>
      /// Adds the local host as the target and hands an existing legacy file's full path to the IPC
      /// client. Only the file name is kept, and it is kept even when the file is missing.
      /// </summary>
      public SoundCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.Actions.Sound.SoundCfg legacyCfg) : this(actionCfg)
      {
         this.AddLocalHost(hostsDat, hostGroupCfg);

         FileInfo fi = new FileInfo(legacyCfg.FileName);

         if(fi.Exists)
         {
            actionCfg.Dats.IpcClient.AddSoundFile(fi.FullName);
         }

         this.fileName = fi.Name;
      }

      public SoundCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.ISM.Lib.Actions.Sound.SoundCfg legacyCfg, Boolean createRecoveryActionCfg) : this(actionCfg)
      {
         this.AddLocalHost(hostsDat, hostGroupCfg);

         // When createRecoveryActionCfg is set, the OK sound is used; otherwise the error sound.
         FileInfo fi = (!createRecoveryActionCfg) ?
            new FileInfo(legacyCfg.ErrorFileName) :
            new FileInfo(legacyCfg.OkFileName);

         if(fi.Exists)
         {
            actionCfg.Dats.IpcClient.AddSoundFile(fi.FullName);
         }

         this.fileName = fi.Name;
      }

      //=============================================================================

      public override void SetDefaultValues()
      {
         this.FileName = "alert.wav";
      }

      //=============================================================================

      public override ActionTypes Type { get { return ActionTypes.Sound; } }

      /// <summary>
      /// Builds 'Play' plus the file name without its directories, falling back to DEFAULT_NAME
      /// when the name is empty or FileInfo rejects it, then appends the target hosts. Example:
      /// fileName 'alert.wav' with hosts A and B gives 'Play alert.wav on: A, B'.
      /// </summary>
      public override String DefaultName
      {
         get
         {
            String name = null;

            if (!String.IsNullOrEmpty(fileName))
            {
               try
               {
                  FileInfo fi = new FileInfo(fileName);
                  name = "Play " + fi.Name;
               }
               catch (Exception) { }
            }

            if (name == null)
            {
               name = DEFAULT_NAME;
            }

            //Add hosts
            if (hostIds.Count > 0)
            {
               List<HostCfg> targetHosts = actionCfg.Dats.HostsDat.GetItems(hostIds);
               List<String> targetComputers = new List<String>();
               foreach (HostCfg cfg in targetHosts)
               {
                  targetComputers.Add(cfg.Host);
               }

               name += " on: " + String.Join(", ", targetComputers.ToArray());
            }

            return name;
         }
      }

      //=============================================================================

      public String FileName { get { return fileName; } set { if (this.fileName != value) { this.fileName = value; isDirty = true; } } }

      /// <summary>
      /// Folder where sound files are kept; fileName is relative to it.
      /// </summary>
      public static String SoundDataPath { get { return FileSystemHelper.CommonApplicationDataPath + @"\Sounds"; } }

      public override void ValidateConfiguration()
      {
         // With an IPC client, validation happens remotely on a copy of the action, and the local
         // checks below are skipped.
         if(actionCfg.Dats.IpcClient != null)
         {
            ActionCfg actionCfgWithoutCredentials = new ActionCfg(actionCfg.Dats, actionCfg, false); //Don't copy credentials.

            actionCfg.Dats.IpcClient.ValidateAction(actionCfgWithoutCredentials);
            return; //Validated via IPC
         }

         if (String.IsNullOrEmpty(fileName))
            throw new Exception("Please specify the file to play.");

         // Without IPC, the file must exist under SoundDataPath.
         String fn = SoundDataPath + "\\" + fileName;

         if (!System.IO.File.Exists(fn))
            throw new Exception(String.Format("File '{0}' not found.", fn));
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         bw.Write(VERSION_1);
         bw.Write(fileName);
         isNew = false;
         isDirty = false;
      }

      /// <summary>
      /// Equality compares only the file name.
      /// </summary>
      public override Boolean Equals(Object obj)
      {
         if(ReferenceEquals(this, obj))
            return true;

         SoundCfg cfg = (obj as SoundCfg);

         if(cfg == null)
            return false;

         if(this.fileName != cfg.fileName)
            return false;

         return true;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      /// <summary>
      /// With an IPC client, at least one target host must resolve before the test is sent. Without
      /// one, Execute runs with a null observer, so any failure is thrown and then wrapped here.
      /// </summary>
      public override string Test()
      {
         if (actionCfg.Dats.IpcClient != null)
         {
            //Send to recipient to play.
            if (actionCfg.Dats.HostsDat.GetItems(hostIds).Count == 0)
            {
               throw new Exception("Please select at least one target computer.");
            }

            return actionCfg.Dats.IpcClient.TestAction(actionCfg);
         }

         try
         {
            //Notify subscribers to play the sound.
            this.Execute(null, null, null);
            return "Notified subscribers.";
         }
         catch (Exception ex)
         {
            throw new Exception(String.Format("Failed to notify subscribers.  {0}", ex.Message));
         }
      }

      /// <summary>
      /// Fails before firing if the file is missing from SoundDataPath, and treats zero notified
      /// subscribers as a failure. With an observer, a failure becomes an Error status and success
      /// a Notice; with no observer, the exception is rethrown to the caller.
      /// </summary>
      public override void Execute(ActionData actionData, object overrideData, IStatus observer)
      {
         //Send to recipient to play.
         try
         {
            // A missing file is reported as such, not as a client that got nothing.
            if (!System.IO.File.Exists(SoundDataPath + "\\" + fileName))
               throw new Exception(String.Format("File '{0}' not found.", SoundDataPath + "\\" + fileName));
            SoundActionData sad = new SoundActionData(this.fileName);
            // Returns how many subscribers were sent the message for the hosts in HostIds.
            int subscriberCount = ActionSubscriptions.Fire(actionCfg.Dats.HostsDat.GetItems(this.HostIds), sad);
            if (subscriberCount == 0)
            {
               throw new Exception(Properties.Resources.STR_DESKTOP_ALERT_ERROR);
            }

            if (observer != null)
            {
               // In this format string, {2} is the subscriber count, {0} the file and {1} the
               // action name.
               observer.Status(Lib.Logging.Priority.Notice,
                  String.Format("Notified {2} subscriber(s) to play '{0}'.  Action: {1}",
                     this.fileName, this.actionCfg.Name, subscriberCount));
            }
         }
         catch (Exception ex)
         {
            if (observer == null)
            {
               throw;
            }

            observer.Status(Lib.Logging.Priority.Error,
               String.Format("Failed to notify subscribers to play '{0}'.  Action: {1}  Error: {2}",
                  this.fileName, this.actionCfg.Name, ex.Message));
         }
      }

      /// <summary>
      /// Closes any file still open under the MediaFile alias, so each call replaces the previous
      /// sound, then opens the given path and plays it. The path is quoted so that spaces in it
      /// survive the command string.
      /// </summary>
      public static void PlaySound(string fileName)
      {
         mciSendString("close MediaFile", null, 0, IntPtr.Zero);
         mciSendString(@"open """ + fileName + @""" type mpegvideo alias MediaFile", null, 0, IntPtr.Zero);
         mciSendString("play MediaFile notify", null, 0, IntPtr.Zero);
      }
   }

}
