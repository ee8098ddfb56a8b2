/*
 * Holds one produced file: its type label, spec ID, name, raw bytes, primary flag and subtype;
 * without an argument the type is "EFile".
 */
namespace Syvetix.EFP
{
    public class EFile
    {

        public EFile()
        {
            this.FileType = "EFile";
        }

        public EFile(string fileType)
        {
            this.FileType = fileType;
        }

        public string FileType { get; set; }
        public int SpecID { get; set; }
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
        public bool IsPrimary { get; set; }
        public string SubType { get; set; }
    }
}
