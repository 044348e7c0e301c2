/*
 * Carries a file to be saved, or an error message in its place. On write it reads the named file
 * from disk at that moment and streams its bare name, its bytes and the error. On read it fills
 * FileName, Contents and Error in that same order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class SaveAsModel : BaseModel
    {
        public byte[] Contents { get; private set; }
        public string FileName { get; private set; }
        public string Error { get; private set; }

        public SaveAsModel()
        {
        }

        public SaveAsModel(BinaryReader br) : base(br)
        {
        }

        public SaveAsModel(String fileName)
        {
            FileName = fileName;
        }

        public SaveAsModel(Exception ex)
        {
            Error = ex.Message;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Only the last path part is sent, so C:\data\a.txt goes out as a.txt and the reader's
            // FileName holds no directory.
            String fn = (!String.IsNullOrEmpty(FileName)) ? new FileInfo(FileName).Name : null;
            bw.WriteString(fn);
            // When there is no name, a zero goes where the file's bytes would be, so Error still
            // follows at the expected position.
            if (!String.IsNullOrEmpty(fn))
                bw.WriteBytes(File.ReadAllBytes(FileName));
            else
                bw.Write(0);
            bw.WriteString(Error);
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            FileName = br.ReadString();
            Contents = br.ReadBytesEx();
            Error = br.ReadString();
        }
    }
}
