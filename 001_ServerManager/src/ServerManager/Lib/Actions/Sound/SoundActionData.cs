/*
 * Carries a sound file inside an action message. One side reads the file from the sound folder and
 * writes its name and bytes; the other side reads them back and saves the bytes into its
 * SoundCfg.SoundDataPath. After the base data, the layout is a version byte, the file name string,
 * an Int32 byte count and the bytes.
 */
using System;
using System.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
//-----------------------------------------------------------------------------

namespace ServerManager.Lib.Actions.Sound
{
   public class SoundActionData : BaseDesktopActionData
   {
      private const byte SOUND_VERSION_1 = 1;

      private String fileName;

      //=============================================================================

      public SoundActionData(BinaryReader br)
      {
         byte version = br.ReadByte();
         if(version > SOUND_VERSION_1 || version == 0)
         {
            throw new Exception("SoundActionData: Invalid version");
         }

         // Name, length and data are all read before the disk is touched, so the whole record is
         // consumed even if the write below fails.
         fileName = br.ReadString();
         int length = br.ReadInt32();
         byte[] data = br.ReadBytes(length);

         // From here on, fileName holds the full path, whereas the string constructor keeps the
         // bare name.
         fileName = SoundCfg.SoundDataPath + "\\" + fileName;

         if(!Directory.Exists(SoundCfg.SoundDataPath))
         {
            Directory.CreateDirectory(SoundCfg.SoundDataPath);
         }

         try
         {
            String basePath = Path.GetFullPath(SoundCfg.SoundDataPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Rejects a name that resolves outside the sound folder, such as '..\\x.wav'. The
            // trailing separator on basePath also stops a sibling folder whose name begins with
            // the same text from matching.
            if (!Path.GetFullPath(fileName).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
               throw new Exception("The file name refers to a location outside the sound folder.");
            }

            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
               fs.Write(data, 0, data.Length);
            }
         }
         catch (Exception ex)
         {
            // Write failures are logged rather than thrown, so the object is still built.
            Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to write '{0}'.  {1}", fileName, ex.Message));
         }
      }

      public SoundActionData(String fileName)
      {
         this.fileName = fileName;
      }

      //=============================================================================

      protected override ActionTypes ActionType { get { return ActionTypes.Sound; } }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         bw.Write(SOUND_VERSION_1);
         bw.Write(fileName);

         // The file must exist in the local sound folder; a missing file throws from here.
         using (FileStream fs = new FileStream(SoundCfg.SoundDataPath + "\\" + fileName, FileMode.Open, FileAccess.Read))
         {
            // The length is written as an Int32 ahead of the bytes, matching the reader's
            // ReadInt32.
            int length = (int)fs.Length;
            bw.Write(length);
            byte[] data = new byte[length];
            fs.Read(data, 0, data.Length);
            bw.Write(data, 0, data.Length);
         }
      }

      //=============================================================================

      public String FileName { get { return fileName; } }
   }
}
